/*
 * Maps one row of dbo.TrailerTanker for LINQ to SQL: an identity key, a Code text column and a
 * Deleted bit, plus the HazOrder rows whose TrailerTypeId equals this row's Id. Each setter acts
 * only on a real change, raising PropertyChanging before the write and PropertyChanged after it,
 * so a DataContext can track edits. The HazOrders set calls attach_HazOrders and detach_HazOrders
 * to point each added or removed order at this tanker or at null.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TrailerTanker")]
	public partial class TrailerTanker : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single instance is shared by every PropertyChanging raise on every TrailerTanker, so
		/// that event never allocates.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private EntitySet<HazOrder> _HazOrders;
		
		private string _Code;
		
		private bool _Deleted;
		
		public TrailerTanker()
		{
			// The set is created once here with its callbacks; the HazOrders setter later copies
			// into it rather than replacing it, so the callbacks stay wired.
			this._HazOrders = new EntitySet<HazOrder>(new Action<HazOrder>(this.attach_HazOrders), new Action<HazOrder>(this.detach_HazOrders));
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TrailerTanker_HazOrder", Storage="_HazOrders", ThisKey="Id", OtherKey="TrailerTypeId")]
		public EntitySet<HazOrder> HazOrders
		{
			get
			{
				return this._HazOrders;
			}
			set
			{
				// Assign replaces the contents of the existing set instead of swapping the field,
				// so removed and added orders still pass through the detach and attach callbacks.
				this._HazOrders.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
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
		
		private void attach_HazOrders(HazOrder entity)
		{
			// The tanker raises PropertyChanging before the order is pointed at it, so a tracking
			// DataContext marks the tanker itself as changed as well.
			this.SendPropertyChanging();
			entity.TrailerTanker = this;
		}
		
		private void detach_HazOrders(HazOrder entity)
		{
			this.SendPropertyChanging();
			entity.TrailerTanker = null;
		}
	}
}
