/*
 * Maps one row of the dbo.Schedule table for LINQ to SQL and keeps the objects around it in step
 * in memory. Each column property raises PropertyChanging before a real change and PropertyChanged
 * after it, which is how a tracking DataContext notices edits. Parent links (Driver, Vehicle,
 * RoundTemplate, TradeContractItem) pair a nullable key column with an EntityRef. Setting the
 * reference rewrites the key, and once a reference is loaded or assigned the raw key can no longer
 * be set. Child collections are EntitySets whose attach and detach callbacks point each child's
 * Schedule at this row or clear it. GetDriverId and GetVehicleId fall back to the round template's
 * values.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Schedule")]
	public partial class Schedule : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every instance and every property, because the changing event here never names
		/// the property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _DriverId;
		
		/// <summary>
		/// Holds the loaded or assigned Driver. HasLoadedOrAssignedValue on this field decides
		/// whether DriverId may still be set directly.
		/// </summary>
		private EntityRef<Driver> _Driver;
		
		private System.Nullable<int> _VehicleId;
		
		private EntityRef<Vehicle> _Vehicle;
		
		private System.Nullable<int> _RoundTemplateId;
		
		private EntityRef<RoundTemplate> _RoundTemplate;
		
		private string _Name;
		
		private System.Nullable<int> _TradeContractItemId;
		
		/// <summary>
		/// Children whose ScheduleId points at this row. Adding or removing through the set runs
		/// attach_Rounds or detach_Rounds.
		/// </summary>
		private EntitySet<Round> _Rounds;
		
		private EntitySet<ScheduleDay> _ScheduleDays;
		
		private EntitySet<ScheduleLeg> _ScheduleLegs;
		
		private EntitySet<ScheduleWeek> _ScheduleWeeks;
		
		/// <summary>
		/// A plain column with no EntityRef paired to it, so nothing here keeps it in step with the
		/// ScheduleBinTypeWasteTypes set, which links through the child's ScheduleId instead.
		/// </summary>
		private System.Nullable<int> _ScheduleBinTypeWasteTypeId;
		
		private EntitySet<ScheduleBinTypeWasteType> _ScheduleBinTypeWasteTypes;
		
		private EntityRef<TradeContractItem> _TradeContractItem;
		
		/// <summary>
		/// The EntitySets must be built with their callbacks so that membership changes rewrite
		/// each child's Schedule. The default EntityRefs start with nothing loaded or assigned.
		/// </summary>
		public Schedule()
		{
			this._Driver = default(EntityRef<Driver>);
			this._Vehicle = default(EntityRef<Vehicle>);
			this._RoundTemplate = default(EntityRef<RoundTemplate>);
			this._Rounds = new EntitySet<Round>(new Action<Round>(this.attach_Rounds), new Action<Round>(this.detach_Rounds));
			this._ScheduleDays = new EntitySet<ScheduleDay>(new Action<ScheduleDay>(this.attach_ScheduleDays), new Action<ScheduleDay>(this.detach_ScheduleDays));
			this._ScheduleBinTypeWasteTypes = new EntitySet<ScheduleBinTypeWasteType>(new Action<ScheduleBinTypeWasteType>(this.attach_ScheduleBinTypeWasteTypes), new Action<ScheduleBinTypeWasteType>(this.detach_ScheduleBinTypeWasteTypes));
			this._ScheduleLegs = new EntitySet<ScheduleLeg>(new Action<ScheduleLeg>(this.attach_ScheduleLegs), new Action<ScheduleLeg>(this.detach_ScheduleLegs));
			this._ScheduleWeeks = new EntitySet<ScheduleWeek>(new Action<ScheduleWeek>(this.attach_ScheduleWeeks), new Action<ScheduleWeek>(this.detach_ScheduleWeeks));
			this._TradeContractItem = default(EntityRef<TradeContractItem>);
		}
		
		/// <summary>
		/// The database assigns the identity value, and AutoSync.OnInsert copies it back after
		/// insert. Until then it is 0, so a child that copies Id before insert copies 0 at that
		/// moment. UpdateCheck.Never keeps the column out of concurrency checks.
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
				// Assigning the current value raises no events, so the change tracker records no
				// edit.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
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
					// Once Driver has been loaded or assigned, the key may only change through the
					// Driver property. Setting DriverId from 3 to 5 then throws instead of leaving
					// Driver pointing at driver 3.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTemplateId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundTemplateId
		{
			get
			{
				return this._RoundTemplateId;
			}
			set
			{
				if ((this._RoundTemplateId != value))
				{
					if (this._RoundTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RoundTemplateId = value;
					this.SendPropertyChanged("RoundTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_Schedule", Storage="_Driver", ThisKey="DriverId", OtherKey="Id", IsForeignKey=true)]
		public Driver Driver
		{
			get
			{
				return this._Driver.Entity;
			}
			set
			{
				Driver previousValue = this._Driver.Entity;
				// The second condition lets the first assignment go through even when it equals
				// the current entity, including null, so the ref becomes marked as assigned and
				// the key is rewritten.
				if (((previousValue != value) 
							|| (this._Driver.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old driver's collection is changed,
						// so a re-entrant call to this setter during Remove finds nothing left to
						// detach.
						this._Driver.Entity = null;
						previousValue.Schedules.Remove(this);
					}
					this._Driver.Entity = value;
					if ((value != null))
					{
						// The schedule is added to the new driver's collection, and then the key
						// is copied from it. For example, a driver with Id 12 makes DriverId 12,
						// and a driver not yet inserted gives 0.
						value.Schedules.Add(this);
						this._DriverId = value.Id;
					}
					else
					{
						// Setting Driver to null also clears the key column, so the row is saved
						// with no driver.
						this._DriverId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Driver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_Schedule", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
		public Vehicle Vehicle
		{
			get
			{
				return this._Vehicle.Entity;
			}
			set
			{
				// Follows the same steps as Driver: detach from the old vehicle's Schedules,
				// attach to the new one, then copy or clear VehicleId.
				Vehicle previousValue = this._Vehicle.Entity;
				if (((previousValue != value) 
							|| (this._Vehicle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Vehicle.Entity = null;
						previousValue.Schedules.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						value.Schedules.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_Schedule", Storage="_RoundTemplate", ThisKey="RoundTemplateId", OtherKey="Id", IsForeignKey=true)]
		public RoundTemplate RoundTemplate
		{
			get
			{
				return this._RoundTemplate.Entity;
			}
			set
			{
				// Follows the same steps as Driver, keeping RoundTemplate.Schedules and
				// RoundTemplateId in step with the reference.
				RoundTemplate previousValue = this._RoundTemplate.Entity;
				if (((previousValue != value) 
							|| (this._RoundTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RoundTemplate.Entity = null;
						previousValue.Schedules.Remove(this);
					}
					this._RoundTemplate.Entity = value;
					if ((value != null))
					{
						value.Schedules.Add(this);
						this._RoundTemplateId = value.Id;
					}
					else
					{
						this._RoundTemplateId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("RoundTemplate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				// For strings, != compares the text, so assigning an equal but separate string
				// raises no events.
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeContractItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TradeContractItemId
		{
			get
			{
				return this._TradeContractItemId;
			}
			set
			{
				if ((this._TradeContractItemId != value))
				{
					// This throws in the same way as DriverId once TradeContractItem has been
					// loaded or assigned.
					if (this._TradeContractItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TradeContractItemId = value;
					this.SendPropertyChanged("TradeContractItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Schedule_Round", Storage="_Rounds", ThisKey="Id", OtherKey="ScheduleId")]
		public EntitySet<Round> Rounds
		{
			get
			{
				return this._Rounds;
			}
			set
			{
				// Assign replaces the set's contents with the items of value, and each item added
				// or removed goes through the matching attach or detach callback.
				this._Rounds.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Schedule_ScheduleDay", Storage="_ScheduleDays", ThisKey="Id", OtherKey="ScheduleId")]
		public EntitySet<ScheduleDay> ScheduleDays
		{
			get
			{
				return this._ScheduleDays;
			}
			set
			{
				this._ScheduleDays.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Schedule_ScheduleLeg", Storage="_ScheduleLegs", ThisKey="Id", OtherKey="ScheduleId")]
		public EntitySet<ScheduleLeg> ScheduleLegs
		{
			get
			{
				return this._ScheduleLegs;
			}
			set
			{
				this._ScheduleLegs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Schedule_ScheduleWeek", Storage="_ScheduleWeeks", ThisKey="Id", OtherKey="ScheduleId")]
		public EntitySet<ScheduleWeek> ScheduleWeeks
		{
			get
			{
				return this._ScheduleWeeks;
			}
			set
			{
				this._ScheduleWeeks.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleBinTypeWasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ScheduleBinTypeWasteTypeId
		{
			get
			{
				return this._ScheduleBinTypeWasteTypeId;
			}
			set
			{
				// No reference guard applies here, so this key can always be set directly.
				if ((this._ScheduleBinTypeWasteTypeId != value))
				{
					this.SendPropertyChanging();
					this._ScheduleBinTypeWasteTypeId = value;
					this.SendPropertyChanged("ScheduleBinTypeWasteTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Schedule_ScheduleBinTypeWasteType", Storage="_ScheduleBinTypeWasteTypes", ThisKey="Id", OtherKey="ScheduleId")]
		public EntitySet<ScheduleBinTypeWasteType> ScheduleBinTypeWasteTypes
		{
			get
			{
				return this._ScheduleBinTypeWasteTypes;
			}
			set
			{
				this._ScheduleBinTypeWasteTypes.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_Schedule", Storage="_TradeContractItem", ThisKey="TradeContractItemId", OtherKey="Id", IsForeignKey=true)]
		public TradeContractItem TradeContractItem
		{
			get
			{
				return this._TradeContractItem.Entity;
			}
			set
			{
				// Unlike Driver, this setter updates only the reference and TradeContractItemId.
				// No collection on TradeContractItem is touched.
				TradeContractItem previousValue = this._TradeContractItem.Entity;
				if (((previousValue != value) 
							|| (this._TradeContractItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TradeContractItem.Entity = null;
					}
					this._TradeContractItem.Entity = value;
					if ((value != null))
					{
						this._TradeContractItemId = value.Id;
					}
					else
					{
						this._TradeContractItemId = default(Nullable<int>);
					}
					this.SendPropertyChanged("TradeContractItem");
				}
			}
		}
		
		/// <summary>
		/// The driver of the rounds made from this schedule: its own, else its round template's.
		/// </summary>
		public System.Nullable<int> GetDriverId()
		{
			// The schedule's own value wins even when the template has one. For example, DriverId
			// 3 with a template driver 7 gives 3, while a null DriverId gives 7. With no template,
			// or a template with a null DriverId, the result is null. Reading RoundTemplate may
			// load it through the EntityRef.
			return this.DriverId ?? (this.RoundTemplate != null ? this.RoundTemplate.DriverId : null);
		}
		
		/// <summary>
		/// The vehicle of the rounds made from this schedule: its own, else its round template's.
		/// </summary>
		public System.Nullable<int> GetVehicleId()
		{
			// This resolves the vehicle the same way. A null VehicleId with a template VehicleId
			// of 4 gives 4.
			return this.VehicleId ?? (this.RoundTemplate != null ? this.RoundTemplate.VehicleId : null);
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before any field is written, so a tracking context can record the original values
		/// first. With no subscriber, nothing happens.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, this one names the property, so a new args object is built
		/// for each call.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by _Rounds when a Round is added. It signals a change on this schedule first and
		/// then points the Round's Schedule at this row.
		/// </summary>
		private void attach_Rounds(Round entity)
		{
			this.SendPropertyChanging();
			entity.Schedule = this;
		}
		
		/// <summary>
		/// Called by _Rounds when a Round is removed, and it clears the Round's Schedule link.
		/// </summary>
		private void detach_Rounds(Round entity)
		{
			this.SendPropertyChanging();
			entity.Schedule = null;
		}
		
		private void attach_ScheduleBinTypeWasteTypes(ScheduleBinTypeWasteType entity)
		{
			// Signals the change and then sets the child's back reference. The child's Schedule
			// setter then copies this row's Id into its ScheduleId.
			this.SendPropertyChanging();
			entity.Schedule = this;
		}
		
		private void detach_ScheduleBinTypeWasteTypes(ScheduleBinTypeWasteType entity)
		{
			// Clearing the child's Schedule also clears its ScheduleId, through that setter's null
			// branch.
			this.SendPropertyChanging();
			entity.Schedule = null;
		}
		
		private void attach_ScheduleDays(ScheduleDay entity)
		{
			// Points the added ScheduleDay at this schedule. That setter finds the reference
			// already equal and assigned if it is the one that added the day.
			this.SendPropertyChanging();
			entity.Schedule = this;
		}
		
		private void detach_ScheduleDays(ScheduleDay entity)
		{
			// Clears the removed ScheduleDay's Schedule and, with it, its ScheduleId.
			this.SendPropertyChanging();
			entity.Schedule = null;
		}
		
		private void attach_ScheduleLegs(ScheduleLeg entity)
		{
			// Points the added ScheduleLeg at this schedule, and that setter copies this Id into
			// the leg's ScheduleId.
			this.SendPropertyChanging();
			entity.Schedule = this;
		}
		
		private void detach_ScheduleLegs(ScheduleLeg entity)
		{
			// Clears the removed ScheduleLeg's link and key.
			this.SendPropertyChanging();
			entity.Schedule = null;
		}
		
		private void attach_ScheduleWeeks(ScheduleWeek entity)
		{
			// Points the added ScheduleWeek at this schedule.
			this.SendPropertyChanging();
			entity.Schedule = this;
		}
		
		private void detach_ScheduleWeeks(ScheduleWeek entity)
		{
			// Clears the removed ScheduleWeek's link to this schedule.
			this.SendPropertyChanging();
			entity.Schedule = null;
		}
	}
}
