/*
 * Maps one row of dbo.OutletLicence for LINQ to SQL, pairing an outlet with a licence through two
 * nullable integer keys, plus a deleted flag and audit columns. Each setter ignores an unchanged
 * value and otherwise wraps the write in PropertyChanging and PropertyChanged notifications. The
 * License and Outlet references each take over their key once loaded or assigned, after which
 * setting that key directly throws. Assigning a reference moves this row from the old parent's
 * OutletLicences collection to the new parent's, then copies the new parent's Id into the key.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.ComponentModel;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.OutletLicence")]
	public class OutletLicence : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One static instance serves every row. Its empty property name tells listeners only that
		/// some property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<int> _OutletId;
		
		private System.Nullable<int> _LicenceId;
		
		private bool _Deleted;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private EntityRef<License> _License;
		
		private EntityRef<Outlet> _Outlet;

        /// <summary>
        /// Default EntityRef values start neither loaded nor assigned, which is what allows
        /// OutletId and LicenceId to be set directly on a fresh object.
        /// </summary>
        public OutletLicence()
		{
			this._License = default(EntityRef<License>);
			this._Outlet = default(EntityRef<Outlet>);
		}
		
		/// <summary>
		/// This is a bigint identity generated by the database. AutoSync.OnInsert copies the new
		/// value into _Id after the insert, so a new object holds 0 here until then unless it is
		/// set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="bigint NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
					// Once the Outlet reference is loaded or assigned, a different raw key is
					// refused with ForeignKeyReferenceAlreadyHasValueException, and the key
					// changes only by assigning Outlet.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenceId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LicenceId
		{
			get
			{
				return this._LicenceId;
			}
			set
			{
				if ((this._LicenceId != value))
				{
					if (this._License.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LicenceId = value;
					this.SendPropertyChanged("LicenceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="datetime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime Created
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
		
		/// <summary>
		/// CreatedBy is mapped as non-nullable nvarchar(100), while LastModified and LastModifiedBy
		/// may hold null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="nvarchar(100)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="nvarchar(100)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="License_OutletLicence", Storage="_License", ThisKey="LicenceId", OtherKey="Id", IsForeignKey=true)]
		public License License
		{
			get
			{
				return this._License.Entity;
			}
			set
			{
				License previousValue = this._License.Entity;
				// The block runs on a real change of licence. It also runs on any assignment, null
				// included, while the reference has never been loaded or assigned, so the first
				// assignment always marks it assigned.
				if (((previousValue != value) 
							|| (this._License.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Nulling the reference before Remove means the old licence's collection
						// drops a row that no longer points back at that licence.
						this._License.Entity = null;
						previousValue.OutletLicences.Remove(this);
					}
					this._License.Entity = value;
					if ((value != null))
					{
						value.OutletLicences.Add(this);
						// The field is written directly because the LicenceId setter would throw
						// at this point. A licence with Id 12 leaves LicenceId at 12, a null
						// licence leaves it null, and no LicenceId change event is raised.
						this._LicenceId = value.Id;
					}
					else
					{
						this._LicenceId = default(Nullable<int>);
					}
					this.SendPropertyChanged("License");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_OutletLicence", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// This follows the same sequence as License. The row detaches from the old
				// outlet's OutletLicences, attaches to the new outlet's collection, then copies
				// that outlet's Id into _OutletId.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Outlet.Entity = null;
						previousValue.OutletLicences.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.OutletLicences.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						// Clearing the outlet also clears the key, so the row keeps no OutletId
						// from the outlet it has just left.
						this._OutletId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// This is called before every field write, including the association setters, while the
		/// previous value is still stored.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new PropertyChangedEventArgs is built on each call, carrying the name of the property
		/// just written, such as "Outlet".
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
