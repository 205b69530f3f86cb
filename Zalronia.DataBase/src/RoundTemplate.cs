/*
 * Maps one row of the dbo.RoundTemplate table to an object that LINQ to SQL can load, track and
 * save. Scalar properties hold the column values and raise a changing notification before each
 * real change and a changed notification after it, which lets a DataContext record what to write
 * back. Foreign-key id columns and their single-entity references are two views of the same link.
 * Setting the reference keeps the id and the other entity's RoundTemplates collection in line with
 * it. Setting the id directly throws once the reference has been loaded or assigned. Child
 * collections are EntitySets whose add and remove callbacks point each child's RoundTemplate back
 * at this object.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Implementing both notification interfaces lets the change tracker snapshot the object on the
	/// changing event instead of comparing every instance at submit time. Every column below uses
	/// UpdateCheck.Never, so no column of this table takes part in optimistic concurrency checks on
	/// update.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RoundTemplate")]
	public class RoundTemplate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared argument object is reused for every changing notification, so a property set
		/// allocates nothing here and reports no property name on that event.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Each nullable id field such as this one is the raw foreign-key value, and a matching
		/// EntityRef field further down holds the entity. The association setters keep the two in
		/// step.
		/// </summary>
		private System.Nullable<int> _VehicleId;
		
		private string _Description;
		
		private System.Nullable<int> _DriverId;
		
		private bool _Active;
		
		private System.Nullable<bool> _MultipleSchedules;
		
		private bool _Signature;
		
		private bool _IsTrade;
		
		private System.Nullable<bool> _IsTradeTempHolder;
		
		private System.Nullable<int> _RoundTypeId;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _CompanyId;
		
		private System.Nullable<int> _DefaultTipOutletId;
		
		private System.Nullable<int> _DefaultLocationId;
		
		private System.Nullable<int> _DefaultTipWasteTypeId;
		
		private System.Nullable<int> _GenerateTipWeighbridgeJobCount;
		
		private bool _EnforceRoundOrder;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// The collection fields are created in the constructor and never replaced. The collection
		/// setters copy into them through Assign, so the callbacks wired at construction stay
		/// attached.
		/// </summary>
		private EntitySet<RoundTemplateOrder> _RoundTemplateOrders;
		
		private EntitySet<RoundTemplateWasteType> _RoundTemplateWasteTypes;
		
		private EntitySet<RoundTemplateBin> _RoundTemplateBins;
		
		private EntitySet<TradeContractItem> _TradeContractItems;
		
		private EntitySet<Round> _Rounds;
		
		private EntitySet<WeighbridgeJob> _WeighbridgeJobs;
		
		private EntitySet<RoundPending> _RoundPendings;
		
		private EntitySet<Schedule> _Schedules;
		
		/// <summary>
		/// These hold the single related entity on the key side of each foreign-key link. An
		/// EntityRef records whether a value has been loaded or assigned, and the id setters check
		/// that flag.
		/// </summary>
		private EntityRef<Driver> _Driver;
		
		private EntityRef<RoundType> _RoundType;
		
		private EntityRef<Vehicle> _Vehicle;
		
		private EntityRef<Company> _Company;
		
		private EntityRef<Location> _Location;
		
		private EntityRef<Product> _Product;
		
		private EntityRef<Outlet> _Outlet;

		/// <summary>
		/// Wires every child collection to its attach and detach handlers before any caller can add
		/// items, so no child can join a set without getting its back-reference.
		/// </summary>
		public RoundTemplate()
		{
			this._RoundTemplateOrders = new EntitySet<RoundTemplateOrder>(new Action<RoundTemplateOrder>(this.attach_RoundTemplateOrders), new Action<RoundTemplateOrder>(this.detach_RoundTemplateOrders));
			this._RoundTemplateWasteTypes = new EntitySet<RoundTemplateWasteType>(new Action<RoundTemplateWasteType>(this.attach_RoundTemplateWasteTypes), new Action<RoundTemplateWasteType>(this.detach_RoundTemplateWasteTypes));
			this._RoundTemplateBins = new EntitySet<RoundTemplateBin>(new Action<RoundTemplateBin>(this.attach_RoundTemplateBins), new Action<RoundTemplateBin>(this.detach_RoundTemplateBins));
			this._TradeContractItems = new EntitySet<TradeContractItem>(new Action<TradeContractItem>(this.attach_TradeContractItems), new Action<TradeContractItem>(this.detach_TradeContractItems));
			this._Rounds = new EntitySet<Round>(new Action<Round>(this.attach_Rounds), new Action<Round>(this.detach_Rounds));
			this._WeighbridgeJobs = new EntitySet<WeighbridgeJob>(new Action<WeighbridgeJob>(this.attach_WeighbridgeJobs), new Action<WeighbridgeJob>(this.detach_WeighbridgeJobs));
			this._RoundPendings = new EntitySet<RoundPending>(new Action<RoundPending>(this.attach_RoundPendings), new Action<RoundPending>(this.detach_RoundPendings));
			this._Schedules = new EntitySet<Schedule>(new Action<Schedule>(this.attach_Schedules), new Action<Schedule>(this.detach_Schedules));
			// The default EntityRef is empty: no entity, nothing loaded or assigned, so the id
			// setters may still change the raw key values.
			this._Driver = default(EntityRef<Driver>);
			this._RoundType = default(EntityRef<RoundType>);
			this._Vehicle = default(EntityRef<Vehicle>);
			this._Company = default(EntityRef<Company>);
			this._Location = default(EntityRef<Location>);
			this._Product = default(EntityRef<Product>);
			this._Outlet = default(EntityRef<Outlet>);
		}
		
		/// <summary>
		/// The database generates the key as an identity column. AutoSync.OnInsert copies the new
		/// value back into this property after the insert, so a new object reads 0 until it has
		/// been submitted.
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
				// The guard means that setting a property to its current value raises no events
				// and marks nothing as changed. For nullable properties, null against null counts
				// as equal, and null against 5 counts as different.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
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
					// Once Vehicle has been loaded or set, the key can only change through the
					// Vehicle property. For example, after Vehicle is set to a vehicle with Id 3,
					// setting VehicleId to 4 throws, while setting it to 3 again is a no-op
					// because the equality guard runs first.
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
		
		/// <summary>
		/// VarChar(MAX) puts no length limit on the column, and null is allowed.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DriverId
		{
			get
			{
				return this._DriverId;
			}
			set
			{
				if ((this._DriverId != value))
				{
					// The same rule applies here: DriverId can be written directly only while the
					// Driver reference is still untouched.
					if (this._Driver.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DriverId = value;
					this.SendPropertyChanged("DriverId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Active", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Active
		{
			get
			{
				return this._Active;
			}
			set
			{
				if ((this._Active != value))
				{
					this.SendPropertyChanging();
					this._Active = value;
					this.SendPropertyChanged("Active");
				}
			}
		}
		
		/// <summary>
		/// Unlike the NOT NULL bit columns, this one has three states (true, false or null), and
		/// callers must handle null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MultipleSchedules", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> MultipleSchedules
		{
			get
			{
				return this._MultipleSchedules;
			}
			set
			{
				if ((this._MultipleSchedules != value))
				{
					this.SendPropertyChanging();
					this._MultipleSchedules = value;
					this.SendPropertyChanged("MultipleSchedules");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Signature", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Signature
		{
			get
			{
				return this._Signature;
			}
			set
			{
				if ((this._Signature != value))
				{
					this.SendPropertyChanging();
					this._Signature = value;
					this.SendPropertyChanged("Signature");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsTrade", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsTrade
		{
			get
			{
				return this._IsTrade;
			}
			set
			{
				if ((this._IsTrade != value))
				{
					this.SendPropertyChanging();
					this._IsTrade = value;
					this.SendPropertyChanged("IsTrade");
				}
			}
		}
		
		/// <summary>
		/// This is also a nullable bit, so null is a distinct state from false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsTradeTempHolder", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> IsTradeTempHolder
		{
			get
			{
				return this._IsTradeTempHolder;
			}
			set
			{
				if ((this._IsTradeTempHolder != value))
				{
					this.SendPropertyChanging();
					this._IsTradeTempHolder = value;
					this.SendPropertyChanged("IsTradeTempHolder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundTypeId
		{
			get
			{
				return this._RoundTypeId;
			}
			set
			{
				if ((this._RoundTypeId != value))
				{
					// Guarded by the RoundType reference, so once that reference is used, change
					// the round type through it.
					if (this._RoundType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RoundTypeId = value;
					this.SendPropertyChanged("RoundTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="bit", UpdateCheck=UpdateCheck.Never)]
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
		/// Nothing in this class stamps the audit columns. LastModified, LastModifiedBy, Created
		/// and CreatedBy only change when a caller sets them.
		/// </summary>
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
		
		/// <summary>
		/// The column holds at most 250 characters. A longer value is only rejected by the database
		/// when changes are submitted, not by this setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
					// Guarded by the Company reference, using the same rule as the other id
					// setters.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DefaultTipOutletId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DefaultTipOutletId
		{
			get
			{
				return this._DefaultTipOutletId;
			}
			set
			{
				if ((this._DefaultTipOutletId != value))
				{
					// This id is tied to the Outlet reference, not to a property with a matching
					// name, so the Outlet property is the one that locks it.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DefaultTipOutletId = value;
					this.SendPropertyChanged("DefaultTipOutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DefaultLocationId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DefaultLocationId
		{
			get
			{
				return this._DefaultLocationId;
			}
			set
			{
				if ((this._DefaultLocationId != value))
				{
					// This id is tied to the Location reference. Once Location has been loaded or
					// assigned, set the default location through it.
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DefaultLocationId = value;
					this.SendPropertyChanged("DefaultLocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DefaultTipWasteTypeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DefaultTipWasteTypeId
		{
			get
			{
				return this._DefaultTipWasteTypeId;
			}
			set
			{
				if ((this._DefaultTipWasteTypeId != value))
				{
					// This id is the foreign key of the Product association, so a loaded or
					// assigned Product blocks direct changes to it.
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DefaultTipWasteTypeId = value;
					this.SendPropertyChanged("DefaultTipWasteTypeId");
				}
			}
		}
		
		/// <summary>
		/// This is a plain nullable count with no association, so no reference guard applies.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GenerateTipWeighbridgeJobCount", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> GenerateTipWeighbridgeJobCount
		{
			get
			{
				return this._GenerateTipWeighbridgeJobCount;
			}
			set
			{
				if ((this._GenerateTipWeighbridgeJobCount != value))
				{
					this.SendPropertyChanging();
					this._GenerateTipWeighbridgeJobCount = value;
					this.SendPropertyChanged("GenerateTipWeighbridgeJobCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnforceRoundOrder", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool EnforceRoundOrder
		{
			get
			{
				return this._EnforceRoundOrder;
			}
			set
			{
				if ((this._EnforceRoundOrder != value))
				{
					this.SendPropertyChanging();
					this._EnforceRoundOrder = value;
					this.SendPropertyChanged("EnforceRoundOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Children are matched on their RoundTemplateId against this row's Id. A child added to
		/// this set is then pointed back here by attach_RoundTemplateOrders.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_RoundTemplateOrder", Storage="_RoundTemplateOrders", ThisKey="Id", OtherKey="RoundTemplateId")]
		public EntitySet<RoundTemplateOrder> RoundTemplateOrders
		{
			get
			{
				return this._RoundTemplateOrders;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than swapping the field,
				// so the constructor's callbacks keep firing for the items that are added or
				// removed.
				this._RoundTemplateOrders.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_RoundTemplateWasteType", Storage="_RoundTemplateWasteTypes", ThisKey="Id", OtherKey="RoundTemplateId")]
		public EntitySet<RoundTemplateWasteType> RoundTemplateWasteTypes
		{
			get
			{
				return this._RoundTemplateWasteTypes;
			}
			set
			{
				this._RoundTemplateWasteTypes.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_RoundTemplateBin", Storage="_RoundTemplateBins", ThisKey="Id", OtherKey="RoundTemplateId")]
		public EntitySet<RoundTemplateBin> RoundTemplateBins
		{
			get
			{
				return this._RoundTemplateBins;
			}
			set
			{
				this._RoundTemplateBins.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_TradeContractItem", Storage="_TradeContractItems", ThisKey="Id", OtherKey="RoundTemplateId")]
		public EntitySet<TradeContractItem> TradeContractItems
		{
			get
			{
				return this._TradeContractItems;
			}
			set
			{
				this._TradeContractItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Rounds, WeighbridgeJobs, RoundPendings and Schedules follow the same pattern, each
		/// matching RoundTemplateId to Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_Round", Storage="_Rounds", ThisKey="Id", OtherKey="RoundTemplateId")]
		public EntitySet<Round> Rounds
		{
			get
			{
				return this._Rounds;
			}
			set
			{
				this._Rounds.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_WeighbridgeJob", Storage="_WeighbridgeJobs", ThisKey="Id", OtherKey="RoundTemplateId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_RoundPending", Storage="_RoundPendings", ThisKey="Id", OtherKey="RoundTemplateId")]
		public EntitySet<RoundPending> RoundPendings
		{
			get
			{
				return this._RoundPendings;
			}
			set
			{
				this._RoundPendings.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_Schedule", Storage="_Schedules", ThisKey="Id", OtherKey="RoundTemplateId")]
		public EntitySet<Schedule> Schedules
		{
			get
			{
				return this._Schedules;
			}
			set
			{
				this._Schedules.Assign(value);
			}
		}
		
		/// <summary>
		/// DriverId is the key on this side. Assigning a Driver rewrites DriverId and moves this
		/// object between the old and new drivers' RoundTemplates collections.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_RoundTemplate", Storage="_Driver", ThisKey="DriverId", OtherKey="Id", IsForeignKey=true)]
		public Driver Driver
		{
			get
			{
				return this._Driver.Entity;
			}
			set
			{
				// Reading Entity can trigger a load of the related row when deferred loading is in
				// effect, so previousValue reflects the stored link as well as any earlier
				// assignment.
				Driver previousValue = this._Driver.Entity;
				// The second condition lets the first assignment run even when the value matches.
				// For example, setting Driver to null on a fresh object still sets the reference
				// to assigned and clears DriverId, and after that DriverId can no longer be set
				// directly.
				if (((previousValue != value) 
							|| (this._Driver.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old side's Remove. If that removal
						// leads back into this setter, it finds no previous value and the guard
						// stops further recursion.
						this._Driver.Entity = null;
						previousValue.RoundTemplates.Remove(this);
					}
					this._Driver.Entity = value;
					if ((value != null))
					{
						// The reference is stored before the Add, so anything the other side does
						// during Add already sees the new link. The key is then copied: a driver
						// with Id 7 leaves DriverId at 7.
						value.RoundTemplates.Add(this);
						this._DriverId = value.Id;
					}
					else
					{
						// Clearing the reference also clears the key, so the foreign-key column is
						// saved as null.
						this._DriverId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Driver");
				}
			}
		}
		
		/// <summary>
		/// The same two-sided update is used here, with RoundTypeId as the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundType_RoundTemplate", Storage="_RoundType", ThisKey="RoundTypeId", OtherKey="Id", IsForeignKey=true)]
		public RoundType RoundType
		{
			get
			{
				return this._RoundType.Entity;
			}
			set
			{
				RoundType previousValue = this._RoundType.Entity;
				if (((previousValue != value) 
							|| (this._RoundType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RoundType.Entity = null;
						previousValue.RoundTemplates.Remove(this);
					}
					this._RoundType.Entity = value;
					if ((value != null))
					{
						value.RoundTemplates.Add(this);
						this._RoundTypeId = value.Id;
					}
					else
					{
						this._RoundTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RoundType");
				}
			}
		}
		
		/// <summary>
		/// The same pattern is used with VehicleId. This setter is also the way to change the
		/// vehicle once the reference is in use.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_RoundTemplate", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
		public Vehicle Vehicle
		{
			get
			{
				return this._Vehicle.Entity;
			}
			set
			{
				Vehicle previousValue = this._Vehicle.Entity;
				if (((previousValue != value) 
							|| (this._Vehicle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Vehicle.Entity = null;
						previousValue.RoundTemplates.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						value.RoundTemplates.Add(this);
						this._VehicleId = value.Id;
					}
					else
					{
						this._VehicleId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Vehicle");
				}
			}
		}
		
		/// <summary>
		/// The same pattern is used with CompanyId as the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_RoundTemplate", Storage="_Company", ThisKey="CompanyId", OtherKey="Id", IsForeignKey=true)]
		public Company Company
		{
			get
			{
				return this._Company.Entity;
			}
			set
			{
				Company previousValue = this._Company.Entity;
				if (((previousValue != value) 
							|| (this._Company.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Company.Entity = null;
						previousValue.RoundTemplates.Remove(this);
					}
					this._Company.Entity = value;
					if ((value != null))
					{
						value.RoundTemplates.Add(this);
						this._CompanyId = value.Id;
					}
					else
					{
						this._CompanyId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Company");
				}
			}
		}
		
		/// <summary>
		/// The key on this side is DefaultLocationId. Assigning a Location with Id 12 sets
		/// DefaultLocationId to 12, and assigning null clears it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_RoundTemplate", Storage="_Location", ThisKey="DefaultLocationId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RoundTemplates.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.RoundTemplates.Add(this);
						this._DefaultLocationId = value.Id;
					}
					else
					{
						this._DefaultLocationId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		/// <summary>
		/// The key on this side is DefaultTipWasteTypeId, so the Product and that id always change
		/// together through this setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_RoundTemplate", Storage="_Product", ThisKey="DefaultTipWasteTypeId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product.Entity = null;
						previousValue.RoundTemplates.Remove(this);
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						value.RoundTemplates.Add(this);
						this._DefaultTipWasteTypeId = value.Id;
					}
					else
					{
						this._DefaultTipWasteTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		/// <summary>
		/// The key on this side is DefaultTipOutletId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RoundTemplate", Storage="_Outlet", ThisKey="DefaultTipOutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Outlet.Entity = null;
						previousValue.RoundTemplates.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.RoundTemplates.Add(this);
						this._DefaultTipOutletId = value.Id;
					}
					else
					{
						this._DefaultTipOutletId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// This is called before a field is written, so a listener sees the old state. Every setter
		/// and collection callback in the class calls it first.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new argument object carrying the property name is created on each call. Association
		/// setters pass the association name, not the name of the id column they also rewrite.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// A changing notification is sent for this object before the child's RoundTemplate
		/// property is pointed at it. Each attach handler below follows this order.
		/// </summary>
		private void attach_RoundTemplateOrders(RoundTemplateOrder entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = this;
		}
		
		/// <summary>
		/// When a child leaves the set, the same notification is sent, and then the child's
		/// RoundTemplate is set to null.
		/// </summary>
		private void detach_RoundTemplateOrders(RoundTemplateOrder entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = null;
		}
		
		private void attach_RoundTemplateWasteTypes(RoundTemplateWasteType entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = this;
		}
		
		private void detach_RoundTemplateWasteTypes(RoundTemplateWasteType entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = null;
		}
		
		private void attach_RoundTemplateBins(RoundTemplateBin entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = this;
		}
		
		private void detach_RoundTemplateBins(RoundTemplateBin entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = null;
		}
		
		private void attach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = this;
		}
		
		private void detach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = null;
		}
		
		/// <summary>
		/// This is the same attach step for rounds added to Rounds.
		/// </summary>
		private void attach_Rounds(Round entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = this;
		}
		
		private void detach_Rounds(Round entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = null;
		}
		
		private void attach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = this;
		}
		
		private void detach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = null;
		}
		
		private void attach_RoundPendings(RoundPending entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = this;
		}
		
		private void detach_RoundPendings(RoundPending entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = null;
		}
		
		/// <summary>
		/// This is the same attach step for schedules added to Schedules.
		/// </summary>
		private void attach_Schedules(Schedule entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = this;
		}
		
		/// <summary>
		/// When a schedule leaves the set, its back-reference is set to null after the changing
		/// notification.
		/// </summary>
		private void detach_Schedules(Schedule entity)
		{
			this.SendPropertyChanging();
			entity.RoundTemplate = null;
		}
	}
}
#pragma warning restore 1591
