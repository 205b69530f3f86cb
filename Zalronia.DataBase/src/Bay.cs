/*
 * Maps rows of the dbo.Bay table to objects for LINQ to SQL and keeps both ends of its one-to-many
 * links in step. Each column property compares the new value with its field and, only when they
 * differ, raises PropertyChanging, writes the field, then raises PropertyChanged. The constructor
 * wires each child EntitySet to a pair of private handlers. Adding a child to a set points that
 * child's back-reference at this Bay, and removing it clears the reference. StockLog rows are
 * linked twice, once through BayId and once through SourceBayId.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Bay")]
	public class Bay : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging event, so
		/// raising it allocates nothing; listeners cannot tell from it which property is about to
		/// change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Code;
		
		private string _Description;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private EntitySet<StockItem> _StockItems;
		
		private EntitySet<StockLog> _StockLogs;
		
		/// <summary>
		/// Second set of StockLog children, matched on SourceBayId rather than BayId; its handlers
		/// set StockLog.Bay1, not StockLog.Bay.
		/// </summary>
		private EntitySet<StockLog> _StockLogs1;
		
		private EntitySet<WeighbridgeJobItem> _WeighbridgeJobItems;
		
		private EntitySet<BayOutlet> _BayOutlets;

        private EntitySet<StockEntity> _StockEntities;

        public Bay()
		{
			// Each set is created once here with its add and remove handlers. The property setters
			// below call Assign on these same objects, so the handlers stay attached for the life
			// of the Bay.
			this._StockItems = new EntitySet<StockItem>(new Action<StockItem>(this.attach_StockItems), new Action<StockItem>(this.detach_StockItems));
			this._StockLogs = new EntitySet<StockLog>(new Action<StockLog>(this.attach_StockLogs), new Action<StockLog>(this.detach_StockLogs));
			this._StockLogs1 = new EntitySet<StockLog>(new Action<StockLog>(this.attach_StockLogs1), new Action<StockLog>(this.detach_StockLogs1));
			this._WeighbridgeJobItems = new EntitySet<WeighbridgeJobItem>(new Action<WeighbridgeJobItem>(this.attach_WeighbridgeJobItems), new Action<WeighbridgeJobItem>(this.detach_WeighbridgeJobItems));
			this._BayOutlets = new EntitySet<BayOutlet>(new Action<BayOutlet>(this.attach_BayOutlets), new Action<BayOutlet>(this.detach_BayOutlets));
			this._StockEntities = new EntitySet<StockEntity>(new Action<StockEntity>(this.attach_StockEntities), new Action<StockEntity>(this.detach_StockEntities));
		}
		
		/// <summary>
		/// The database fills Id on insert, and AutoSync.OnInsert reads it back afterwards, so a
		/// new Bay holds 0 until it is inserted. UpdateCheck.Never, here and on every other column,
		/// leaves the column out of the concurrency check when the row is updated.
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
				// Writing the value already held raises no events and leaves the field as is. The
				// changing event goes out before the field is written, so a listener still sees
				// the old value.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// CanBeNull=false and NVarChar(50) describe a non-null column of at most 50 characters;
		/// the setter itself checks neither null nor length.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(50)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime Created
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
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
		/// The != here is a lifted comparison: null to null raises no events, while null to a date,
		/// or a date to null, does.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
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
		/// Maps to a non-null bit column; a new Bay holds false until this is set.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_StockItem", Storage="_StockItems", ThisKey="Id", OtherKey="BayId")]
		public EntitySet<StockItem> StockItems
		{
			get
			{
				return this._StockItems;
			}
			set
			{
				// Assign replaces the contents of the existing set with those of value instead of
				// swapping in the passed object, which keeps the handlers from the constructor.
				this._StockItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_StockLog", Storage="_StockLogs", ThisKey="Id", OtherKey="BayId")]
		public EntitySet<StockLog> StockLogs
		{
			get
			{
				return this._StockLogs;
			}
			set
			{
				this._StockLogs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_StockLog1", Storage="_StockLogs1", ThisKey="Id", OtherKey="SourceBayId")]
		public EntitySet<StockLog> StockLogs1
		{
			get
			{
				return this._StockLogs1;
			}
			set
			{
				this._StockLogs1.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_WeighbridgeJobItem", Storage="_WeighbridgeJobItems", ThisKey="Id", OtherKey="BayId")]
		public EntitySet<WeighbridgeJobItem> WeighbridgeJobItems
		{
			get
			{
				return this._WeighbridgeJobItems;
			}
			set
			{
				this._WeighbridgeJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_BayOutlet", Storage="_BayOutlets", ThisKey="Id", OtherKey="BayId")]
		public EntitySet<BayOutlet> BayOutlets
		{
			get
			{
				return this._BayOutlets;
			}
			set
			{
				this._BayOutlets.Assign(value);
			}
		}

        /// <summary>
        /// Matches StockEntity rows on CurrentBayId; attaching one sets its Bay property.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Bay_StockEntity", Storage = "_StockEntities", ThisKey = "Id", OtherKey = "CurrentBayId")]
        public EntitySet<StockEntity> StockEntities
        {
            get
            {
                return this._StockEntities;
            }
            set
            {
                this._StockEntities.Assign(value);
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Every column setter and every attach or detach handler calls this before anything
		/// changes, always with the shared empty-named arguments.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised only after a column field has been written, carrying that column's name; the
		/// attach and detach handlers do not raise it for this Bay.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#region Attachment handlers
		/// <summary>
		/// Called by the StockItems set when an item is added. It signals that this Bay is
		/// changing, then points the item's Bay reference here so the child side of the link
		/// matches the set.
		/// </summary>
		private void attach_StockItems(StockItem entity)
		{
			this.SendPropertyChanging();
			entity.Bay = this;
		}
		
		/// <summary>
		/// Counterpart for removal: after the same changing signal it clears the item's Bay
		/// reference.
		/// </summary>
		private void detach_StockItems(StockItem entity)
		{
			this.SendPropertyChanging();
			entity.Bay = null;
		}
		
		private void attach_StockLogs(StockLog entity)
		{
			this.SendPropertyChanging();
			entity.Bay = this;
		}
		
		private void detach_StockLogs(StockLog entity)
		{
			this.SendPropertyChanging();
			entity.Bay = null;
		}
		
		/// <summary>
		/// Sets Bay1, the StockLog reference for the SourceBayId link, so membership in StockLogs1
		/// does not touch the log's Bay reference.
		/// </summary>
		private void attach_StockLogs1(StockLog entity)
		{
			this.SendPropertyChanging();
			entity.Bay1 = this;
		}
		
		private void detach_StockLogs1(StockLog entity)
		{
			this.SendPropertyChanging();
			entity.Bay1 = null;
		}
		
		private void attach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.Bay = this;
		}
		
		private void detach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.Bay = null;
		}
		
		private void attach_BayOutlets(BayOutlet entity)
		{
			this.SendPropertyChanging();
			entity.Bay = this;
		}
		
		private void detach_BayOutlets(BayOutlet entity)
		{
			this.SendPropertyChanging();
			entity.Bay = null;
		}

        /// <summary>
        /// Same pattern for StockEntity, whose link uses CurrentBayId but whose reference property
        /// is named Bay.
        /// </summary>
        private void attach_StockEntities(StockEntity entity)
        {
            this.SendPropertyChanging();
            entity.Bay = this;
        }

        private void detach_StockEntities(StockEntity entity)
        {
            this.SendPropertyChanging();
            entity.Bay = null;
        }

        #endregion
    }
}
