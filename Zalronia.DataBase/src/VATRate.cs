/*
 * Maps rows of dbo.VATRate to objects that LINQ to SQL can track. Each setter compares the new
 * value with the stored one and returns if they match. Otherwise it raises PropertyChanging,
 * writes the field, then raises PropertyChanged with the property name, so a change tracker sees
 * every edit. The VATCode reference and its key are kept in step: assigning VATCode writes the
 * key, and once a code has been loaded or assigned the key can no longer be set directly.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VATRate")]
	public partial class VATRate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single shared argument object with an empty name serves every changing notification,
		/// so subscribers learn that something will change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _VATCodeId;
		
		private EntityRef<VATCode> _VATCode;
		
		private System.Nullable<System.DateTime> _DateFrom;
		
		private bool _Deleted;
		
		private System.Nullable<decimal> _Rate;
		
		public VATRate()
		{
			this._VATCode = default(EntityRef<VATCode>);
		}
		
		/// <summary>
		/// Identity primary key filled in by the database; AutoSync.OnInsert copies the generated
		/// value back into _Id after an insert.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VATCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VATCodeId
		{
			get
			{
				return this._VATCodeId;
			}
			set
			{
				if ((this._VATCodeId != value))
				{
					// Changing the key while a VATCode object is loaded or assigned would leave
					// the two disagreeing, so this throws; change the VATCode property instead.
					if (this._VATCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VATCodeId = value;
					this.SendPropertyChanged("VATCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_VATRate", Storage="_VATCode", ThisKey="VATCodeId", OtherKey="Id", IsForeignKey=true)]
		public VATCode VATCode
		{
			get
			{
				return this._VATCode.Entity;
			}
			set
			{
				// Only the entity is compared, so assigning null when nothing was loaded does
				// nothing. Assigning a code whose Id is 5 writes 5 straight into _VATCodeId, which
				// skips the key setter's check and raises only a VATCode change, not a VATCodeId
				// one.
				if ((this._VATCode.Entity != value))
				{
					this.SendPropertyChanging();
					this._VATCode.Entity = value;
					if ((value != null))
					{
						this._VATCodeId = value.Id;
					}
					else
					{
						this._VATCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("VATCode");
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
		
		/// <summary>
		/// Alias with no column attribute, so it is not mapped. It reads and writes through
		/// VATCodeId and therefore throws in the same case.
		/// </summary>
		public System.Nullable<int> VatCodeId
		{
			get
			{
				return this.VATCodeId;
			}
			set
			{
				this.VATCodeId = value;
			}
		}
		
		/// <summary>
		/// The column is Decimal(18,2), so the database keeps at most two decimal places of the
		/// value.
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
