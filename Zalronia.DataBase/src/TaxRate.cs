/*
 * Maps one row of dbo.TaxRate: a nullable rate, a nullable start date and an optional link to a
 * TaxCode through TaxCodeId. The TaxCode reference setter keeps TaxCodeId in step, but it adds the
 * rate to no collection, and TaxCode exposes none for rates, so the link can only be followed from
 * the rate side. Nothing here chooses which rate applies on a given date; DateFrom is only stored.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TaxRate")]
	public partial class TaxRate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A shared empty-name instance, reused for every PropertyChanging raise.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _DateFrom;
		
		private bool _Deleted;
		
		private System.Nullable<int> _TaxCodeId;
		
		private EntityRef<TaxCode> _TaxCode;
		
		private System.Nullable<decimal> _Rate;
		
		public TaxRate()
		{
			// Starts empty and unassigned, so TaxCodeId can be written directly until TaxCode is
			// loaded or set.
			this._TaxCode = default(EntityRef<TaxCode>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateFrom", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> DateFrom
		{
			get
			{
				return this._DateFrom;
			}
			set
			{
				if ((this._DateFrom != value))
				{
					this.SendPropertyChanging();
					this._DateFrom = value;
					this.SendPropertyChanged("DateFrom");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TaxCodeId
		{
			get
			{
				return this._TaxCodeId;
			}
			set
			{
				if ((this._TaxCodeId != value))
				{
					// After TaxCode has been loaded or assigned, writing the raw key would split
					// the key from the object, so this throws; change the link through TaxCode
					// instead.
					if (this._TaxCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TaxCodeId = value;
					this.SendPropertyChanged("TaxCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TaxCode_TaxRate", Storage="_TaxCode", ThisKey="TaxCodeId", OtherKey="Id", IsForeignKey=true)]
		public TaxCode TaxCode
		{
			get
			{
				return this._TaxCode.Entity;
			}
			set
			{
				TaxCode previousValue = this._TaxCode.Entity;
				// The second test makes the first assignment count even when it equals the current
				// value, such as null to null.
				if (((previousValue != value) 
							|| (this._TaxCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Only the reference is cleared here; there is no collection on the old
						// TaxCode to remove this rate from.
						this._TaxCode.Entity = null;
					}
					this._TaxCode.Entity = value;
					if ((value != null))
					{
						// The key copies the Id the code has now, which is 0 for a TaxCode that
						// has not yet been inserted.
						this._TaxCodeId = value.Id;
					}
					else
					{
						this._TaxCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("TaxCode");
				}
			}
		}
		
		/// <summary>
		/// The column holds two decimal places, so a rate of 20 is stored as 20.00; whether that
		/// means a percentage or a fraction is not decided in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Rate", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Rate
		{
			get
			{
				return this._Rate;
			}
			set
			{
				// Decimal equality ignores scale, so setting 20.00m over a stored 20.0m counts as
				// no change and raises nothing.
				if ((this._Rate != value))
				{
					this.SendPropertyChanging();
					this._Rate = value;
					this.SendPropertyChanged("Rate");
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
