/*
 * Maps dbo.ZoneSupplier, a row pairing a Supplier with a Zone, for LINQ to SQL. Each side has its
 * own nullable key column and entity reference, and the two pairs are independent. Setting
 * Supplier touches only SupplierId and that Supplier's ZoneSuppliers collection. Setting Zone
 * touches only ZoneId and that Zone's ZoneSuppliers collection. Either key may be set directly
 * only while its reference holds nothing loaded or assigned. Either side may be null, which leaves
 * a half-filled pairing.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ZoneSupplier")]
	public partial class ZoneSupplier : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private System.Nullable<int> _ZoneId;
		
		private EntityRef<Zone> _Zone;
		
		public ZoneSupplier()
		{
			// Both references start empty, so on a new row both keys can be set directly until an
			// entity is attached to either side.
			this._Supplier = default(EntityRef<Supplier>);
			this._Zone = default(EntityRef<Zone>);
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
					// Guards only the Supplier side. A loaded Zone does not block changing
					// SupplierId.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZoneId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ZoneId
		{
			get
			{
				return this._ZoneId;
			}
			set
			{
				if ((this._ZoneId != value))
				{
					if (this._Zone.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ZoneId = value;
					this.SendPropertyChanged("ZoneId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_ZoneSupplier", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				Supplier previousValue = this._Supplier.Entity;
				// Proceeds on a real change, or on any assignment while the reference was never
				// loaded or assigned, including assigning null.
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before removal, so a nested set of Supplier during Remove is a
						// no-op rather than a loop.
						this._Supplier.Entity = null;
						previousValue.ZoneSuppliers.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.ZoneSuppliers.Add(this);
						// Writes the field directly because SupplierId's own setter would now
						// throw. For example, a Supplier with Id 3 gives SupplierId 3.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_ZoneSupplier", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
		public Zone Zone
		{
			get
			{
				return this._Zone.Entity;
			}
			set
			{
				Zone previousValue = this._Zone.Entity;
				if (((previousValue != value) 
							|| (this._Zone.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Zone.Entity = null;
						// Removes this row from the old Zone's collection. It is also named
						// ZoneSuppliers but belongs to Zone, not Supplier.
						previousValue.ZoneSuppliers.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.ZoneSuppliers.Add(this);
						this._ZoneId = value.Id;
					}
					else
					{
						// A null Zone clears ZoneId, leaving SupplierId and the Supplier reference
						// untouched.
						this._ZoneId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Zone");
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
