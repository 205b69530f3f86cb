/*
 * Maps dbo.PriceUpdatePrice rows, each linked to at most one Price through the nullable PriceId
 * column. The Price property is the entity side of that key. Setting it moves this row out of the
 * old Price's PriceUpdatePrices collection and into the new one's, then copies the new Price's Id
 * into PriceId. PriceId itself may be written only while no Price has been loaded or assigned.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PriceUpdatePrice")]
	public partial class PriceUpdatePrice : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _PriceId;
		
		/// <summary>
		/// Starts empty in the constructor; once it is loaded or assigned, PriceId can change only
		/// through the Price property.
		/// </summary>
		private EntityRef<Price> _Price;
		
		public PriceUpdatePrice()
		{
			this._Price = default(EntityRef<Price>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceId
		{
			get
			{
				return this._PriceId;
			}
			set
			{
				if ((this._PriceId != value))
				{
					// Keeps the key from contradicting a loaded Price: after Price was set to a
					// Price with Id 3, writing PriceId = 4 throws.
					if (this._Price.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PriceId = value;
					this.SendPropertyChanged("PriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_PriceUpdatePrice", Storage="_Price", ThisKey="PriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price
		{
			get
			{
				return this._Price.Entity;
			}
			set
			{
				Price previousValue = this._Price.Entity;
				if (((previousValue != value) 
							|| (this._Price.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove. If removal calls back into this
						// setter, the new call finds null already stored with the reference marked
						// assigned, and it stops instead of looping.
						this._Price.Entity = null;
						previousValue.PriceUpdatePrices.Remove(this);
					}
					this._Price.Entity = value;
					if ((value != null))
					{
						// The new Price is stored before Add, so a collection callback that
						// assigns Price = this sees no change; the key is copied afterwards.
						value.PriceUpdatePrices.Add(this);
						this._PriceId = value.Id;
					}
					else
					{
						// A null Price leaves PriceId null, so the row is saved with no price
						// link.
						this._PriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price");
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
