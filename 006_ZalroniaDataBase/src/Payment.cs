namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Payment")]
	public partial class Payment : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private EntitySet<PaymentBreakdown> _PaymentBreakdowns;
		
		private System.Nullable<long> _MaterialJobId;
		
		private EntityRef<MaterialJob> _MaterialJob;
		
		private System.Nullable<long> _RMCJobId;
		
		private EntityRef<RMCJob> _RMCJob;
		
		private System.Nullable<long> _WeighbridgeJobId;
		
		private EntityRef<WeighbridgeJob> _WeighbridgeJob;
		
		private bool _Deleted;
		
		private EntitySet<CreditCardTransaction> _CreditCardTransactions;
		
		private System.Nullable<long> _SkipJobId;
		
		private EntityRef<SkipJob> _SkipJob;
		
		public Payment()
		{
			this._PaymentBreakdowns = new EntitySet<PaymentBreakdown>(new Action<PaymentBreakdown>(this.attach_PaymentBreakdowns), new Action<PaymentBreakdown>(this.detach_PaymentBreakdowns));
			this._MaterialJob = default(EntityRef<MaterialJob>);
			this._RMCJob = default(EntityRef<RMCJob>);
			this._WeighbridgeJob = default(EntityRef<WeighbridgeJob>);
			this._CreditCardTransactions = new EntitySet<CreditCardTransaction>(new Action<CreditCardTransaction>(this.attach_CreditCardTransactions), new Action<CreditCardTransaction>(this.detach_CreditCardTransactions));
			this._SkipJob = default(EntityRef<SkipJob>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialJobId
		{
			get
			{
				return this._MaterialJobId;
			}
			set
			{
				if ((this._MaterialJobId != value))
				{
					if (this._MaterialJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MaterialJobId = value;
					this.SendPropertyChanged("MaterialJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> RMCJobId
		{
			get
			{
				return this._RMCJobId;
			}
			set
			{
				if ((this._RMCJobId != value))
				{
					if (this._RMCJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RMCJobId = value;
					this.SendPropertyChanged("RMCJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WeighbridgeJobId
		{
			get
			{
				return this._WeighbridgeJobId;
			}
			set
			{
				if ((this._WeighbridgeJobId != value))
				{
					if (this._WeighbridgeJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WeighbridgeJobId = value;
					this.SendPropertyChanged("WeighbridgeJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Payment_PaymentBreakdown", Storage="_PaymentBreakdowns", ThisKey="Id", OtherKey="PaymentId")]
		public EntitySet<PaymentBreakdown> PaymentBreakdowns
		{
			get
			{
				return this._PaymentBreakdowns;
			}
			set
			{
				this._PaymentBreakdowns.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_Payment", Storage="_MaterialJob", ThisKey="MaterialJobId", OtherKey="Id", IsForeignKey=true)]
		public MaterialJob MaterialJob
		{
			get
			{
				return this._MaterialJob.Entity;
			}
			set
			{
				if ((this._MaterialJob.Entity != value))
				{
					this.SendPropertyChanging();
					this._MaterialJob.Entity = value;
					if ((value != null))
					{
						this._MaterialJobId = value.Id;
					}
					else
					{
						this._MaterialJobId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("MaterialJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJob_Payment", Storage="_RMCJob", ThisKey="RMCJobId", OtherKey="Id", IsForeignKey=true)]
		public RMCJob RMCJob
		{
			get
			{
				return this._RMCJob.Entity;
			}
			set
			{
				if ((this._RMCJob.Entity != value))
				{
					this.SendPropertyChanging();
					this._RMCJob.Entity = value;
					if ((value != null))
					{
						this._RMCJobId = value.Id;
					}
					else
					{
						this._RMCJobId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("RMCJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJob_Payment", Storage="_WeighbridgeJob", ThisKey="WeighbridgeJobId", OtherKey="Id", IsForeignKey=true)]
		public WeighbridgeJob WeighbridgeJob
		{
			get
			{
				return this._WeighbridgeJob.Entity;
			}
			set
			{
				if ((this._WeighbridgeJob.Entity != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeJob.Entity = value;
					if ((value != null))
					{
						this._WeighbridgeJobId = value.Id;
					}
					else
					{
						this._WeighbridgeJobId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("WeighbridgeJob");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Payment_CreditCardTransaction", Storage="_CreditCardTransactions", ThisKey="Id", OtherKey="PaymentId")]
		public EntitySet<CreditCardTransaction> CreditCardTransactions
		{
			get
			{
				return this._CreditCardTransactions;
			}
			set
			{
				this._CreditCardTransactions.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipJobId
		{
			get
			{
				return this._SkipJobId;
			}
			set
			{
				if ((this._SkipJobId != value))
				{
					if (this._SkipJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SkipJobId = value;
					this.SendPropertyChanged("SkipJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_Payment", Storage="_SkipJob", ThisKey="SkipJobId", OtherKey="Id", IsForeignKey=true)]
		public SkipJob SkipJob
		{
			get
			{
				return this._SkipJob.Entity;
			}
			set
			{
				SkipJob previousValue = this._SkipJob.Entity;
				if (((previousValue != value) 
							|| (this._SkipJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipJob.Entity = null;
						previousValue.Payments.Remove(this);
					}
					this._SkipJob.Entity = value;
					if ((value != null))
					{
						value.Payments.Add(this);
						this._SkipJobId = value.Id;
					}
					else
					{
						this._SkipJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipJob");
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
		
		private void attach_PaymentBreakdowns(PaymentBreakdown entity)
		{
			this.SendPropertyChanging();
			entity.Payment = this;
		}
		
		private void detach_PaymentBreakdowns(PaymentBreakdown entity)
		{
			this.SendPropertyChanging();
			entity.Payment = null;
		}
		
		private void attach_CreditCardTransactions(CreditCardTransaction entity)
		{
			this.SendPropertyChanging();
		}
		
		private void detach_CreditCardTransactions(CreditCardTransaction entity)
		{
			this.SendPropertyChanging();
		}
	}
}
