namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Suspension")]
	public partial class Suspension : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _TradeContractId;
		
		private EntityRef<TradeContract> _TradeContract;
		
		private System.Nullable<int> _AddressId;
		
		private System.Nullable<int> _ContractItemId;
		
		private System.Nullable<System.DateTime> _EndDate;
		
		private System.Nullable<System.DateTime> _StartDate;
		
		private System.Nullable<int> _Bins;
		
		private EntitySet<SuspensionByDate> _SuspensionByDates;
		
		public Suspension()
		{
			this._TradeContract = default(EntityRef<TradeContract>);
			this._SuspensionByDates = new EntitySet<SuspensionByDate>(new Action<SuspensionByDate>(this.attach_SuspensionByDates), new Action<SuspensionByDate>(this.detach_SuspensionByDates));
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContract_Suspension", Storage="_TradeContract", ThisKey="TradeContractId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Suspensions.Remove(this);
					}
					this._TradeContract.Entity = value;
					if ((value != null))
					{
						value.Suspensions.Add(this);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContractItemId
		{
			get
			{
				return this._ContractItemId;
			}
			set
			{
				if ((this._ContractItemId != value))
				{
					this.SendPropertyChanging();
					this._ContractItemId = value;
					this.SendPropertyChanged("ContractItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> EndDate
		{
			get
			{
				return this._EndDate;
			}
			set
			{
				if ((this._EndDate != value))
				{
					this.SendPropertyChanging();
					this._EndDate = value;
					this.SendPropertyChanged("EndDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> StartDate
		{
			get
			{
				return this._StartDate;
			}
			set
			{
				if ((this._StartDate != value))
				{
					this.SendPropertyChanging();
					this._StartDate = value;
					this.SendPropertyChanged("StartDate");
				}
			}
		}
		
		/// <summary>
		/// True where the date falls from StartDate to EndDate, both days included. A suspension
		/// with no end date runs on from its start.
		/// </summary>
		public bool IsInPeriod(System.DateTime date)
		{
			return (this.StartDate.HasValue && this.StartDate.Value.Date <= date.Date
				&& (this.EndDate.HasValue == false || this.EndDate.Value.Date >= date.Date));
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Bins", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Bins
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Suspension_SuspensionByDate", Storage="_SuspensionByDates", ThisKey="Id", OtherKey="SuspensionId")]
		public EntitySet<SuspensionByDate> SuspensionByDates
		{
			get
			{
				return this._SuspensionByDates;
			}
			set
			{
				this._SuspensionByDates.Assign(value);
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
		
		private void attach_SuspensionByDates(SuspensionByDate entity)
		{
			this.SendPropertyChanging();
			entity.Suspension = this;
		}
		
		private void detach_SuspensionByDates(SuspensionByDate entity)
		{
			this.SendPropertyChanging();
			entity.Suspension = null;
		}
	}
}
