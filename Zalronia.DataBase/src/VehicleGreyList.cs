/*
 * Maps dbo.VehicleGreyList rows to change-notifying LINQ to SQL objects. Each row records a
 * registration string with stopper fields and optional links to an Outlet and a Location. Each
 * setter skips equal values and wraps the write in PropertyChanging and PropertyChanged. Both
 * references keep their other side in step: assigning one removes this row from the old owner's
 * VehicleGreyLists, adds it to the new one's, then copies the owner's Id into the matching key.
 * Keys cannot be set directly once their reference is loaded or assigned, and no column takes part
 * in concurrency checks.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VehicleGreyList")]
	public partial class VehicleGreyList : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared argument with an empty property name, reused by every PropertyChanging raise
		/// in this class.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _LocationId;
		
		private EntityRef<Location> _Location;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _Registration;
		
		private bool _Stopper;
		
		private string _StopperCount;
		
		private System.Nullable<System.DateTime> _StopperExpires;
		
		public VehicleGreyList()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._Location = default(EntityRef<Location>);
		}
		
		/// <summary>
		/// Primary key generated by the database and read back into _Id on insert.
		/// UpdateCheck.Never keeps it out of the conflict check.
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
					// OutletId may only change while no Outlet object is loaded or assigned;
					// otherwise it throws, and the Outlet property must be used instead.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LocationId
		{
			get
			{
				return this._LocationId;
			}
			set
			{
				if ((this._LocationId != value))
				{
					// The same rule applies to LocationId and Location; each key is guarded only
					// by its own reference.
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_VehicleGreyList", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// The second condition lets the first assignment through even when it matches. So
				// setting Outlet to null on a new row still clears OutletId and marks the
				// reference assigned.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Detach first, then remove from the old outlet's VehicleGreyLists, so
						// this row no longer refers to that outlet while the collection changes.
						this._Outlet.Entity = null;
						previousValue.VehicleGreyLists.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.VehicleGreyLists.Add(this);
						// For example, an outlet with Id 12 gives OutletId 12. The value is
						// written to the field, so the guard in OutletId is not triggered and no
						// OutletId change event is raised.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_VehicleGreyList", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
		public Location Location
		{
			get
			{
				return this._Location.Entity;
			}
			set
			{
				Location previousValue = this._Location.Entity;
				if (((previousValue != value) 
							|| (this._Location.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Location.Entity = null;
						// Location and Outlet each hold a collection with the same name,
						// VehicleGreyLists; this line updates the location's collection.
						previousValue.VehicleGreyLists.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.VehicleGreyLists.Add(this);
						this._LocationId = value.Id;
					}
					else
					{
						this._LocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Registration", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Registration
		{
			get
			{
				return this._Registration;
			}
			set
			{
				// Strings compare by value here, so assigning an equal registration raises no
				// events; null and the empty string count as different values.
				if ((this._Registration != value))
				{
					this.SendPropertyChanging();
					this._Registration = value;
					this.SendPropertyChanged("Registration");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Stopper", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Stopper
		{
			get
			{
				return this._Stopper;
			}
			set
			{
				if ((this._Stopper != value))
				{
					this.SendPropertyChanging();
					this._Stopper = value;
					this.SendPropertyChanged("Stopper");
				}
			}
		}
		
		/// <summary>
		/// StopperCount is kept as text in NVarChar(MAX), not as a number; nothing here parses or
		/// validates it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StopperCount", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string StopperCount
		{
			get
			{
				return this._StopperCount;
			}
			set
			{
				if ((this._StopperCount != value))
				{
					this.SendPropertyChanging();
					this._StopperCount = value;
					this.SendPropertyChanged("StopperCount");
				}
			}
		}
		
		/// <summary>
		/// StopperExpires is only stored; nothing in this class compares it with Stopper or with
		/// the current time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StopperExpires", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> StopperExpires
		{
			get
			{
				return this._StopperExpires;
			}
			set
			{
				if ((this._StopperExpires != value))
				{
					this.SendPropertyChanging();
					this._StopperExpires = value;
					this.SendPropertyChanged("StopperExpires");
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
