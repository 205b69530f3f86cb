/*
 * Maps a dbo.SelfBillInvoice row for LINQ to SQL, holding only an identity Id and an optional link
 * to a Supplier. The link is stored both as SupplierId and as a Supplier reference. Assigning
 * Supplier updates the key and moves this invoice between suppliers' SelfBillInvoices collections.
 * Setters skip equal values and raise PropertyChanging before each write and PropertyChanged after
 * it.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SelfBillInvoice")]
	public partial class SelfBillInvoice : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		public SelfBillInvoice()
		{
			this._Supplier = default(EntityRef<Supplier>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SupplierId
		{
			get
			{
				return this._SupplierId;
			}
			set
			{
				if ((this._SupplierId != value))
				{
					// After Supplier is loaded or assigned, SupplierId can only change through
					// Supplier; writing it directly throws so the key and reference stay
					// consistent.
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SupplierId = value;
					this.SendPropertyChanged("SupplierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_SelfBillInvoice", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				Supplier previousValue = this._Supplier.Entity;
				// This also runs when the reference was never loaded or assigned. An initial null
				// therefore still marks it assigned and resets the key.
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old supplier's collection drops this
						// invoice. A callback that sets Supplier to null then meets an equal value
						// and returns.
						this._Supplier.Entity = null;
						previousValue.SelfBillInvoices.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.SelfBillInvoices.Add(this);
						// The key copies the new supplier's Id; a Supplier with Id 5 gives
						// SupplierId 5, and null gives null.
						this._SupplierId = value.Id;
					}
					else
					{
						this._SupplierId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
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
