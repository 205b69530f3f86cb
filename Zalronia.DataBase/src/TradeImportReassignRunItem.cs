/*
 * Maps a row of dbo.TradeImportReassignRunItem. It holds ScheduleIdBefore, ScheduleIdAfter, BinId
 * and ScheduleLegBinId as plain nullable ids, plus creation, modification and Deleted stamps. Its
 * only association is TradeImportReassignRun, the owning run. That reference's setter moves the
 * item between runs' item sets and keeps TradeImportReassignRunId in step, and a direct write of
 * that id is refused once the reference is loaded or assigned. Setters skip equal values and
 * otherwise bracket the write with PropertyChanging and PropertyChanged.
 */
#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TradeImportReassignRunItem")]
	public class TradeImportReassignRunItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// Foreign key to the owning run's Id; null leaves the item without a run.
		/// </summary>
		private System.Nullable<long> _TradeImportReassignRunId;
		
		/// <summary>
		/// This id and the three after it are stored as plain values; this class links none of them
		/// to another entity.
		/// </summary>
		private System.Nullable<long> _ScheduleLegBinId;
		
		private System.Nullable<long> _BinId;
		
		private System.Nullable<long> _ScheduleIdBefore;
		
		private System.Nullable<long> _ScheduleIdAfter;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private EntityRef<TradeImportReassignRun> _TradeImportReassignRun;
		
		public TradeImportReassignRunItem()
		{
			// Starting unassigned lets the first TradeImportReassignRun assignment run its body
			// even when the value is null.
			this._TradeImportReassignRun = default(EntityRef<TradeImportReassignRun>);
		}

		[Column(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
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
		
		[Column(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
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
		
		[Column(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[Column(Storage="_TradeImportReassignRunId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
    	public System.Nullable<long> TradeImportReassignRunId
		{
			get
			{
				return this._TradeImportReassignRunId;
			}
			set
			{
				if ((this._TradeImportReassignRunId != value))
				{
					// Once the run reference is loaded or assigned, the id only changes through
					// TradeImportReassignRun: with the id at 40 and the run loaded, setting 40 is
					// a no-op but 41 throws.
					if (this._TradeImportReassignRun.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TradeImportReassignRunId = value;
					this.SendPropertyChanged("TradeImportReassignRunId");
				}
			}
		}
		
		[Column(Storage="_ScheduleLegBinId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
    	public System.Nullable<long> ScheduleLegBinId
		{
			get
			{
				return this._ScheduleLegBinId;
			}
			set
			{
				if ((this._ScheduleLegBinId != value))
				{
					this.SendPropertyChanging();
					this._ScheduleLegBinId = value;
					this.SendPropertyChanged("ScheduleLegBinId");
				}
			}
		}
		
		[Column(Storage="_BinId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
    	public System.Nullable<long> BinId
		{
			get
			{
				return this._BinId;
			}
			set
			{
				if ((this._BinId != value))
				{
					this.SendPropertyChanging();
					this._BinId = value;
					this.SendPropertyChanged("BinId");
				}
			}
		}
		
		[Column(Storage="_ScheduleIdBefore", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
    	public System.Nullable<long> ScheduleIdBefore
		{
			get
			{
				return this._ScheduleIdBefore;
			}
			set
			{
				if ((this._ScheduleIdBefore != value))
				{
					this.SendPropertyChanging();
					this._ScheduleIdBefore = value;
					this.SendPropertyChanged("ScheduleIdBefore");
				}
			}
		}
		
		[Column(Storage="_ScheduleIdAfter", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
    	public System.Nullable<long> ScheduleIdAfter
		{
			get
			{
				return this._ScheduleIdAfter;
			}
			set
			{
				if ((this._ScheduleIdAfter != value))
				{
					this.SendPropertyChanging();
					this._ScheduleIdAfter = value;
					this.SendPropertyChanged("ScheduleIdAfter");
				}
			}
		}
		
		[Column(Storage="_LastModified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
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
		
		[Column(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[Column(Storage="_Deleted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeImportReassignRun_TradeImportReassignRunItem", Storage="_TradeImportReassignRun", ThisKey="TradeImportReassignRunId", OtherKey="Id", IsForeignKey=true)]
		public TradeImportReassignRun TradeImportReassignRun
		{
			get
			{
				return this._TradeImportReassignRun.Entity;
			}
			set
			{
				TradeImportReassignRun previousValue = this._TradeImportReassignRun.Entity;
				// The run's attach and detach callbacks call back into this setter. When the
				// reference already matches the incoming value, or both are null on an assigned
				// reference, the body is skipped, so that round trip stops here.
				if (((previousValue != value) 
							|| (this._TradeImportReassignRun.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing the reference before Remove means the old run's detach
						// callback, which sets this property to null, finds null on both sides and
						// does nothing.
						this._TradeImportReassignRun.Entity = null;
						previousValue.TradeImportReassignRunItems.Remove(this);
					}
					this._TradeImportReassignRun.Entity = value;
					if ((value != null))
					{
						// The reference already points at the new run, so the attach callback
						// fired by this Add sets the same run and returns at once. The id then
						// follows: a run with Id 9 gives TradeImportReassignRunId 9.
						value.TradeImportReassignRunItems.Add(this);
						this._TradeImportReassignRunId = value.Id;
					}
					else
					{
						// Without a run, the foreign key is stored as null.
						this._TradeImportReassignRunId = default(Nullable<long>);
					}
					this.SendPropertyChanged("TradeImportReassignRun");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		

		/// <summary>
		/// A single shared args object with an empty name is sent before each write, so listeners
		/// cannot tell which property is about to change.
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
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
