/*
 * Maps dbo.HazJobWasteStreamOffShore rows for LINQ to SQL. Each row has an identity key, an
 * amount, audit stamps, text fields and two foreign keys, each paired with an object reference:
 * DeliverySiteId with Outlet, and UnitOfMeasurementId with UnitOfSale. The reference setters copy
 * the referenced Id into the key and move this object between the referenced objects'
 * HazJobWasteStreamOffShores collections. The key setters refuse to change once their reference
 * has been loaded or assigned. ContainerTypeId, ProductId and SkipJobId are plain columns with no
 * reference, so nothing guards or syncs them.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazJobWasteStreamOffShore")]
	public partial class HazJobWasteStreamOffShore : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _DeliverySiteId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _UnitOfMeasurementId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private System.Nullable<decimal> _Amount;
		
		private System.Nullable<int> _ContainerTypeId;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _DeliveryNote;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<long> _SkipJobId;
		
		private string _TicketNo;
		
		/// <summary>
		/// Both references start empty and unloaded, so DeliverySiteId and UnitOfMeasurementId can
		/// be written directly until a reference is loaded or assigned.
		/// </summary>
		public HazJobWasteStreamOffShore()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliverySiteId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DeliverySiteId
		{
			get
			{
				return this._DeliverySiteId;
			}
			set
			{
				if ((this._DeliverySiteId != value))
				{
					// Once Outlet has been loaded or assigned, changing only the id would make it
					// name a different row than the Outlet object, so
					// ForeignKeyReferenceAlreadyHasValueException is thrown; change the Outlet
					// property instead. Writing the id it already holds never gets here, because
					// the equality check returns first.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DeliverySiteId = value;
					this.SendPropertyChanged("DeliverySiteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfMeasurementId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitOfMeasurementId
		{
			get
			{
				return this._UnitOfMeasurementId;
			}
			set
			{
				if ((this._UnitOfMeasurementId != value))
				{
					// Same guard for UnitOfSale: once that reference is loaded or assigned, change
					// UnitOfSale rather than this id.
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitOfMeasurementId = value;
					this.SendPropertyChanged("UnitOfMeasurementId");
				}
			}
		}
		
		/// <summary>
		/// ThisKey names the local DeliverySiteId column and OtherKey the Outlet's Id; IsForeignKey
		/// marks this class as the side that holds the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_HazJobWasteStreamOffShore", Storage="_Outlet", ThisKey="DeliverySiteId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// Proceeds on a different object, or on any assignment while the reference has
				// never been loaded or assigned. In that second case even assigning null marks the
				// reference as set, after which DeliverySiteId can no longer be written directly.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before leaving the old Outlet's collection. If
						// that removal writes back into this property, the setter then finds null
						// on both sides and returns instead of recursing.
						this._Outlet.Entity = null;
						previousValue.HazJobWasteStreamOffShores.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.HazJobWasteStreamOffShores.Add(this);
						// The key is copied from the new Outlet when it is assigned: an Outlet
						// whose Id is 12 leaves DeliverySiteId at 12.
						this._DeliverySiteId = value.Id;
					}
					else
					{
						// Clearing the reference clears the key too, so DeliverySiteId becomes
						// null.
						this._DeliverySiteId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_HazJobWasteStreamOffShore", Storage="_UnitOfSale", ThisKey="UnitOfMeasurementId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// Same sequence as Outlet: leave the old UnitOfSale's collection, join the new
					// one, then copy its Id into UnitOfMeasurementId, or null when cleared.
					if ((previousValue != null))
					{
						this._UnitOfSale.Entity = null;
						previousValue.HazJobWasteStreamOffShores.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.HazJobWasteStreamOffShores.Add(this);
						this._UnitOfMeasurementId = value.Id;
					}
					else
					{
						this._UnitOfMeasurementId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) holds up to 18 digits, 2 of them after the point; null means no amount is
		/// stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Amount", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Amount
		{
			get
			{
				return this._Amount;
			}
			set
			{
				// Lifted != compares nullable decimals by value and treats two nulls as equal.
				// Changing 5.00 to 5.0, or null to null, raises no events; changing 5.00 to null
				// raises both.
				if ((this._Amount != value))
				{
					this.SendPropertyChanging();
					this._Amount = value;
					this.SendPropertyChanged("Amount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainerTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContainerTypeId
		{
			get
			{
				return this._ContainerTypeId;
			}
			set
			{
				if ((this._ContainerTypeId != value))
				{
					this.SendPropertyChanging();
					this._ContainerTypeId = value;
					this.SendPropertyChanged("ContainerTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreatedBy
		{
			get
			{
				return this._CreatedBy;
			}
			set
			{
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryNote", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryNote
		{
			get
			{
				return this._DeliveryNote;
			}
			set
			{
				if ((this._DeliveryNote != value))
				{
					this.SendPropertyChanging();
					this._DeliveryNote = value;
					this.SendPropertyChanged("DeliveryNote");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastModified
		{
			get
			{
				return this._LastModified;
			}
			set
			{
				if ((this._LastModified != value))
				{
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedBy
		{
			get
			{
				return this._LastModifiedBy;
			}
			set
			{
				if ((this._LastModifiedBy != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedBy = value;
					this.SendPropertyChanged("LastModifiedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		/// <summary>
		/// BigInt column, so this id is a nullable long rather than the int used for the other ids.
		/// </summary>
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
					this.SendPropertyChanging();
					this._SkipJobId = value;
					this.SendPropertyChanged("SkipJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TicketNo
		{
			get
			{
				return this._TicketNo;
			}
			set
			{
				if ((this._TicketNo != value))
				{
					this.SendPropertyChanging();
					this._TicketNo = value;
					this.SendPropertyChanged("TicketNo");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before any field is written, so a tracking DataContext can record this object's
		/// original values first.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, this one names the property. When the Outlet or UnitOfSale
		/// setters rewrite the key field, only the reference name is announced.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
