/*
 * Maps rows of dbo.AddressOutletProductCompany to objects for LINQ to SQL, joining an Outlet, an
 * Address, a Company and a Product through four nullable integer keys. Each key field is paired
 * with an EntityRef. The association setters keep each pair in step by copying the referenced
 * row's Id into the key, or null when the reference is cleared. The key setters throw once their
 * reference has been loaded or assigned. Every setter raises PropertyChanging before its write and
 * PropertyChanged after it, and only when the value really differs.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.AddressOutletProductCompany")]
	public partial class AddressOutletProductCompany : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single empty-named argument object is reused for every PropertyChanging event, so that
		/// event never says which column is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// This key is nullable because the Int column allows NULL, so a row may name any subset of
		/// the four related records. Nothing here prevents all four from being null.
		/// </summary>
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _AddressId;
		
		private EntityRef<Address> _Address;
		
		private System.Nullable<int> _CompanyId;
		
		private EntityRef<Company> _Company;
		
		private System.Nullable<System.DateTime> _Created;
		
		private bool _Deleted;
		
		private System.Nullable<int> _ProductId;
		
		private EntityRef<Product> _Product;
		
		public AddressOutletProductCompany()
		{
			// All four references start neither loaded nor assigned, so each of the four key
			// setters accepts direct values until its reference is touched.
			this._Outlet = default(EntityRef<Outlet>);
			this._Address = default(EntityRef<Address>);
			this._Company = default(EntityRef<Company>);
			this._Product = default(EntityRef<Product>);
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
					// Rejects a direct key edit once the Outlet reference holds a loaded or
					// assigned value, which keeps OutletId equal to that Outlet's Id.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CompanyId
		{
			get
			{
				return this._CompanyId;
			}
			set
			{
				if ((this._CompanyId != value))
				{
					if (this._Company.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
				}
			}
		}
		
		/// <summary>
		/// This column is a nullable DateTime. Nothing here fills it in, so it stays null unless a
		/// caller sets it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				// The comparison is lifted over Nullable<DateTime>. Null against null counts as
				// equal and raises no events, while null against a date counts as a change.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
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
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_AddressOutletProductCompany", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// The setter proceeds on a real change, or on any assignment while the reference
				// was never loaded. Assigning null to a fresh object still marks the reference as
				// assigned.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is emptied before the removal. If the old Outlet's
						// collection calls back here with null, that call sees no previous value
						// and stops.
						this._Outlet.Entity = null;
						previousValue.AddressOutletProductCompanies.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// This keeps the new Outlet's AddressOutletProductCompanies collection
						// containing this row, matching the reference just stored.
						value.AddressOutletProductCompanies.Add(this);
						// Outlet.Id is copied as it is now. An Outlet with Id 12 gives OutletId
						// 12, so the key is never null while an Outlet is attached.
						this._OutletId = value.Id;
					}
					else
					{
						// default(Nullable<int>) is null, so clearing the Outlet empties the key
						// instead of writing 0.
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_AddressOutletProductCompany", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				// This setter compares only the entity and maintains no collection on the Address
				// side. It stores the reference and copies its Id, or null.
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
						this._AddressId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_AddressOutletProductCompany", Storage="_Company", ThisKey="CompanyId", OtherKey="Id", IsForeignKey=true)]
		public Company Company
		{
			get
			{
				return this._Company.Entity;
			}
			set
			{
				if ((this._Company.Entity != value))
				{
					this.SendPropertyChanging();
					// Like Address, the Company reference and CompanyId are changed together here.
					// No Company-side collection is updated.
					this._Company.Entity = value;
					if ((value != null))
					{
						this._CompanyId = value.Id;
					}
					else
					{
						this._CompanyId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Company");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_AddressOutletProductCompany", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				if ((this._Product.Entity != value))
				{
					this.SendPropertyChanging();
					// Assigning a Product with Id 4 sets ProductId to 4. Assigning null sets it to
					// null. No collection on the Product side is touched.
					this._Product.Entity = value;
					if ((value != null))
					{
						this._ProductId = value.Id;
					}
					else
					{
						this._ProductId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Product");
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
				// A new argument object is built per call because, unlike PropertyChanging, this
				// event carries the changed property's name.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
