/*
 * Maps the dbo.VehicleType table for LINQ to SQL. Each column value lives in a private field, and
 * ten EntitySet collections hold the child rows whose VehicleTypeId column matches this row's Id.
 * Every scalar setter ignores a value equal to the current one. Otherwise it runs, in order, the
 * partial Changing hook, the PropertyChanging event, the field write, the PropertyChanged event
 * with the property name, and the partial Changed hook. So listeners see the object before and
 * after the change. The attach and detach callbacks keep each child's VehicleType reference in
 * step with the collection it is added to or removed from.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VehicleType")]
	public partial class VehicleType : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name is reused by every SendPropertyChanging
		/// call. This avoids an allocation per change, but a PropertyChanging listener can only
		/// learn that this object is about to change, not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backing field for the identity key. A new instance holds 0 here until the row is
		/// inserted and the database value is synced back.
		/// </summary>
		private int _Id;
		
		private string _Code;
		
		private string _Description;
		
		/// <summary>
		/// A null here corresponds to a NULL in the DateTime column, as it does for LastModified
		/// below.
		/// </summary>
		private System.Nullable<System.DateTime> _Created;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedUser;
		
		private string _DefaultLoadSize;
		
		private System.Nullable<int> _WaitingTimeOver;
		
		private string _CreatedBy;
		
		/// <summary>
		/// This is a non-nullable bool to match the Bit NOT NULL column, so a newly constructed
		/// instance starts as false.
		/// </summary>
		private bool _Deleted;
		
		private string _SkipType;

		private string _SignOffText;

		/// <summary>
		/// Each EntitySet field is created once in the constructor and never reassigned; the
		/// collection property setters copy into it with Assign instead of replacing the reference.
		/// </summary>
		private EntitySet<ZoneRate> _ZoneRates;
		
		private EntitySet<Vehicle> _Vehicles;
		
		private EntitySet<Product> _Products;
		
		private EntitySet<MaterialJob> _MaterialJobs;
		
		private EntitySet<MaterialJobItem> _MaterialJobItems;
		
		private EntitySet<MaterialOrderItem> _MaterialOrderItems;
		
		private EntitySet<QuoteItem> _QuoteItems;
		
		private EntitySet<RMCOrderItem> _RMCOrderItems;
		
		private EntitySet<RMCJobItem> _RMCJobItems;
		
		private EntitySet<HazOrder> _HazOrders;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// These are partial methods. If the class has no implementing declaration elsewhere, the
		/// compiler removes every call to them, including the evaluation of their arguments.
		/// </summary>
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnCodeChanging(string value);
		partial void OnCodeChanged();
		partial void OnDescriptionChanging(string value);
		partial void OnDescriptionChanged();
		partial void OnCreatedChanging(System.Nullable<System.DateTime> value);
		partial void OnCreatedChanged();
		partial void OnLastModifiedChanging(System.Nullable<System.DateTime> value);
		partial void OnLastModifiedChanged();
		partial void OnLastModifiedUserChanging(string value);
		partial void OnLastModifiedUserChanged();
		partial void OnDefaultLoadSizeChanging(string value);
		partial void OnDefaultLoadSizeChanged();
		partial void OnWaitingTimeOverChanging(System.Nullable<int> value);
		partial void OnWaitingTimeOverChanged();
		partial void OnCreatedByChanging(string value);
		partial void OnCreatedByChanged();
		partial void OnDeletedChanging(bool value);
		partial void OnDeletedChanged();
		partial void OnSkipTypeChanging(string value);
		partial void OnSkipTypeChanged();
		partial void OnSignOffTextChanging(string value);
		partial void OnSignOffTextChanged();
		#endregion
		
		/// <summary>
		/// Wires each child collection to its own attach and detach callbacks, so adding or
		/// removing an entity updates that entity's back reference. Scalar fields keep their CLR
		/// defaults.
		/// </summary>
		public VehicleType()
		{
			this._ZoneRates = new EntitySet<ZoneRate>(new Action<ZoneRate>(this.attach_ZoneRates), new Action<ZoneRate>(this.detach_ZoneRates));
			this._Vehicles = new EntitySet<Vehicle>(new Action<Vehicle>(this.attach_Vehicles), new Action<Vehicle>(this.detach_Vehicles));
			this._Products = new EntitySet<Product>(new Action<Product>(this.attach_Products), new Action<Product>(this.detach_Products));
			this._MaterialJobs = new EntitySet<MaterialJob>(new Action<MaterialJob>(this.attach_MaterialJobs), new Action<MaterialJob>(this.detach_MaterialJobs));
			this._MaterialJobItems = new EntitySet<MaterialJobItem>(new Action<MaterialJobItem>(this.attach_MaterialJobItems), new Action<MaterialJobItem>(this.detach_MaterialJobItems));
			this._MaterialOrderItems = new EntitySet<MaterialOrderItem>(new Action<MaterialOrderItem>(this.attach_MaterialOrderItems), new Action<MaterialOrderItem>(this.detach_MaterialOrderItems));
			this._QuoteItems = new EntitySet<QuoteItem>(new Action<QuoteItem>(this.attach_QuoteItems), new Action<QuoteItem>(this.detach_QuoteItems));
			this._RMCOrderItems = new EntitySet<RMCOrderItem>(new Action<RMCOrderItem>(this.attach_RMCOrderItems), new Action<RMCOrderItem>(this.detach_RMCOrderItems));
			this._RMCJobItems = new EntitySet<RMCJobItem>(new Action<RMCJobItem>(this.attach_RMCJobItems), new Action<RMCJobItem>(this.detach_RMCJobItems));
			this._HazOrders = new EntitySet<HazOrder>(new Action<HazOrder>(this.attach_HazOrders), new Action<HazOrder>(this.detach_HazOrders));
			// Runs last, so an OnCreated implementation can already use every child collection.
			OnCreated();
		}
		
		/// <summary>
		/// Because Storage names the field, LINQ to SQL writes _Id directly when it materializes a
		/// row or syncs the generated key after insert. That bypasses this setter, so neither the
		/// hooks nor the events fire in those cases.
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
				// Assigning the current value raises no events and calls no hooks, so the entity
				// is not reported as changed.
				if ((this._Id != value))
				{
					// The hook receives the incoming value while _Id still holds the old one, so
					// an implementation can compare the two.
					this.OnIdChanging(value);
					// PropertyChanging must be raised before the field write; a listener that
					// snapshots state on this event would otherwise capture the new value instead
					// of the old.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never on this and every other column keeps them all out of the optimistic
		/// concurrency comparison when an update is generated.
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
				// The string != operator compares contents, so an equal but distinct string is
				// ignored. Null and the empty string count as different, so switching between them
				// does raise events.
				if ((this._Code != value))
				{
					this.OnCodeChanging(value);
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
					this.OnCodeChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) puts no length limit on Description at the database.
		/// </summary>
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
					this.OnDescriptionChanging(value);
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
					this.OnDescriptionChanged();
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
				// Lifted comparison on Nullable<DateTime>: null to null counts as equal and skips
				// the events, while null to a value, or the reverse, counts as a change.
				if ((this._Created != value))
				{
					this.OnCreatedChanging(value);
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
					this.OnCreatedChanged();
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
					this.OnLastModifiedChanging(value);
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
					this.OnLastModifiedChanged();
				}
			}
		}
		
		/// <summary>
		/// The column allows up to 100 characters, the same as CreatedBy.
		/// </summary>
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
					this.OnLastModifiedUserChanging(value);
					this.SendPropertyChanging();
					this._LastModifiedUser = value;
					this.SendPropertyChanged("LastModifiedUser");
					this.OnLastModifiedUserChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DefaultLoadSize", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string DefaultLoadSize
		{
			get
			{
				return this._DefaultLoadSize;
			}
			set
			{
				if ((this._DefaultLoadSize != value))
				{
					this.OnDefaultLoadSizeChanging(value);
					this.SendPropertyChanging();
					this._DefaultLoadSize = value;
					this.SendPropertyChanged("DefaultLoadSize");
					this.OnDefaultLoadSizeChanged();
				}
			}
		}
		
		/// <summary>
		/// Null and a number are different values here, so clearing WaitingTimeOver to null raises
		/// the change events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaitingTimeOver", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WaitingTimeOver
		{
			get
			{
				return this._WaitingTimeOver;
			}
			set
			{
				if ((this._WaitingTimeOver != value))
				{
					this.OnWaitingTimeOverChanging(value);
					this.SendPropertyChanging();
					this._WaitingTimeOver = value;
					this.SendPropertyChanged("WaitingTimeOver");
					this.OnWaitingTimeOverChanged();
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
					this.OnCreatedByChanging(value);
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
					this.OnCreatedByChanged();
				}
			}
		}
		
		/// <summary>
		/// Deleted is an ordinary mapped column, so flipping it is an update and does not remove
		/// the row.
		/// </summary>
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
					this.OnDeletedChanging(value);
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
					this.OnDeletedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipType", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string SkipType
		{
			get
			{
				return this._SkipType;
			}
			set
			{
				if ((this._SkipType != value))
				{
					this.OnSkipTypeChanging(value);
					this.SendPropertyChanging();
					this._SkipType = value;
					this.SendPropertyChanged("SkipType");
					this.OnSkipTypeChanged();
				}
			}
		}
		
		/// <summary>
		/// Like Description, SignOffText maps to NVarChar(MAX).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SignOffText", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SignOffText
		{
			get
			{
				return this._SignOffText;
			}
			set
			{
				if ((this._SignOffText != value))
				{
					this.OnSignOffTextChanging(value);
					this.SendPropertyChanging();
					this._SignOffText = value;
					this.SendPropertyChanged("SignOffText");
					this.OnSignOffTextChanged();
				}
			}
		}

		/// <summary>
		/// Loads the ZoneRate rows whose VehicleTypeId equals this row's Id; the other nine
		/// associations below use the same key pairing against their own tables.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_ZoneRate", Storage="_ZoneRates", ThisKey="Id", OtherKey="VehicleTypeId")]
		public EntitySet<ZoneRate> ZoneRates
		{
			get
			{
				return this._ZoneRates;
			}
			set
			{
				// Assign replaces the set's contents with the entities from value. Entities
				// leaving the set go through detach_ZoneRates and entities entering it go through
				// attach_ZoneRates.
				this._ZoneRates.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_Vehicle", Storage="_Vehicles", ThisKey="Id", OtherKey="VehicleTypeId")]
		public EntitySet<Vehicle> Vehicles
		{
			get
			{
				return this._Vehicles;
			}
			set
			{
				// Same Assign behaviour, driving attach_Vehicles and detach_Vehicles.
				this._Vehicles.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_Product", Storage="_Products", ThisKey="Id", OtherKey="VehicleTypeId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_MaterialJob", Storage="_MaterialJobs", ThisKey="Id", OtherKey="VehicleTypeId")]
		public EntitySet<MaterialJob> MaterialJobs
		{
			get
			{
				return this._MaterialJobs;
			}
			set
			{
				this._MaterialJobs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_MaterialJobItem", Storage="_MaterialJobItems", ThisKey="Id", OtherKey="VehicleTypeId")]
		public EntitySet<MaterialJobItem> MaterialJobItems
		{
			get
			{
				return this._MaterialJobItems;
			}
			set
			{
				this._MaterialJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_MaterialOrderItem", Storage="_MaterialOrderItems", ThisKey="Id", OtherKey="VehicleTypeId")]
		public EntitySet<MaterialOrderItem> MaterialOrderItems
		{
			get
			{
				return this._MaterialOrderItems;
			}
			set
			{
				this._MaterialOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_QuoteItem", Storage="_QuoteItems", ThisKey="Id", OtherKey="VehicleTypeId")]
		public EntitySet<QuoteItem> QuoteItems
		{
			get
			{
				return this._QuoteItems;
			}
			set
			{
				this._QuoteItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_RMCOrderItem", Storage="_RMCOrderItems", ThisKey="Id", OtherKey="VehicleTypeId")]
		public EntitySet<RMCOrderItem> RMCOrderItems
		{
			get
			{
				return this._RMCOrderItems;
			}
			set
			{
				this._RMCOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_RMCJobItem", Storage="_RMCJobItems", ThisKey="Id", OtherKey="VehicleTypeId")]
		public EntitySet<RMCJobItem> RMCJobItems
		{
			get
			{
				return this._RMCJobItems;
			}
			set
			{
				this._RMCJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_HazOrder", Storage="_HazOrders", ThisKey="Id", OtherKey="VehicleTypeId")]
		public EntitySet<HazOrder> HazOrders
		{
			get
			{
				return this._HazOrders;
			}
			set
			{
				this._HazOrders.Assign(value);
			}
		}
		
		/// <summary>
		/// Raised before a field changes, always with the shared empty-name args from
		/// emptyChangingEventArgs.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a field changes, carrying the name of the property that changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a subclass can intercept the notification. Nothing is raised when no handler
		/// is subscribed.
		/// </summary>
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
				// Unlike the changing event, a new args object is built on each call so it can
				// carry the property name.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by _ZoneRates when a ZoneRate is added. It signals that this parent is changing,
		/// then points the child's VehicleType back at this instance so both sides of the
		/// relationship agree.
		/// </summary>
		private void attach_ZoneRates(ZoneRate entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = this;
		}
		
		/// <summary>
		/// Called when a ZoneRate leaves _ZoneRates. It clears the child's VehicleType reference
		/// rather than deleting the child.
		/// </summary>
		private void detach_ZoneRates(ZoneRate entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = null;
		}
		
		/// <summary>
		/// Same attach pattern for Vehicles: notify, then set the back reference to this.
		/// </summary>
		private void attach_Vehicles(Vehicle entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = this;
		}
		
		/// <summary>
		/// Clears a removed Vehicle's back reference after raising PropertyChanging on this parent.
		/// </summary>
		private void detach_Vehicles(Vehicle entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = null;
		}
		
		/// <summary>
		/// Adding a Product to Products makes this instance its VehicleType.
		/// </summary>
		private void attach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = this;
		}
		
		/// <summary>
		/// Removing a Product from Products leaves it with a null VehicleType.
		/// </summary>
		private void detach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = null;
		}
		
		/// <summary>
		/// Attach callback for MaterialJobs, with the same notify-then-link order.
		/// </summary>
		private void attach_MaterialJobs(MaterialJob entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = this;
		}
		
		/// <summary>
		/// Detach callback for MaterialJobs, which unlinks the job from this vehicle type.
		/// </summary>
		private void detach_MaterialJobs(MaterialJob entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = null;
		}
		
		/// <summary>
		/// Attach callback for MaterialJobItems.
		/// </summary>
		private void attach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = this;
		}
		
		/// <summary>
		/// Detach callback for MaterialJobItems, which sets the item's VehicleType to null.
		/// </summary>
		private void detach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = null;
		}
		
		/// <summary>
		/// Attach callback for MaterialOrderItems.
		/// </summary>
		private void attach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = this;
		}
		
		/// <summary>
		/// Detach callback for MaterialOrderItems.
		/// </summary>
		private void detach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = null;
		}
		
		/// <summary>
		/// Attach callback for QuoteItems, which links the quote item back to this instance.
		/// </summary>
		private void attach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = this;
		}
		
		/// <summary>
		/// Detach callback for QuoteItems.
		/// </summary>
		private void detach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = null;
		}
		
		/// <summary>
		/// Attach callback for RMCOrderItems.
		/// </summary>
		private void attach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = this;
		}
		
		/// <summary>
		/// Detach callback for RMCOrderItems.
		/// </summary>
		private void detach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = null;
		}
		
		/// <summary>
		/// Attach callback for RMCJobItems.
		/// </summary>
		private void attach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = this;
		}
		
		/// <summary>
		/// Detach callback for RMCJobItems.
		/// </summary>
		private void detach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = null;
		}
		
		/// <summary>
		/// Attach callback for HazOrders, the last of the ten collections wired in the constructor.
		/// </summary>
		private void attach_HazOrders(HazOrder entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = this;
		}
		
		/// <summary>
		/// Detach callback for HazOrders. Like every detach here, it raises PropertyChanging on the
		/// parent before clearing the child's reference.
		/// </summary>
		private void detach_HazOrders(HazOrder entity)
		{
			this.SendPropertyChanging();
			entity.VehicleType = null;
		}
	}
}
