/*
 * Maps a row of dbo.SuspensionByDate for LINQ to SQL loading and change tracking. Each row belongs
 * to a Suspension and carries a date, a day of week, a Bins count and a Deleted flag. The
 * Suspension property and the parent's SuspensionByDates collection keep each other in step: the
 * property adds to or removes from the collection, and the collection's callbacks assign the
 * property back.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SuspensionByDate")]
	public partial class SuspensionByDate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A shared args object with an empty name is used for every PropertyChanging raise.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _Bins;
		
		private System.Nullable<int> _SuspensionId;
		
		private EntityRef<Suspension> _Suspension;
		
		private System.Nullable<System.DateTime> _Date;
		
		private bool _Deleted;
		
		private System.Nullable<DayOfWeek> _Day;
		
		public SuspensionByDate()
		{
			this._Suspension = default(EntityRef<Suspension>);
		}
		
		/// <summary>
		/// This is the identity key; the database assigns it, and it is read back after insert.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Bins", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Bins
		{
			get
			{
				return this._Bins;
			}
			set
			{
				if ((this._Bins != value))
				{
					this.SendPropertyChanging();
					this._Bins = value;
					this.SendPropertyChanged("Bins");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SuspensionId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SuspensionId
		{
			get
			{
				return this._SuspensionId;
			}
			set
			{
				if ((this._SuspensionId != value))
				{
					// The setter throws once Suspension has been loaded or assigned, so after that
					// the key changes only through the Suspension property.
					if (this._Suspension.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SuspensionId = value;
					this.SendPropertyChanged("SuspensionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Suspension_SuspensionByDate", Storage="_Suspension", ThisKey="SuspensionId", OtherKey="Id", IsForeignKey=true)]
		public Suspension Suspension
		{
			get
			{
				return this._Suspension.Entity;
			}
			set
			{
				Suspension previousValue = this._Suspension.Entity;
				// The second test makes a first assignment of null count, marking the reference as
				// assigned.
				if (((previousValue != value) 
							|| (this._Suspension.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove so that the parent's detach
						// callback, which assigns null here again, re-enters with null against
						// null and returns at once.
						this._Suspension.Entity = null;
						previousValue.SuspensionByDates.Remove(this);
					}
					// The reference is set before Add so that the parent's attach callback, which
					// assigns this same Suspension back, finds it unchanged and returns without
					// another Add.
					this._Suspension.Entity = value;
					if ((value != null))
					{
						value.SuspensionByDates.Add(this);
						this._SuspensionId = value.Id;
					}
					else
					{
						this._SuspensionId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Suspension");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Date", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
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
		/// This is stored as an Int holding the DayOfWeek number, Sunday 0 through Saturday 6, so
		/// Monday is saved as 1. No UpdateCheck is given, so the column keeps the default, Always;
		/// unlike the other columns, its original value takes part in the update's concurrency
		/// check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Day", DbType="Int")]
		public System.Nullable<DayOfWeek> Day
		{
			get
			{
				return this._Day;
			}
			set
			{
				if ((this._Day != value))
				{
					this.SendPropertyChanging();
					this._Day = value;
					this.SendPropertyChanged("Day");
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
