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
		
		private long _PaymentId;
		
		private EntitySet<PaymentBreakdown> _PaymentBreakdowns;
		
		public Payment()
		{
			this._PaymentBreakdowns = new EntitySet<PaymentBreakdown>(new Action<PaymentBreakdown>(this.attach_PaymentBreakdowns), new Action<PaymentBreakdown>(this.detach_PaymentBreakdowns));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long PaymentId
		{
			get
			{
				return this._PaymentId;
			}
			set
			{
				if ((this._PaymentId != value))
				{
					this.SendPropertyChanging();
					this._PaymentId = value;
					this.SendPropertyChanged("PaymentId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Payment_PaymentBreakdown", Storage="_PaymentBreakdowns", ThisKey="PaymentId", OtherKey="Id")]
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
	}
}
