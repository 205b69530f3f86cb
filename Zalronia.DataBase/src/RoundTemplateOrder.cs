/*
 * Maps one row of dbo.RoundTemplateOrder for LINQ to SQL, carrying nullable Day, Week and Order
 * numbers and two optional foreign keys, one to a RoundTemplate and one to a ScheduleLegBin. Both
 * RoundTemplate and ScheduleLegBin expose a RoundTemplateOrders list. Each association setter
 * moves this row between those lists and copies the target's Id into the matching key. Key setters
 * throw once their reference is loaded or assigned, so from then on changes go through the
 * reference. Every setter skips notifications when the value is unchanged.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RoundTemplateOrder")]
	public partial class RoundTemplateOrder : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _RoundTemplateId;
		
		private EntityRef<RoundTemplate> _RoundTemplate;
		
		private System.Nullable<int> _Day;
		
		private System.Nullable<int> _Order;
		
		private System.Nullable<int> _ScheduleLegBinId;
		
		private System.Nullable<int> _Week;
		
		private EntityRef<ScheduleLegBin> _ScheduleLegBin;
		
		public RoundTemplateOrder()
		{
			// Both references start empty and unloaded, so either key can be set directly until
			// its reference is loaded or assigned.
			this._RoundTemplate = default(EntityRef<RoundTemplate>);
			this._ScheduleLegBin = default(EntityRef<ScheduleLegBin>);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_RoundTemplateOrder", Storage="_RoundTemplate", ThisKey="RoundTemplateId", OtherKey="Id", IsForeignKey=true)]
		public RoundTemplate RoundTemplate
		{
			get
			{
				return this._RoundTemplate.Entity;
			}
			set
			{
				RoundTemplate previousValue = this._RoundTemplate.Entity;
				// Runs on a real change or on the first assignment to an unloaded reference, even
				// of null.
				if (((previousValue != value) 
							|| (this._RoundTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing the reference before Remove means a callback that sets this
						// property back to null meets the guard above and stops.
						this._RoundTemplate.Entity = null;
						previousValue.RoundTemplateOrders.Remove(this);
					}
					this._RoundTemplate.Entity = value;
					if ((value != null))
					{
						value.RoundTemplateOrders.Add(this);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Day", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Day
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
		
		/// <summary>
		/// Order is an ordinary nullable int column; this class applies and checks no ordering with
		/// it.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleLegBinId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ScheduleLegBinId
		{
			get
			{
				return this._ScheduleLegBinId;
			}
			set
			{
				if ((this._ScheduleLegBinId != value))
				{
					// Like RoundTemplateId, this key cannot be written directly once the
					// ScheduleLegBin reference holds a loaded or assigned value.
					if (this._ScheduleLegBin.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ScheduleLegBinId = value;
					this.SendPropertyChanged("ScheduleLegBinId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Week", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Week
		{
			get
			{
				return this._Week;
			}
			set
			{
				if ((this._Week != value))
				{
					this.SendPropertyChanging();
					this._Week = value;
					this.SendPropertyChanged("Week");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ScheduleLegBin_RoundTemplateOrder", Storage="_ScheduleLegBin", ThisKey="ScheduleLegBinId", OtherKey="Id", IsForeignKey=true)]
		public ScheduleLegBin ScheduleLegBin
		{
			get
			{
				return this._ScheduleLegBin.Entity;
			}
			set
			{
				ScheduleLegBin previousValue = this._ScheduleLegBin.Entity;
				// Same guard as the RoundTemplate setter: assigning the same bin again to an
				// already loaded reference does nothing and raises no events.
				if (((previousValue != value) 
							|| (this._ScheduleLegBin.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ScheduleLegBin.Entity = null;
						// The row leaves the old bin's RoundTemplateOrders list and, below, joins
						// the new one's; its place in the RoundTemplate's list is not affected.
						previousValue.RoundTemplateOrders.Remove(this);
					}
					this._ScheduleLegBin.Entity = value;
					if ((value != null))
					{
						value.RoundTemplateOrders.Add(this);
						// Example: moving from a bin with Id 3 to one with Id 8 changes
						// ScheduleLegBinId from 3 to 8, while RoundTemplateId keeps its value.
						this._ScheduleLegBinId = value.Id;
					}
					else
					{
						this._ScheduleLegBinId = default(Nullable<int>);
					}
					this.SendPropertyChanged("ScheduleLegBin");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before every field write with the shared empty-name arguments, so listeners are
		/// not told which property is changing.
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
