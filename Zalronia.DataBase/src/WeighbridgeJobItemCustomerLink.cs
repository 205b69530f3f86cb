/*
 * Maps one row of the dbo.WeighbridgeJobItemCustomerLink table for LINQ to SQL. The row holds
 * nullable address and account numbers, a deleted flag and an optional link to a
 * WeighbridgeJobItem. Every setter skips equal values, raises PropertyChanging before writing the
 * field and PropertyChanged after it, so a tracking DataContext can record the old value. The
 * WeighbridgeJobItem object and the WeighbridgeJobItemId key are kept in step. Assigning the
 * object rewrites the key and moves this row between the parents' WeighbridgeJobItemCustomerLinks
 * collections, while the raw key may only be set before the object has been loaded or assigned.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WeighbridgeJobItemCustomerLink")]
	public partial class WeighbridgeJobItemCustomerLink : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed for every changing event, so
		/// listeners learn only that something on this object is about to change, not which
		/// property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _AddressId;
		
		private bool _Deleted;
		
		private System.Nullable<long> _WeighbridgeJobItemId;
		
		private EntityRef<WeighbridgeJobItem> _WeighbridgeJobItem;
		
		private System.Nullable<int> _AccountId;
		
		public WeighbridgeJobItemCustomerLink()
		{
			this._WeighbridgeJobItem = default(EntityRef<WeighbridgeJobItem>);
		}
		
		/// <summary>
		/// Identity column: the database produces the value on insert and it is copied back into
		/// _Id afterwards. UpdateCheck.Never, used on every column here, keeps these columns out of
		/// optimistic concurrency checks.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeJobItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WeighbridgeJobItemId
		{
			get
			{
				return this._WeighbridgeJobItemId;
			}
			set
			{
				if ((this._WeighbridgeJobItemId != value))
				{
					// Once the reference is loaded or assigned, the key follows the object, so
					// changing the key alone would make the two disagree. The exception makes
					// callers go through the WeighbridgeJobItem property instead.
					if (this._WeighbridgeJobItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WeighbridgeJobItemId = value;
					this.SendPropertyChanged("WeighbridgeJobItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJobItem_WeighbridgeJobItemCustomerLink", Storage="_WeighbridgeJobItem", ThisKey="WeighbridgeJobItemId", OtherKey="Id", IsForeignKey=true)]
		public WeighbridgeJobItem WeighbridgeJobItem
		{
			get
			{
				return this._WeighbridgeJobItem.Entity;
			}
			set
			{
				WeighbridgeJobItem previousValue = this._WeighbridgeJobItem.Entity;
				// The second test lets the first assignment run even when old and new are both
				// null. For example, on a new object, setting null marks the reference as assigned
				// and clears the key.
				if (((previousValue != value) 
							|| (this._WeighbridgeJobItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Entity is cleared before Remove so that, if the removal calls back into
						// this setter, old and new are both null on a loaded reference and the
						// call does nothing.
						this._WeighbridgeJobItem.Entity = null;
						previousValue.WeighbridgeJobItemCustomerLinks.Remove(this);
					}
					this._WeighbridgeJobItem.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItemCustomerLinks.Add(this);
						// Writes the field directly, so the key guard does not throw and no
						// separate WeighbridgeJobItemId event is raised.
						this._WeighbridgeJobItemId = value.Id;
					}
					else
					{
						this._WeighbridgeJobItemId = default(Nullable<long>);
					}
					this.SendPropertyChanged("WeighbridgeJobItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				if ((this._AccountId != value))
				{
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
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
