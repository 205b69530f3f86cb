namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.MailQue")]
	public partial class MailQue : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _TradeContractId;
		
		private EntityRef<TradeContract> _TradeContract;
		
		private System.Nullable<long> _MailRunTrackerId;
		
		private EntityRef<MailRunTracker> _MailRunTracker;
		
		public MailQue()
		{
			this._TradeContract = default(EntityRef<TradeContract>);
			this._MailRunTracker = default(EntityRef<MailRunTracker>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeContractId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TradeContractId
		{
			get
			{
				return this._TradeContractId;
			}
			set
			{
				if ((this._TradeContractId != value))
				{
					if (this._TradeContract.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TradeContractId = value;
					this.SendPropertyChanged("TradeContractId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MailRunTrackerId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MailRunTrackerId
		{
			get
			{
				return this._MailRunTrackerId;
			}
			set
			{
				if ((this._MailRunTrackerId != value))
				{
					if (this._MailRunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MailRunTrackerId = value;
					this.SendPropertyChanged("MailRunTrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContract_MailQue", Storage="_TradeContract", ThisKey="TradeContractId", OtherKey="Id", IsForeignKey=true)]
		public TradeContract TradeContract
		{
			get
			{
				return this._TradeContract.Entity;
			}
			set
			{
				TradeContract previousValue = this._TradeContract.Entity;
				if (((previousValue != value) 
							|| (this._TradeContract.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TradeContract.Entity = null;
						previousValue.MailQues.Remove(this);
					}
					this._TradeContract.Entity = value;
					if ((value != null))
					{
						value.MailQues.Add(this);
						this._TradeContractId = value.Id;
					}
					else
					{
						this._TradeContractId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("TradeContract");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MailRunTracker_MailQue", Storage="_MailRunTracker", ThisKey="MailRunTrackerId", OtherKey="Id", IsForeignKey=true)]
		public MailRunTracker MailRunTracker
		{
			get
			{
				return this._MailRunTracker.Entity;
			}
			set
			{
				if ((this._MailRunTracker.Entity != value))
				{
					this.SendPropertyChanging();
					this._MailRunTracker.Entity = value;
					if ((value != null))
					{
						this._MailRunTrackerId = value.Id;
					}
					else
					{
						this._MailRunTrackerId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("MailRunTracker");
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
