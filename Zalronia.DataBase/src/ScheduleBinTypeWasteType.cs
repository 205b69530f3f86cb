/*
 * Maps one row of dbo.ScheduleBinTypeWasteType, which pairs a schedule with a bin type id and a
 * waste type id. Only the schedule link is an association: setting Schedule moves this row between
 * schedules' ScheduleBinTypeWasteTypes sets and rewrites ScheduleId. BinTypeId and WasteTypeId are
 * plain nullable integers with no reference checks. Every real change raises PropertyChanging
 * before and PropertyChanged after the write.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ScheduleBinTypeWasteType")]
	public partial class ScheduleBinTypeWasteType : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _ScheduleId;
		
		/// <summary>
		/// While this holds a loaded or assigned schedule, ScheduleId cannot be set directly.
		/// </summary>
		private EntityRef<Schedule> _Schedule;
		
		private System.Nullable<int> _BinTypeId;
		
		private System.Nullable<int> _WasteTypeId;
		
		public ScheduleBinTypeWasteType()
		{
			this._Schedule = default(EntityRef<Schedule>);
		}
		
		/// <summary>
		/// Generated by the database on insert and copied back afterwards. It stays 0 until then.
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
					// Schedule. Otherwise the key and the reference could name different
					// schedules.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Schedule_ScheduleBinTypeWasteType", Storage="_Schedule", ThisKey="ScheduleId", OtherKey="Id", IsForeignKey=true)]
		public Schedule Schedule
		{
			get
			{
				return this._Schedule.Entity;
			}
			set
			{
				Schedule previousValue = this._Schedule.Entity;
				// The second condition makes the first assignment of null mark the reference as
				// assigned and clear the key.
				if (((previousValue != value) 
							|| (this._Schedule.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove. Remove runs
						// Schedule.detach_ScheduleBinTypeWasteTypes, which sets Schedule to null
						// again, and that nested call then sees null equal to null on an assigned
						// ref and returns.
						this._Schedule.Entity = null;
						previousValue.ScheduleBinTypeWasteTypes.Remove(this);
					}
					this._Schedule.Entity = value;
					if ((value != null))
					{
						// The reference is already set when Add runs
						// Schedule.attach_ScheduleBinTypeWasteTypes. Its call back into this
						// setter therefore sees the same value and does nothing.
						value.ScheduleBinTypeWasteTypes.Add(this);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BinTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BinTypeId
		{
			get
			{
				return this._BinTypeId;
			}
			set
			{
				// No reference guards this column, so any value, including null, is written
				// whenever it differs.
				if ((this._BinTypeId != value))
				{
					this.SendPropertyChanging();
					this._BinTypeId = value;
					this.SendPropertyChanged("BinTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteTypeId
		{
			get
			{
				return this._WasteTypeId;
			}
			set
			{
				if ((this._WasteTypeId != value))
				{
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			// Raised before each write, with a shared unnamed args object, so a tracking context
			// can record the original values.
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
