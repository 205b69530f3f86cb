/*
 * Maps rows of dbo.ActivityCode to a LINQ to SQL entity that is the parent in two one-to-many
 * links: Outlets joined on Outlet.ActivityId and Vehicles joined on Vehicle.ActivityCodeId. Each
 * collection is an EntitySet built with attach and detach callbacks, so adding or removing a child
 * sets or clears that child's ActivityCode property, which keeps the child's side in step. The
 * scalar columns follow the usual sequence of compare, raise PropertyChanging, store and raise
 * PropertyChanged.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ActivityCode")]
	public partial class ActivityCode : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Children load on first enumeration when the object comes from a data context with
		/// deferred loading.
		/// </summary>
		private EntitySet<Outlet> _Outlets;
		
		private EntitySet<Vehicle> _Vehicles;
		
		private bool _Deleted;
		
		private string _Description;
		
		private System.DateTime _LastModified;
		
		private string _LastModifiedUser;
		
		private System.DateTime _Created;
		
		private string _Code;
		
		public ActivityCode()
		{
			// EntitySet accepts its callbacks only through its constructor, so they are wired
			// here; without them, Outlets.Add would not set the outlet's ActivityCode.
			this._Outlets = new EntitySet<Outlet>(new Action<Outlet>(this.attach_Outlets), new Action<Outlet>(this.detach_Outlets));
			this._Vehicles = new EntitySet<Vehicle>(new Action<Vehicle>(this.attach_Vehicles), new Action<Vehicle>(this.detach_Vehicles));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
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
		
		/// <summary>
		/// Created and LastModified are non-nullable, so a new object starts at DateTime.MinValue,
		/// which SQL Server's datetime type rejects; set both before inserting.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		/// Unlike the other text columns, Code is limited to 50 characters, and SQL Server rejects
		/// a longer value when the row is submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityCode_Outlet", Storage="_Outlets", ThisKey="Id", OtherKey="ActivityId")]
		public EntitySet<Outlet> Outlets
		{
			get
			{
				return this._Outlets;
			}
			set
			{
				// Assign replaces the set's contents with the given sequence, running
				// detach_Outlets on each outlet removed and attach_Outlets on each outlet added.
				this._Outlets.Assign(value);
			}
		}
		
		/// <summary>
		/// Vehicles join on ActivityCodeId while Outlets join on ActivityId, so the foreign-key
		/// column name differs between the two child tables.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityCode_Vehicle", Storage="_Vehicles", ThisKey="Id", OtherKey="ActivityCodeId")]
		public EntitySet<Vehicle> Vehicles
		{
			get
			{
				return this._Vehicles;
			}
			set
			{
				this._Vehicles.Assign(value);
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
		
		/// <summary>
		/// Called by the EntitySet when an outlet is added; raising PropertyChanging first lets the
		/// tracker note this object, and then the outlet's own ActivityCode setter links it to this
		/// code.
		/// </summary>
		private void attach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			entity.ActivityCode = this;
		}
		
		/// <summary>
		/// Called when an outlet is removed from the set; it unlinks the outlet by setting its
		/// ActivityCode to null, and this call does not delete the outlet.
		/// </summary>
		private void detach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			entity.ActivityCode = null;
		}
		
		private void attach_Vehicles(Vehicle entity)
		{
			this.SendPropertyChanging();
			entity.ActivityCode = this;
		}
		
		private void detach_Vehicles(Vehicle entity)
		{
			this.SendPropertyChanging();
			entity.ActivityCode = null;
		}
	}
}
