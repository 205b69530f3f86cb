/*
 * Maps a row of dbo.RoundLeg for LINQ to SQL, linking a required Round, an optional Leg and a set
 * of Collection rows. Column setters skip equal values, raise PropertyChanging, write, then raise
 * PropertyChanged with the name. Each foreign key, RoundId and LegId, is paired with a reference,
 * and once that reference is loaded or assigned the key changes only through it. The Collections
 * set calls back into this class on add and remove so that each child's RoundLeg points here.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RoundLeg")]
	public partial class RoundLeg : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Because one shared instance with an empty name is used, PropertyChanging tells listeners
		/// that this row is changing, not which column.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private int _RoundId;
		
		private EntityRef<Round> _Round;
		
		private string _LegDescription;
		
		private System.Nullable<int> _LegId;
		
		private string _Notes;
		
		private System.Nullable<int> _Order;
		
		private EntitySet<Collection> _Collections;
		
		private EntityRef<Leg> _Leg;
		
		public RoundLeg()
		{
			this._Round = default(EntityRef<Round>);
			// The two callbacks run whenever a Collection enters or leaves the set, keeping each
			// child's RoundLeg in step with membership.
			this._Collections = new EntitySet<Collection>(new Action<Collection>(this.attach_Collections), new Action<Collection>(this.detach_Collections));
			this._Leg = default(EntityRef<Leg>);
		}
		
		/// <summary>
		/// Assigned by the database on insert and copied back, so it reads 0 until the row is
		/// submitted.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int RoundId
		{
			get
			{
				return this._RoundId;
			}
			set
			{
				if ((this._RoundId != value))
				{
					// Blocks direct key edits once Round is loaded or assigned; change the
					// relationship through Round instead.
					if (this._Round.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RoundId = value;
					this.SendPropertyChanged("RoundId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Round_RoundLeg", Storage="_Round", ThisKey="RoundId", OtherKey="Id", IsForeignKey=true)]
		public Round Round
		{
			get
			{
				return this._Round.Entity;
			}
			set
			{
				// This setter compares only the current object and updates only this side: it
				// never adds to or removes from any collection on Round.
				if ((this._Round.Entity != value))
				{
					this.SendPropertyChanging();
					this._Round.Entity = value;
					if ((value != null))
					{
						this._RoundId = value.Id;
					}
					else
					{
						// RoundId is a non-nullable int, so detaching from a Round sets it to 0
						// rather than null.
						this._RoundId = default(int);
					}
					this.SendPropertyChanged("Round");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundLeg_Collection", Storage="_Collections", ThisKey="Id", OtherKey="RoundLegId")]
		public EntitySet<Collection> Collections
		{
			get
			{
				return this._Collections;
			}
			set
			{
				// Assign fills the existing set instead of storing the passed instance, so the
				// callbacks wired in the constructor stay in place.
				this._Collections.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Leg_RoundLeg", Storage="_Leg", ThisKey="LegId", OtherKey="Id", IsForeignKey=true)]
		public Leg Leg
		{
			get
			{
				return this._Leg.Entity;
			}
			set
			{
				Leg previousValue = this._Leg.Entity;
				// The second test lets a first assignment run even when it equals the current
				// value, such as null on a fresh row, which then leaves LegId null.
				if (((previousValue != value) 
							|| (this._Leg.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Only the reference is cleared; no list on the old Leg is touched here.
						this._Leg.Entity = null;
					}
					this._Leg.Entity = value;
					if ((value != null))
					{
						this._LegId = value.Id;
					}
					else
					{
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
		
		private void attach_Collections(Collection entity)
		{
			// Raises PropertyChanging on this leg because its set changed, then points the child
			// back here through the child's RoundLeg property.
			this.SendPropertyChanging();
			entity.RoundLeg = this;
		}
		
		private void detach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			// Clearing the child's RoundLeg on removal stops it from still referring to this leg.
			entity.RoundLeg = null;
		}
	}
}
