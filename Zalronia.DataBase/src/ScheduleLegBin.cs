/*
 * Maps one row of dbo.ScheduleLegBin, which places a bin on a schedule leg with an optional time
 * slot, order and audit columns. The ScheduleLeg link differs from the other links here. Its key
 * is a required int, its setter only compares references, and it never touches
 * ScheduleLeg.ScheduleLegBins, so bins join or leave that set through the set's own Add or Remove.
 * The Bin link sets only the reference and BinId. The RoundTemplateOrders set points each order
 * back at this bin through callbacks. Every real change raises PropertyChanging before and
 * PropertyChanged after the write.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ScheduleLegBin")]
	public partial class ScheduleLegBin : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Non-nullable, so "no leg" is stored as 0.
		/// </summary>
		private int _ScheduleLegId;
		
		private EntityRef<ScheduleLeg> _ScheduleLeg;
		
		private System.Nullable<int> _BinId;
		
		private System.Nullable<int> _TimeSlotId;
		
		/// <summary>
		/// Orders whose ScheduleLegBinId points at this row. Adding or removing runs
		/// attach_RoundTemplateOrders or detach_RoundTemplateOrders.
		/// </summary>
		private EntitySet<RoundTemplateOrder> _RoundTemplateOrders;
		
		private EntityRef<Bin> _Bin;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _Order;
		
		public ScheduleLegBin()
		{
			this._ScheduleLeg = default(EntityRef<ScheduleLeg>);
			// Wired at construction so that orders added to or removed from the set have their
			// ScheduleLegBin updated.
			this._RoundTemplateOrders = new EntitySet<RoundTemplateOrder>(new Action<RoundTemplateOrder>(this.attach_RoundTemplateOrders), new Action<RoundTemplateOrder>(this.detach_RoundTemplateOrders));
			this._Bin = default(EntityRef<Bin>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleLegId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int ScheduleLegId
		{
			get
			{
				return this._ScheduleLegId;
			}
			set
			{
				if ((this._ScheduleLegId != value))
				{
					// Once ScheduleLeg has been loaded or assigned, the key must change through
					// ScheduleLeg instead.
					if (this._ScheduleLeg.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ScheduleLegId = value;
					this.SendPropertyChanged("ScheduleLegId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ScheduleLeg_ScheduleLegBin", Storage="_ScheduleLeg", ThisKey="ScheduleLegId", OtherKey="Id", IsForeignKey=true)]
		public ScheduleLeg ScheduleLeg
		{
			get
			{
				return this._ScheduleLeg.Entity;
			}
			set
			{
				// Only a different reference gets through, so the first assignment of null to a
				// fresh bin does nothing and leaves ScheduleLegId as it is.
				if ((this._ScheduleLeg.Entity != value))
				{
					this.SendPropertyChanging();
					// Only the reference and key are written here. The leg's ScheduleLegBins set
					// is changed by the callers of this setter, such as
					// ScheduleLeg.attach_ScheduleLegBins.
					this._ScheduleLeg.Entity = value;
					if ((value != null))
					{
						// For example, a leg with Id 8 makes ScheduleLegId 8.
						this._ScheduleLegId = value.Id;
					}
					else
					{
						// Clearing the leg stores 0 in the required key column.
						this._ScheduleLegId = default(int);
					}
					this.SendPropertyChanged("ScheduleLeg");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BinId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BinId
		{
			get
			{
				return this._BinId;
			}
			set
			{
				if ((this._BinId != value))
				{
					// Once Bin has been loaded or assigned, the key must change through Bin
					// instead.
					if (this._Bin.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._BinId = value;
					this.SendPropertyChanged("BinId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeSlotId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TimeSlotId
		{
			get
			{
				return this._TimeSlotId;
			}
			set
			{
				// No association guards this column, so any value is written whenever it differs.
				if ((this._TimeSlotId != value))
				{
					this.SendPropertyChanging();
					this._TimeSlotId = value;
					this.SendPropertyChanged("TimeSlotId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ScheduleLegBin_RoundTemplateOrder", Storage="_RoundTemplateOrders", ThisKey="Id", OtherKey="ScheduleLegBinId")]
		public EntitySet<RoundTemplateOrder> RoundTemplateOrders
		{
			get
			{
				return this._RoundTemplateOrders;
			}
			set
			{
				this._RoundTemplateOrders.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bin_ScheduleLegBin", Storage="_Bin", ThisKey="BinId", OtherKey="Id", IsForeignKey=true)]
		public Bin Bin
		{
			get
			{
				return this._Bin.Entity;
			}
			set
			{
				Bin previousValue = this._Bin.Entity;
				// The first assignment passes even when it equals the current value, so assigning
				// null marks the ref as assigned and clears BinId.
				if (((previousValue != value) 
							|| (this._Bin.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Only the reference is cleared. No collection on Bin is touched when the
						// bin changes.
						this._Bin.Entity = null;
					}
					this._Bin.Entity = value;
					if ((value != null))
					{
						// Copies the bin's key. A bin not yet inserted has Id 0, so 0 is copied.
						this._BinId = value.Id;
					}
					else
					{
						this._BinId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Bin");
				}
			}
		}
		
		/// <summary>
		/// A plain column. This class never sets Created, CreatedBy, LastModified or LastModifiedBy
		/// itself.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// A nullable ordering value. Nothing here checks it against sibling bins on the same leg.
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			// Raised before each write so a tracking context can record the original values. The
			// args are shared and unnamed.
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
		/// Called when an order is added to RoundTemplateOrders. It signals the change and then
		/// sets the order's ScheduleLegBin to this row.
		/// </summary>
		private void attach_RoundTemplateOrders(RoundTemplateOrder entity)
		{
			this.SendPropertyChanging();
			entity.ScheduleLegBin = this;
		}
		
		/// <summary>
		/// Called when an order is removed from RoundTemplateOrders, and it clears the order's
		/// ScheduleLegBin.
		/// </summary>
		private void detach_RoundTemplateOrders(RoundTemplateOrder entity)
		{
			this.SendPropertyChanging();
			entity.ScheduleLegBin = null;
		}
	}
}
