/*
 * Maps one row of the dbo.Location table for LINQ to SQL, with ten scalar columns and eighteen
 * one-to-many child collections. Each column setter raises PropertyChanging before writing its
 * backing field and PropertyChanged after, which is how a DataContext tracking the entity learns
 * the original and new values. Each collection is an EntitySet built in the constructor with a
 * pair of callbacks. Adding a child runs its attach callback, which points the child's Location at
 * this object, and removing a child runs detach, which clears it. Every column mapping uses
 * UpdateCheck.Never, so saved updates are not guarded by comparing original column values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Zalronia.Core;

namespace Zalronia.DataBase
{
	#region Zalronia.DataBase.Location

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Location")]
	public class Location : INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// One instance is shared by every Location and carries an empty property name, so
		/// PropertyChanging handlers are told that something is about to change but not which
		/// property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// The ColumnAttribute Storage names point at these fields, so LINQ to SQL fills them
		/// directly when loading a row and no change events fire during materialization.
		/// </summary>
		int _Id;

		string _Code;

		string _Description;

		/// <summary>
		/// Nullable because the Created column is declared without NOT NULL; a NULL in the database
		/// reads back as a Nullable with no value.
		/// </summary>
		System.Nullable<System.DateTime> _Created;

		System.Nullable<System.DateTime> _LastModified;

		string _LastModifiedUser;

		string _CreatedBy;

		/// <summary>
		/// Maps to a Bit NOT NULL column and starts as false on a new instance.
		/// </summary>
		bool _Deleted;

		bool _AllwaysTare;

		int _Country;
		
		private EntitySet<WeighbridgeDevice> _WeighbridgeDevices;

		private EntitySet<Vehicle> _Vehicles;

		private EntitySet<Product> _Products;

		private EntitySet<Bin> _Bins;

		private EntitySet<VehicleSchedule> _VehicleSchedules;

		private EntitySet<StockItem> _StockItems;

		private EntitySet<StockLog> _StockLogs;

		private EntitySet<WeighbridgeJobItem> _WeighbridgeJobItems;

		private EntitySet<RoundTemplate> _RoundTemplates;

		private EntitySet<WeighbridgeTemplate> _WeighbridgeTemplates;

		private EntitySet<WeighbridgeTemplateItem> _WeighbridgeTemplateItems;

		private EntitySet<WeighbridgeJob> _WeighbridgeJobs;

		private EntitySet<UserLocation> _UserLocations;

		private EntitySet<CaseFlow> _CaseFlows;

		private EntitySet<Container> _Containers;

		private EntitySet<VehicleGreyList> _VehicleGreyLists;

		private EntitySet<Outlet> _Outlets;

		private EntitySet<StockEntity> _StockEntities;

		/// <summary>
		/// Every collection must exist before the object is used, because property getters return
		/// these fields without a null check. Each EntitySet receives the attach and detach methods
		/// of this class, and it calls them whenever an item is added or removed.
		/// </summary>
		public Location()
		{
			this._WeighbridgeDevices = new EntitySet<WeighbridgeDevice>(new Action<WeighbridgeDevice>(this.attach_WeighbridgeDevices), new Action<WeighbridgeDevice>(this.detach_WeighbridgeDevices));
			this._Vehicles = new EntitySet<Vehicle>(new Action<Vehicle>(this.attach_Vehicles), new Action<Vehicle>(this.detach_Vehicles));
			this._Products = new EntitySet<Product>(new Action<Product>(this.attach_Products), new Action<Product>(this.detach_Products));
			this._Bins = new EntitySet<Bin>(new Action<Bin>(this.attach_Bins), new Action<Bin>(this.detach_Bins));
			this._VehicleSchedules = new EntitySet<VehicleSchedule>(new Action<VehicleSchedule>(this.attach_VehicleSchedules), new Action<VehicleSchedule>(this.detach_VehicleSchedules));
			this._StockItems = new EntitySet<StockItem>(new Action<StockItem>(this.attach_StockItems), new Action<StockItem>(this.detach_StockItems));
			this._StockLogs = new EntitySet<StockLog>(new Action<StockLog>(this.attach_StockLogs), new Action<StockLog>(this.detach_StockLogs));
			this._WeighbridgeJobItems = new EntitySet<WeighbridgeJobItem>(new Action<WeighbridgeJobItem>(this.attach_WeighbridgeJobItems), new Action<WeighbridgeJobItem>(this.detach_WeighbridgeJobItems));
			this._RoundTemplates = new EntitySet<RoundTemplate>(new Action<RoundTemplate>(this.attach_RoundTemplates), new Action<RoundTemplate>(this.detach_RoundTemplates));
			this._WeighbridgeTemplates = new EntitySet<WeighbridgeTemplate>(new Action<WeighbridgeTemplate>(this.attach_WeighbridgeTemplates), new Action<WeighbridgeTemplate>(this.detach_WeighbridgeTemplates));
			this._WeighbridgeTemplateItems = new EntitySet<WeighbridgeTemplateItem>(new Action<WeighbridgeTemplateItem>(this.attach_WeighbridgeTemplateItems), new Action<WeighbridgeTemplateItem>(this.detach_WeighbridgeTemplateItems));
			this._WeighbridgeJobs = new EntitySet<WeighbridgeJob>(new Action<WeighbridgeJob>(this.attach_WeighbridgeJobs), new Action<WeighbridgeJob>(this.detach_WeighbridgeJobs));
			this._UserLocations = new EntitySet<UserLocation>(new Action<UserLocation>(this.attach_UserLocations), new Action<UserLocation>(this.detach_UserLocations));
			this._CaseFlows = new EntitySet<CaseFlow>(new Action<CaseFlow>(this.attach_CaseFlows), new Action<CaseFlow>(this.detach_CaseFlows));
			this._Containers = new EntitySet<Container>(new Action<Container>(this.attach_Containers), new Action<Container>(this.detach_Containers));
			this._VehicleGreyLists = new EntitySet<VehicleGreyList>(new Action<VehicleGreyList>(this.attach_VehicleGreyLists), new Action<VehicleGreyList>(this.detach_VehicleGreyLists));
			this._Outlets = new EntitySet<Outlet>(new Action<Outlet>(this.attach_Outlets), new Action<Outlet>(this.detach_Outlets));
			this._StockEntities = new EntitySet<StockEntity>(new Action<StockEntity>(this.attach_StockEntities), new Action<StockEntity>(this.detach_StockEntities));
		}

		/// <summary>
		/// Identity key: IsDbGenerated makes the database assign the value on insert, and
		/// AutoSync.OnInsert copies it back into _Id after SubmitChanges. A new Location therefore
		/// reads 0 until it has been inserted.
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
				// An unchanged value skips both events, so assigning the same Id again never marks
				// the entity as modified.
				if ((this._Id != value))
				{
					// PropertyChanging must fire before the field is overwritten, so that a
					// tracking DataContext can still capture the old value. Reversing these two
					// lines would lose the original.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}

		/// <summary>
		/// With UpdateCheck.Never on this and every other column, the UPDATE statement does not
		/// compare stored values, so a concurrent edit is overwritten rather than reported as a
		/// conflict.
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
				// String != compares by value, and null differs from an empty string, so setting
				// null to "" counts as a change and raises both events.
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				// Nullable comparison treats two nulls as equal and null versus any date as
				// different, so clearing a set date raises the events.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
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
		/// The column type is bit without NOT NULL, but the property is a plain bool.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AllwaysTare", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool AllwaysTare
		{
			get
			{
				return this._AllwaysTare;
			}
			set
			{
				if ((this._AllwaysTare != value))
				{
					this.SendPropertyChanging();
					this._AllwaysTare = value;
					this.SendPropertyChanged("AllwaysTare");
				}
			}
		}

		/// <summary>
		/// This mapping has no DbType, unlike the other columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Country", UpdateCheck=UpdateCheck.Never)]
		public int Country
		{
			get
			{
				return this._Country;
			}
			set
			{
				if ((this._Country != value))
				{
					this.SendPropertyChanging();
					this._Country = value;
					this.SendPropertyChanged("Country");
				}
			}
		}

		/// <summary>
		/// Children are matched where their LocationId equals this Id. The set is filled from the
		/// database on first enumeration when deferred loading is active.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_WeighbridgeDevice", Storage="_WeighbridgeDevices", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<WeighbridgeDevice> WeighbridgeDevices
		{
			get
			{
				return this._WeighbridgeDevices;
			}
			set
			{
				// Assign replaces the set's contents with the given items, which runs detach for
				// removed children and attach for added ones, rather than swapping the field for
				// another collection.
				this._WeighbridgeDevices.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_Vehicle", Storage="_Vehicles", ThisKey="Id", OtherKey="LocationId")]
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

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_Product", Storage="_Products", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<Product> Products
		{
			get
			{
				return this._Products;
			}
			set
			{
				this._Products.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_Bin", Storage="_Bins", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<Bin> Bins
		{
			get
			{
				return this._Bins;
			}
			set
			{
				this._Bins.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_VehicleSchedule", Storage="_VehicleSchedules", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<VehicleSchedule> VehicleSchedules
		{
			get
			{
				return this._VehicleSchedules;
			}
			set
			{
				this._VehicleSchedules.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_StockItem", Storage="_StockItems", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<StockItem> StockItems
		{
			get
			{
				return this._StockItems;
			}
			set
			{
				this._StockItems.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_StockLog", Storage="_StockLogs", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<StockLog> StockLogs
		{
			get
			{
				return this._StockLogs;
			}
			set
			{
				this._StockLogs.Assign(value);
			}
		}

		/// <summary>
		/// The key on the child side here is TippingLocationId, not LocationId, yet the attach and
		/// detach callbacks for this set still assign the child's Location property.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_WeighbridgeJobItem", Storage="_WeighbridgeJobItems", ThisKey="Id", OtherKey="TippingLocationId")]
		public EntitySet<WeighbridgeJobItem> WeighbridgeJobItems
		{
			get
			{
				return this._WeighbridgeJobItems;
			}
			set
			{
				this._WeighbridgeJobItems.Assign(value);
			}
		}

		/// <summary>
		/// Joined on DefaultLocationId of the child.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_RoundTemplate", Storage="_RoundTemplates", ThisKey="Id", OtherKey="DefaultLocationId")]
		public EntitySet<RoundTemplate> RoundTemplates
		{
			get
			{
				return this._RoundTemplates;
			}
			set
			{
				this._RoundTemplates.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_WeighbridgeTemplate", Storage="_WeighbridgeTemplates", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<WeighbridgeTemplate> WeighbridgeTemplates
		{
			get
			{
				return this._WeighbridgeTemplates;
			}
			set
			{
				this._WeighbridgeTemplates.Assign(value);
			}
		}

		/// <summary>
		/// Like WeighbridgeJobItems, this set joins on TippingLocationId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_WeighbridgeTemplateItem", Storage="_WeighbridgeTemplateItems", ThisKey="Id", OtherKey="TippingLocationId")]
		public EntitySet<WeighbridgeTemplateItem> WeighbridgeTemplateItems
		{
			get
			{
				return this._WeighbridgeTemplateItems;
			}
			set
			{
				this._WeighbridgeTemplateItems.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_WeighbridgeJob", Storage="_WeighbridgeJobs", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<WeighbridgeJob> WeighbridgeJobs
		{
			get
			{
				return this._WeighbridgeJobs;
			}
			set
			{
				this._WeighbridgeJobs.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_UserLocation", Storage="_UserLocations", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<UserLocation> UserLocations
		{
			get
			{
				return this._UserLocations;
			}
			set
			{
				this._UserLocations.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_CaseFlow", Storage="_CaseFlows", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<CaseFlow> CaseFlows
		{
			get
			{
				return this._CaseFlows;
			}
			set
			{
				this._CaseFlows.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_Container", Storage="_Containers", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<Container> Containers
		{
			get
			{
				return this._Containers;
			}
			set
			{
				this._Containers.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_VehicleGreyList", Storage="_VehicleGreyLists", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<VehicleGreyList> VehicleGreyLists
		{
			get
			{
				return this._VehicleGreyLists;
			}
			set
			{
				this._VehicleGreyLists.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_Outlet", Storage="_Outlets", ThisKey="Id", OtherKey="LocationId")]
		public EntitySet<Outlet> Outlets
		{
			get
			{
				return this._Outlets;
			}
			set
			{
				this._Outlets.Assign(value);
			}
		}

		/// <summary>
		/// Joined on CurrentLocationId, so this set holds the stock entities whose current location
		/// is this one.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_StockEntity", Storage="_StockEntities", ThisKey="Id", OtherKey="CurrentLocationId")]
		public EntitySet<StockEntity> StockEntities
		{
			get
			{
				return this._StockEntities;
			}
			set
			{
				this._StockEntities.Assign(value);
			}
		}

		/// <summary>
		/// LINQ to SQL change tracking subscribes here when it attaches the entity; other
		/// listeners, such as data binding, may subscribe too.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Virtual so that a derived class can intercept or extend notification. With no
		/// subscribers nothing happens, so an untracked object can be edited freely.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Unlike the changing event, each call builds new args carrying the specific property
		/// name, such as "Code".
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Runs when a WeighbridgeDevice is added to WeighbridgeDevices. Raising PropertyChanging
		/// on this Location first lets the tracker see the parent as touched, then the child's
		/// Location is pointed back here so both ends of the relation agree.
		/// </summary>
		private void attach_WeighbridgeDevices(WeighbridgeDevice entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		/// <summary>
		/// Runs when a device is removed from the set; the child's Location is set to null instead
		/// of this, after the same changing notification on this Location.
		/// </summary>
		private void detach_WeighbridgeDevices(WeighbridgeDevice entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Same pattern as the device callbacks: the vehicle gets this Location as its Location
		/// when added to Vehicles.
		/// </summary>
		private void attach_Vehicles(Vehicle entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_Vehicles(Vehicle entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Adding a Product to Products makes this object its Location.
		/// </summary>
		private void attach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Adding a Bin to Bins makes this object its Location.
		/// </summary>
		private void attach_Bins(Bin entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_Bins(Bin entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Adding a VehicleSchedule to VehicleSchedules makes this object its Location.
		/// </summary>
		private void attach_VehicleSchedules(VehicleSchedule entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_VehicleSchedules(VehicleSchedule entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Adding a StockItem to StockItems makes this object its Location.
		/// </summary>
		private void attach_StockItems(StockItem entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_StockItems(StockItem entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Adding a StockLog to StockLogs makes this object its Location.
		/// </summary>
		private void attach_StockLogs(StockLog entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_StockLogs(StockLog entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// The same Location property is set here even though this association's key is
		/// TippingLocationId.
		/// </summary>
		private void attach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Also sets Location, although this association joins on DefaultLocationId.
		/// </summary>
		private void attach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Adding a WeighbridgeTemplate to WeighbridgeTemplates makes this object its Location.
		/// </summary>
		private void attach_WeighbridgeTemplates(WeighbridgeTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_WeighbridgeTemplates(WeighbridgeTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Sets Location on a WeighbridgeTemplateItem, whose association key is TippingLocationId.
		/// </summary>
		private void attach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Adding a WeighbridgeJob to WeighbridgeJobs makes this object its Location.
		/// </summary>
		private void attach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Adding a UserLocation to UserLocations makes this object its Location.
		/// </summary>
		private void attach_UserLocations(UserLocation entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_UserLocations(UserLocation entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Adding a CaseFlow to CaseFlows makes this object its Location.
		/// </summary>
		private void attach_CaseFlows(CaseFlow entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_CaseFlows(CaseFlow entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Adding a Container to Containers makes this object its Location.
		/// </summary>
		private void attach_Containers(Container entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_Containers(Container entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Adding a VehicleGreyList entry to VehicleGreyLists makes this object its Location.
		/// </summary>
		private void attach_VehicleGreyLists(VehicleGreyList entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_VehicleGreyLists(VehicleGreyList entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Adding an Outlet to Outlets makes this object its Location.
		/// </summary>
		private void attach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		private void detach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}

		/// <summary>
		/// Sets Location, although this association joins on CurrentLocationId.
		/// </summary>
		private void attach_StockEntities(StockEntity entity)
		{
			this.SendPropertyChanging();
			entity.Location = this;
		}

		/// <summary>
		/// Removing a StockEntity from StockEntities sets its Location to null, after the same
		/// changing notification on this Location as every other detach callback.
		/// </summary>
		private void detach_StockEntities(StockEntity entity)
		{
			this.SendPropertyChanging();
			entity.Location = null;
		}
	}

	#endregion
}
#pragma warning restore 1591
