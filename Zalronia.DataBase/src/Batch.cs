/*
 * Maps dbo.Batch rows for LINQ to SQL and links each batch to an optional Outlet, Vehicle,
 * Supplier and UnitOfSale, a required Address, and a set of BatchTicket children. Each parent link
 * is held twice, as an id column and as an EntityRef, and the id setters throw once the reference
 * is in use so the two cannot drift apart. The Outlet, Vehicle, Supplier and UnitOfSale setters
 * are two-way: they take this batch out of the old parent's Batches collection and add it to the
 * new one's, while the Address setter only updates this side. The BatchTickets set relinks its
 * children through attach and detach callbacks.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Batch")]
	public partial class Batch : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One empty-name args object reused for every PropertyChanging, so edits allocate nothing
		/// for it and listeners are not told which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _VehicleId;
		
		private EntityRef<Vehicle> _Vehicle;
		
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private System.Nullable<int> _UnitOfSaleId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		/// <summary>
		/// Non-nullable, unlike the other four parent ids, because the column is Int NOT NULL, so
		/// every Batch always carries some AddressId value.
		/// </summary>
		private int _AddressId;
		
		private EntityRef<Address> _Address;
		
		/// <summary>
		/// BatchNo is an ordinary nullable number that the database does not generate; only Id is
		/// generated.
		/// </summary>
		private System.Nullable<int> _BatchNo;
		
		private EntitySet<BatchTicket> _BatchTickets;
		
		/// <summary>
		/// Complete is a nullable bit with three distinct states, so changing null to false counts
		/// as a change and raises both events.
		/// </summary>
		private System.Nullable<bool> _Complete;
		
		private bool _Deleted;
		
		private string _OrderNo;
		
		private System.Nullable<System.DateTime> _TicketDate;
		
		private System.DateTime _LastModified;
		
		private string _LastModifiedUser;
		
		public Batch()
		{
			// All five references start with no loaded or assigned value, so their id properties
			// can be set directly on a new Batch until a reference is assigned or loaded.
			this._Outlet = default(EntityRef<Outlet>);
			this._Vehicle = default(EntityRef<Vehicle>);
			this._Supplier = default(EntityRef<Supplier>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._Address = default(EntityRef<Address>);
			// The callbacks run for every BatchTicket added to or removed from the set and point
			// that ticket's Batch reference at this object or clear it.
			this._BatchTickets = new EntitySet<BatchTicket>(new Action<BatchTicket>(this.attach_BatchTickets), new Action<BatchTicket>(this.detach_BatchTickets));
		}
		
		/// <summary>
		/// Identity column generated on insert and copied back by AutoSync.OnInsert; it reads 0
		/// before then, so BatchTicket rows cannot yet be matched to a new Batch by BatchId.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OutletId
		{
			get
			{
				return this._OutletId;
			}
			set
			{
				if ((this._OutletId != value))
				{
					// Once the Outlet reference has been loaded or assigned, OutletId can only
					// change through the Outlet property; a direct write throws
					// ForeignKeyReferenceAlreadyHasValueException, e.g. after Outlet was read
					// once, setting OutletId to 9 throws.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._OutletId = value;
					this.SendPropertyChanged("OutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VehicleId
		{
			get
			{
				return this._VehicleId;
			}
			set
			{
				if ((this._VehicleId != value))
				{
					if (this._Vehicle.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleId = value;
					this.SendPropertyChanged("VehicleId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitOfSaleId
		{
			get
			{
				return this._UnitOfSaleId;
			}
			set
			{
				if ((this._UnitOfSaleId != value))
				{
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitOfSaleId = value;
					this.SendPropertyChanged("UnitOfSaleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					// The same guard applies to the required address: once Address is loaded or
					// assigned, change it through the Address property instead.
					if (this._Address.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchNo", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BatchNo
		{
			get
			{
				return this._BatchNo;
			}
			set
			{
				if ((this._BatchNo != value))
				{
					this.SendPropertyChanging();
					this._BatchNo = value;
					this.SendPropertyChanged("BatchNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Complete", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Complete
		{
			get
			{
				return this._Complete;
			}
			set
			{
				if ((this._Complete != value))
				{
					this.SendPropertyChanging();
					this._Complete = value;
					this.SendPropertyChanged("Complete");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderNo
		{
			get
			{
				return this._OrderNo;
			}
			set
			{
				if ((this._OrderNo != value))
				{
					this.SendPropertyChanging();
					this._OrderNo = value;
					this.SendPropertyChanged("OrderNo");
				}
			}
		}
		
		/// <summary>
		/// TicketDate is nullable, so null is stored as SQL NULL, and null to null raises nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TicketDate
		{
			get
			{
				return this._TicketDate;
			}
			set
			{
				if ((this._TicketDate != value))
				{
					this.SendPropertyChanging();
					this._TicketDate = value;
					this.SendPropertyChanged("TicketDate");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL DateTime: the default DateTime.MinValue is outside the SQL datetime range, so
		/// LastModified must be set before insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime LastModified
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedUser
		{
			get
			{
				return this._LastModifiedUser;
			}
			set
			{
				if ((this._LastModifiedUser != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedUser = value;
					this.SendPropertyChanged("LastModifiedUser");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_Batch", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				// Reading Entity may first load the current Outlet through the deferred source, so
				// previousValue is the parent actually linked to this row.
				Outlet previousValue = this._Outlet.Entity;
				// The second test lets the body run even when both sides are null on a reference
				// that was never loaded or assigned, e.g. a new Batch with OutletId 5 given Outlet
				// = null ends with OutletId null and the reference marked as assigned.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing the reference before Remove means that if the removal calls
						// back into this setter, previousValue is already null and the old parent
						// is not unlinked twice.
						this._Outlet.Entity = null;
						previousValue.Batches.Remove(this);
					}
					// The new reference is stored before Add, so if Add calls back into this
					// setter with the same Outlet, the first test fails and the call does nothing.
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.Batches.Add(this);
						// The id is copied from the parent as it stands, e.g. an Outlet with Id 9
						// sets OutletId to 9.
						this._OutletId = value.Id;
					}
					else
					{
						// Setting null detaches the batch from any outlet and stores OutletId as
						// null.
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_Batch", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
		public Vehicle Vehicle
		{
			get
			{
				return this._Vehicle.Entity;
			}
			set
			{
				// The Vehicle setter repeats the Outlet sequence exactly: unlink from the old
				// parent's Batches, store the reference, add to the new parent's Batches, then
				// copy or clear VehicleId.
				Vehicle previousValue = this._Vehicle.Entity;
				if (((previousValue != value) 
							|| (this._Vehicle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Vehicle.Entity = null;
						previousValue.Batches.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						value.Batches.Add(this);
						this._VehicleId = value.Id;
					}
					else
					{
						this._VehicleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Vehicle");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_Batch", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				// Same two-way sequence for Supplier, keeping SupplierId equal to the linked
				// Supplier's Id or null.
				Supplier previousValue = this._Supplier.Entity;
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Supplier.Entity = null;
						previousValue.Batches.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.Batches.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_Batch", Storage="_UnitOfSale", ThisKey="UnitOfSaleId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				// Same two-way sequence for UnitOfSale, keeping UnitOfSaleId equal to the linked
				// UnitOfSale's Id or null.
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UnitOfSale.Entity = null;
						previousValue.Batches.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.Batches.Add(this);
						this._UnitOfSaleId = value.Id;
					}
					else
					{
						this._UnitOfSaleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Batch", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				// Address is one-way: a plain reference comparison, no previous parent to unlink,
				// and no collection on Address is touched.
				if ((this._Address.Entity != value))
				{
					this.SendPropertyChanging();
					this._Address.Entity = value;
					if ((value != null))
					{
						this._AddressId = value.Id;
					}
					else
					{
						// AddressId cannot hold null, so clearing Address writes 0 into it, and a
						// Batch saved in that state carries AddressId 0.
						this._AddressId = default(int);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// Children are the BatchTicket rows whose BatchId equals this Id, e.g. Id 20 loads every
		/// ticket with BatchId 20.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Batch_BatchTicket", Storage="_BatchTickets", ThisKey="Id", OtherKey="BatchId")]
		public EntitySet<BatchTicket> BatchTickets
		{
			get
			{
				return this._BatchTickets;
			}
			set
			{
				// Assign refills the existing set instead of replacing the field, so the attach
				// and detach callbacks run for each ticket moved in or out.
				this._BatchTickets.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before every field write, including those made by the collection callbacks, so
		/// the original state can be captured first.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after the write with the public property name, such as Outlet or OutletId.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Raises PropertyChanging on this batch, then points the added ticket's Batch reference at
		/// it.
		/// </summary>
		private void attach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.Batch = this;
		}
		
		/// <summary>
		/// Raises PropertyChanging on this batch, then clears the removed ticket's Batch reference.
		/// </summary>
		private void detach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.Batch = null;
		}
	}
}
