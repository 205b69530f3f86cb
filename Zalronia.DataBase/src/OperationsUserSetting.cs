/*
 * Maps a row of dbo.OperationsUserSetting for LINQ to SQL, holding only an identity key and an
 * optional link to a VehicleSchedule. VehicleScheduleId and the VehicleSchedule reference describe
 * the same link. The reference setter updates the key and the schedule's OperationsUserSettings
 * collection together, and the key setter refuses to run once the reference is loaded or assigned.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.OperationsUserSetting")]
	public partial class OperationsUserSetting : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Nullable BigInt, so a setting may belong to no schedule; null is the detached state.
		/// </summary>
		private System.Nullable<long> _VehicleScheduleId;
		
		private EntityRef<VehicleSchedule> _VehicleSchedule;
		
		public OperationsUserSetting()
		{
			this._VehicleSchedule = default(EntityRef<VehicleSchedule>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleScheduleId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> VehicleScheduleId
		{
			get
			{
				return this._VehicleScheduleId;
			}
			set
			{
				if ((this._VehicleScheduleId != value))
				{
					// Throws rather than let the key disagree with a loaded or assigned schedule;
					// assign VehicleSchedule in that case.
					if (this._VehicleSchedule.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleScheduleId = value;
					this.SendPropertyChanged("VehicleScheduleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleSchedule_OperationsUserSetting", Storage="_VehicleSchedule", ThisKey="VehicleScheduleId", OtherKey="Id", IsForeignKey=true)]
		public VehicleSchedule VehicleSchedule
		{
			get
			{
				return this._VehicleSchedule.Entity;
			}
			set
			{
				VehicleSchedule previousValue = this._VehicleSchedule.Entity;
				// Passes when the entity differs or the reference has never been loaded or
				// assigned, so a first assignment of null still marks it assigned.
				if (((previousValue != value) 
							|| (this._VehicleSchedule.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._VehicleSchedule.Entity = null;
						previousValue.OperationsUserSettings.Remove(this);
					}
					this._VehicleSchedule.Entity = value;
					if ((value != null))
					{
						value.OperationsUserSettings.Add(this);
						// Set on the field directly so the throwing key setter is bypassed; the
						// schedule's Id is copied as it is at this moment.
						this._VehicleScheduleId = value.Id;
					}
					else
					{
						// Unlike a NOT NULL key, detaching here stores null.
						this._VehicleScheduleId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("VehicleSchedule");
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
