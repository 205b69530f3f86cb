/*
 * Maps each row of the dbo.RMCSlump table to an RMCSlump object for LINQ to SQL. Each column has
 * its own property, and five child collections hold the rows whose SlumpId equals this row's Id.
 * Every column setter compares the new value with its backing field. Only when they differ does it
 * raise PropertyChanging before the write and PropertyChanged after it, and this is how a
 * DataContext's change tracker learns which rows to update. The constructor builds the five
 * EntitySet fields with their attach and detach callbacks before any child can be added. Those
 * callbacks keep each child's RMCSlump reference in step with the collection it joins or leaves.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCSlump")]
	public partial class RMCSlump : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared argument object with an empty property name is passed on every
		/// PropertyChanging event. Handlers therefore learn that this object is about to change,
		/// but not which member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private EntitySet<RMCJobItem> _RMCJobItems;
		
		private EntitySet<RMCNewtonStrengthChart> _RMCNewtonStrengthCharts;
		
		private EntitySet<RMCQuoteItem> _RMCQuoteItems;
		
		private EntitySet<RMCProduct> _RMCProducts;
		
		private EntitySet<RMCBatchBook> _RMCBatchBooks;
		
		private string _Code;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<int> _Slump;
		
		private System.Nullable<decimal> _WaterAdjustment;
		
		private string _Description;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		public RMCSlump()
		{
			// Each set is given this object's attach and detach methods as its add and remove
			// callbacks. The property setters below call Assign on these instances and never
			// replace the fields, so the callbacks stay wired for the object's lifetime.
			this._RMCJobItems = new EntitySet<RMCJobItem>(new Action<RMCJobItem>(this.attach_RMCJobItems), new Action<RMCJobItem>(this.detach_RMCJobItems));
			this._RMCNewtonStrengthCharts = new EntitySet<RMCNewtonStrengthChart>(new Action<RMCNewtonStrengthChart>(this.attach_RMCNewtonStrengthCharts), new Action<RMCNewtonStrengthChart>(this.detach_RMCNewtonStrengthCharts));
			this._RMCQuoteItems = new EntitySet<RMCQuoteItem>(new Action<RMCQuoteItem>(this.attach_RMCQuoteItems), new Action<RMCQuoteItem>(this.detach_RMCQuoteItems));
			this._RMCProducts = new EntitySet<RMCProduct>(new Action<RMCProduct>(this.attach_RMCProducts), new Action<RMCProduct>(this.detach_RMCProducts));
			this._RMCBatchBooks = new EntitySet<RMCBatchBook>(new Action<RMCBatchBook>(this.attach_RMCBatchBooks), new Action<RMCBatchBook>(this.detach_RMCBatchBooks));
		}
		
		/// <summary>
		/// The database fills Id as an IDENTITY key, and AutoSync.OnInsert reads it back after an
		/// insert, so a new object holds 0 until it is submitted. UpdateCheck.Never, used on every
		/// column here, keeps the column out of the optimistic concurrency comparison on update.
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
				// Writing the value the field already holds returns early, so assigning 7 over 7
				// raises no events and marks nothing as changed.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// A job item belongs to this row when its SlumpId equals this Id. The getter hands out the
		/// live set, so adding or removing through it runs attach_RMCJobItems or
		/// detach_RMCJobItems.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCSlump_RMCJobItem", Storage="_RMCJobItems", ThisKey="Id", OtherKey="SlumpId")]
		public EntitySet<RMCJobItem> RMCJobItems
		{
			get
			{
				return this._RMCJobItems;
			}
			set
			{
				// Assign keeps the same EntitySet and replaces its contents with the given items.
				// The detach and attach callbacks run for the members that leave and join.
				this._RMCJobItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Same pairing as RMCJobItems, keyed on the strength chart's SlumpId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCSlump_RMCNewtonStrengthChart", Storage="_RMCNewtonStrengthCharts", ThisKey="Id", OtherKey="SlumpId")]
		public EntitySet<RMCNewtonStrengthChart> RMCNewtonStrengthCharts
		{
			get
			{
				return this._RMCNewtonStrengthCharts;
			}
			set
			{
				this._RMCNewtonStrengthCharts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCSlump_RMCQuoteItem", Storage="_RMCQuoteItems", ThisKey="Id", OtherKey="SlumpId")]
		public EntitySet<RMCQuoteItem> RMCQuoteItems
		{
			get
			{
				return this._RMCQuoteItems;
			}
			set
			{
				this._RMCQuoteItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCSlump_RMCProduct", Storage="_RMCProducts", ThisKey="Id", OtherKey="SlumpId")]
		public EntitySet<RMCProduct> RMCProducts
		{
			get
			{
				return this._RMCProducts;
			}
			set
			{
				this._RMCProducts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCSlump_RMCBatchBook", Storage="_RMCBatchBooks", ThisKey="Id", OtherKey="SlumpId")]
		public EntitySet<RMCBatchBook> RMCBatchBooks
		{
			get
			{
				return this._RMCBatchBooks;
			}
			set
			{
				this._RMCBatchBooks.Assign(value);
			}
		}
		
		/// <summary>
		/// Code, like the other string columns, is NVarChar(MAX). Comparison is by string value, so
		/// assigning an equal string raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Deleted is a non-null bit mapped to bool, so a new object starts as false.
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
		
		/// <summary>
		/// The nullable comparison treats null against null as equal and raises nothing. Null
		/// against 0 differs, so clearing 0 to null fires both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Slump", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Slump
		{
			get
			{
				return this._Slump;
			}
			set
			{
				if ((this._Slump != value))
				{
					this.SendPropertyChanging();
					this._Slump = value;
					this.SendPropertyChanged("Slump");
				}
			}
		}
		
		/// <summary>
		/// The column keeps two digits after the decimal point, so a value with more places is not
		/// stored as written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaterAdjustment", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WaterAdjustment
		{
			get
			{
				return this._WaterAdjustment;
			}
			set
			{
				if ((this._WaterAdjustment != value))
				{
					this.SendPropertyChanging();
					this._WaterAdjustment = value;
					this.SendPropertyChanged("WaterAdjustment");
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Every setter and every attach or detach callback calls this before changing state, so a
		/// listener always sees the old values first. It is virtual, so a subclass can change how
		/// this is announced.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new argument is created on each call, carrying the property name that the setter
		/// passes in.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when an RMCJobItem is added to the set. The changing event fires on this parent
		/// first, then the child's RMCSlump is pointed here so both ends agree.
		/// </summary>
		private void attach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCSlump = this;
		}
		
		/// <summary>
		/// Runs on removal from the set. After the changing event, the child's RMCSlump is set to
		/// null.
		/// </summary>
		private void detach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCSlump = null;
		}
		
		/// <summary>
		/// Same attach and detach pairing as for job items, applied to the strength-chart set.
		/// </summary>
		private void attach_RMCNewtonStrengthCharts(RMCNewtonStrengthChart entity)
		{
			this.SendPropertyChanging();
			entity.RMCSlump = this;
		}
		
		private void detach_RMCNewtonStrengthCharts(RMCNewtonStrengthChart entity)
		{
			this.SendPropertyChanging();
			entity.RMCSlump = null;
		}
		
		/// <summary>
		/// Quote items follow the same attach and detach pairing.
		/// </summary>
		private void attach_RMCQuoteItems(RMCQuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCSlump = this;
		}
		
		private void detach_RMCQuoteItems(RMCQuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCSlump = null;
		}
		
		/// <summary>
		/// Products follow the same attach and detach pairing.
		/// </summary>
		private void attach_RMCProducts(RMCProduct entity)
		{
			this.SendPropertyChanging();
			entity.RMCSlump = this;
		}
		
		private void detach_RMCProducts(RMCProduct entity)
		{
			this.SendPropertyChanging();
			entity.RMCSlump = null;
		}
		
		/// <summary>
		/// Batch books follow the same attach and detach pairing, the last of the five sets wired
		/// in the constructor.
		/// </summary>
		private void attach_RMCBatchBooks(RMCBatchBook entity)
		{
			this.SendPropertyChanging();
			entity.RMCSlump = this;
		}
		
		private void detach_RMCBatchBooks(RMCBatchBook entity)
		{
			this.SendPropertyChanging();
			entity.RMCSlump = null;
		}
	}
}
