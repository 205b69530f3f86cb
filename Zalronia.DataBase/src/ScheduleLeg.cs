/*
 * Maps one row of dbo.ScheduleLeg, a leg entry within a schedule with an order, description and
 * notes. It sits in the middle of a chain. Its Schedule link keeps Schedule.ScheduleLegs and
 * ScheduleId in step, its own ScheduleLegBins set points each bin back at this leg through
 * callbacks, and its Leg link sets only the reference and LegId. Keys paired with a reference can
 * only be set directly while that reference is neither loaded nor assigned. Every real change
 * raises PropertyChanging before and PropertyChanged after the write.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ScheduleLeg")]
	public partial class ScheduleLeg : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _LegId;
		
		private System.Nullable<int> _ScheduleId;
		
		private EntityRef<Schedule> _Schedule;
		
		/// <summary>
		/// Bins whose ScheduleLegId points at this leg. Adding or removing runs
		/// attach_ScheduleLegBins or detach_ScheduleLegBins.
		/// </summary>
		private EntitySet<ScheduleLegBin> _ScheduleLegBins;
		
		private System.Nullable<int> _Order;
		
		private string _LegDescription;
		
		private string _Notes;
		
		private EntityRef<Leg> _Leg;
		
		public ScheduleLeg()
		{
			this._Schedule = default(EntityRef<Schedule>);
			// The callbacks must be wired at construction so that membership changes reach each
			// bin's ScheduleLeg.
			this._ScheduleLegBins = new EntitySet<ScheduleLegBin>(new Action<ScheduleLegBin>(this.attach_ScheduleLegBins), new Action<ScheduleLegBin>(this.detach_ScheduleLegBins));
			this._Leg = default(EntityRef<Leg>);
		}
		
		/// <summary>
		/// This value is 0 until the database assigns it on insert, so a bin attached before then
		/// copies 0 into its ScheduleLegId.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LegId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LegId
		{
			get
			{
				return this._LegId;
			}
			set
			{
				if ((this._LegId != value))
				{
					// Once Leg has been loaded or assigned, the key must change through Leg
					// instead.
					if (this._Leg.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LegId = value;
					this.SendPropertyChanged("LegId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ScheduleId
		{
			get
			{
				return this._ScheduleId;
			}
			set
			{
				if ((this._ScheduleId != value))
				{
					// Once Schedule has been loaded or assigned, the key must change through
					// Schedule instead.
					if (this._Schedule.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ScheduleId = value;
					this.SendPropertyChanged("ScheduleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Schedule_ScheduleLeg", Storage="_Schedule", ThisKey="ScheduleId", OtherKey="Id", IsForeignKey=true)]
		public Schedule Schedule
		{
			get
			{
				return this._Schedule.Entity;
			}
			set
			{
				Schedule previousValue = this._Schedule.Entity;
				// The first assignment always passes, even of null, so that it marks the ref as
				// assigned.
				if (((previousValue != value) 
							|| (this._Schedule.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so Schedule.detach_ScheduleLegs
						// setting Schedule to null re-enters here, finds nothing to change and
						// returns.
						this._Schedule.Entity = null;
						previousValue.ScheduleLegs.Remove(this);
					}
					this._Schedule.Entity = value;
					if ((value != null))
					{
						// The reference is set before Add, so Schedule.attach_ScheduleLegs
						// assigning the same schedule is a no-op. ScheduleId then takes the
						// schedule's Id.
						value.ScheduleLegs.Add(this);
						this._ScheduleId = value.Id;
					}
					else
					{
						this._ScheduleId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Schedule");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ScheduleLeg_ScheduleLegBin", Storage="_ScheduleLegBins", ThisKey="Id", OtherKey="ScheduleLegId")]
		public EntitySet<ScheduleLegBin> ScheduleLegBins
		{
			get
			{
				return this._ScheduleLegBins;
			}
			set
			{
				// Assign replaces the contents, running detach_ScheduleLegBins for each bin
				// removed and attach_ScheduleLegBins for each bin added.
				this._ScheduleLegBins.Assign(value);
			}
		}
		
		/// <summary>
		/// A nullable column. Nothing in this class fills it or checks it against other legs of the
		/// same schedule.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Order", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Order
		{
			get
			{
				return this._Order;
			}
			set
			{
				if ((this._Order != value))
				{
					this.SendPropertyChanging();
					this._Order = value;
					this.SendPropertyChanged("Order");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LegDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LegDescription
		{
			get
			{
				return this._LegDescription;
			}
			set
			{
				if ((this._LegDescription != value))
				{
					this.SendPropertyChanging();
					this._LegDescription = value;
					this.SendPropertyChanged("LegDescription");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Notes
		{
			get
			{
				return this._Notes;
			}
			set
			{
				if ((this._Notes != value))
				{
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Leg_ScheduleLeg", Storage="_Leg", ThisKey="LegId", OtherKey="Id", IsForeignKey=true)]
		public Leg Leg
		{
			get
			{
				return this._Leg.Entity;
			}
			set
			{
				Leg previousValue = this._Leg.Entity;
				// Same entry condition as Schedule, but this side keeps no collection on Leg, so
				// only the reference and LegId change.
				if (((previousValue != value) 
							|| (this._Leg.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Leg.Entity = null;
					}
					this._Leg.Entity = value;
					if ((value != null))
					{
						this._LegId = value.Id;
					}
					else
					{
						// Setting Leg to null clears LegId, so the row is saved with no leg.
						this._LegId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Leg");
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
		
		/// <summary>
		/// Signals a change on this leg and then sets the bin's ScheduleLeg. That setter copies
		/// this Id into the bin's ScheduleLegId.
		/// </summary>
		private void attach_ScheduleLegBins(ScheduleLegBin entity)
		{
			this.SendPropertyChanging();
			entity.ScheduleLeg = this;
		}
		
		/// <summary>
		/// Clearing the bin's ScheduleLeg sets its non-nullable ScheduleLegId to 0, not null.
		/// </summary>
		private void detach_ScheduleLegBins(ScheduleLegBin entity)
		{
			this.SendPropertyChanging();
			entity.ScheduleLeg = null;
		}
	}
}
