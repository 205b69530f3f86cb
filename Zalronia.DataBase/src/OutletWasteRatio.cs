/*
 * Maps one row of dbo.OutletWasteRatio for LINQ to SQL. Each row pairs an outlet with a supplier
 * and holds an optional product key, energy recovery and recycle ratios, a route number and a
 * soft-delete flag. Setters write only when the value differs and bracket the write with
 * SendPropertyChanging and SendPropertyChanged, so a tracking DataContext sees each real change.
 * The Outlet and Supplier references set their key columns and update the matching
 * OutletWasteRatios collection on both the old and the new parent. ProductId has no reference here
 * and changes freely.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.OutletWasteRatio")]
	public partial class OutletWasteRatio : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// This is a single cached args object for all changing notices; its empty property name
		/// tells listeners nothing about which member is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private bool _Deleted;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<decimal> _EnergyRecoveryRatio;
		
		private System.Nullable<decimal> _RecycleRatio;
		
		private System.Nullable<int> _SmartWasteWasteManagementRoute;
		
		public OutletWasteRatio()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._Supplier = default(EntityRef<Supplier>);
		}
		
		/// <summary>
		/// The identity column is assigned by the database on insert and copied back into Id
		/// afterwards; code does not need to set it for a new row.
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
				// Nullable values compare by value here, so writing null over null raises no
				// events and marks nothing as changed.
				if ((this._OutletId != value))
				{
					// Throws once the Outlet reference is loaded or assigned, because the key and
					// the referenced outlet must agree; change the outlet through the Outlet
					// property instead.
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
					// This is the same guard for the supplier pair. With Supplier loaded, any
					// SupplierId that differs from the current one throws, and an equal one is
					// ignored.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_OutletWasteRatio", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// Re-assigning the same outlet is a no-op once the reference is marked, but the
				// very first assignment always runs, even when it is null.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Detaching from the previous outlet comes first and the reference is
						// nulled before Remove, so a callback that clears this property sees
						// nothing to do.
						this._Outlet.Entity = null;
						previousValue.OutletWasteRatios.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.OutletWasteRatios.Add(this);
						// The key is copied from the outlet as it is now. An outlet not yet
						// inserted still has Id 0, so OutletId becomes 0.
						this._OutletId = value.Id;
					}
					else
					{
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_OutletWasteRatio", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				Supplier previousValue = this._Supplier.Entity;
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Supplier.Entity = null;
						// The supplier side mirrors the outlet side: the row leaves the old
						// supplier's OutletWasteRatios and is then added to the new supplier's
						// collection.
						previousValue.OutletWasteRatios.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.OutletWasteRatios.Add(this);
						this._SupplierId = value.Id;
					}
					else
					{
						// Assigning null leaves the row with no supplier and a null SupplierId.
						this._SupplierId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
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
				// There is no product reference to clash with, so unlike OutletId this key never
				// throws.
				if ((this._ProductId != value))
				{
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		/// <summary>
		/// The column keeps two decimal places, so a ratio set with more digits is stored at that
		/// scale. Null means no ratio is recorded.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnergyRecoveryRatio", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> EnergyRecoveryRatio
		{
			get
			{
				return this._EnergyRecoveryRatio;
			}
			set
			{
				// Decimal equality ignores trailing zeros, so replacing 0.5 with 0.50 counts as no
				// change.
				if ((this._EnergyRecoveryRatio != value))
				{
					this.SendPropertyChanging();
					this._EnergyRecoveryRatio = value;
					this.SendPropertyChanged("EnergyRecoveryRatio");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecycleRatio", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> RecycleRatio
		{
			get
			{
				return this._RecycleRatio;
			}
			set
			{
				if ((this._RecycleRatio != value))
				{
					this.SendPropertyChanging();
					this._RecycleRatio = value;
					this.SendPropertyChanged("RecycleRatio");
				}
			}
		}
		
		/// <summary>
		/// This is a plain nullable integer with no reference behind it; the code gives the number
		/// no meaning of its own.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteWasteManagementRoute", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SmartWasteWasteManagementRoute
		{
			get
			{
				return this._SmartWasteWasteManagementRoute;
			}
			set
			{
				if ((this._SmartWasteWasteManagementRoute != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteWasteManagementRoute = value;
					this.SendPropertyChanged("SmartWasteWasteManagementRoute");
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
