/*
 * Maps a row of the dbo.RMCClass table for LINQ to SQL, exposing its columns as change-notifying
 * properties along with four child collections. Two associations join on the children's ClassId
 * column and two on SlumpClassId, but all four attach callbacks set the same RMCClass reference on
 * the child. Setters raise PropertyChanging before a real change and PropertyChanged after it. The
 * collection callbacks also raise PropertyChanging, so listeners see both column edits and
 * membership changes.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCClass")]
	public class RMCClass : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One empty-named instance is reused for every PropertyChanging raise from any RMCClass
		/// object, so listeners receive no property name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _Code;
		
		private System.Nullable<int> _Lower;
		
		private System.Nullable<int> _Upper;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		/// <summary>
		/// Created once in the constructor with callbacks bound to this instance. The public
		/// setters only Assign into these sets.
		/// </summary>
		private EntitySet<RMCNewtonStrengthChart> _RMCNewtonStrengthCharts;
		
		private EntitySet<RMCProduct> _RMCProducts;
		
		private EntitySet<RMCJobItem> _RMCJobItems;
		
		private EntitySet<RMCQuoteItem> _RMCQuoteItems;

        /// <summary>
        /// Wires each EntitySet to its attach and detach pair. Without the callbacks, adding a
        /// product or job item here would leave that child's RMCClass reference unchanged.
        /// </summary>
        public RMCClass()
		{
			this._RMCNewtonStrengthCharts = new EntitySet<RMCNewtonStrengthChart>(new Action<RMCNewtonStrengthChart>(this.attach_RMCNewtonStrengthCharts), new Action<RMCNewtonStrengthChart>(this.detach_RMCNewtonStrengthCharts));
			this._RMCProducts = new EntitySet<RMCProduct>(new Action<RMCProduct>(this.attach_RMCProducts), new Action<RMCProduct>(this.detach_RMCProducts));
			this._RMCJobItems = new EntitySet<RMCJobItem>(new Action<RMCJobItem>(this.attach_RMCJobItems), new Action<RMCJobItem>(this.detach_RMCJobItems));
			this._RMCQuoteItems = new EntitySet<RMCQuoteItem>(new Action<RMCQuoteItem>(this.attach_RMCQuoteItems), new Action<RMCQuoteItem>(this.detach_RMCQuoteItems));
		}
		
		/// <summary>
		/// Identity key generated by the database. AutoSync.OnInsert refreshes _Id from the
		/// inserted row, so before submission it holds whatever was assigned, 0 by default.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				// Lifted nullable comparison: a value that is null on both sides raises no events.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Lower", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Lower
		{
			get
			{
				return this._Lower;
			}
			set
			{
				// Setting Lower from null to 0 is a change and raises both events, while 5 to 5 or
				// null to null raises none.
				if ((this._Lower != value))
				{
					this.SendPropertyChanging();
					this._Lower = value;
					this.SendPropertyChanged("Lower");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Upper", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Upper
		{
			get
			{
				return this._Upper;
			}
			set
			{
				if ((this._Upper != value))
				{
					this.SendPropertyChanging();
					this._Upper = value;
					this.SendPropertyChanged("Upper");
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
				// The column is NOT NULL and backed by a bool, so it defaults to false on a new
				// object.
				if ((this._Deleted != value))
				{
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		/// This set and the products set join on the children's ClassId column.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCClass_RMCNewtonStrengthChart", Storage="_RMCNewtonStrengthCharts", ThisKey="Id", OtherKey="ClassId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCClass_RMCProduct", Storage="_RMCProducts", ThisKey="Id", OtherKey="ClassId")]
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
		
		/// <summary>
		/// This association joins on SlumpClassId instead of ClassId, so a job item is related to
		/// this row through that column. Quote items below use the same column.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCClass_RMCJobItem", Storage="_RMCJobItems", ThisKey="Id", OtherKey="SlumpClassId")]
		public EntitySet<RMCJobItem> RMCJobItems
		{
			get
			{
				return this._RMCJobItems;
			}
			set
			{
				// Assign copies the given children into the existing set, routing removals through
				// the detach callback and additions through the attach callback instead of
				// replacing the field.
				this._RMCJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCClass_RMCQuoteItem", Storage="_RMCQuoteItems", ThisKey="Id", OtherKey="SlumpClassId")]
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

        public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised ahead of each mutation, including child attach and detach, so listeners can
		/// record state before it changes.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Carries the specific property name, unlike the shared changing args. Nothing is raised
		/// without subscribers.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Sets the chart's RMCClass to this instance when the chart enters the set.
		/// </summary>
		private void attach_RMCNewtonStrengthCharts(RMCNewtonStrengthChart entity)
		{
			this.SendPropertyChanging();
			entity.RMCClass = this;
		}
		
		private void detach_RMCNewtonStrengthCharts(RMCNewtonStrengthChart entity)
		{
			this.SendPropertyChanging();
			entity.RMCClass = null;
		}
		
		private void attach_RMCProducts(RMCProduct entity)
		{
			this.SendPropertyChanging();
			entity.RMCClass = this;
		}
		
		private void detach_RMCProducts(RMCProduct entity)
		{
			this.SendPropertyChanging();
			entity.RMCClass = null;
		}
		
		/// <summary>
		/// Although the key is SlumpClassId, this callback sets the child's RMCClass property, so
		/// the job item's end of the association is reached through that member.
		/// </summary>
		private void attach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCClass = this;
		}
		
		/// <summary>
		/// On removal from the set, the job item's RMCClass is cleared to null.
		/// </summary>
		private void detach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCClass = null;
		}
		
		/// <summary>
		/// Quote items follow the same SlumpClassId association and the same attach pattern as job
		/// items.
		/// </summary>
		private void attach_RMCQuoteItems(RMCQuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCClass = this;
		}
		
		/// <summary>
		/// Clears the removed quote item's RMCClass after signalling the change.
		/// </summary>
		private void detach_RMCQuoteItems(RMCQuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCClass = null;
		}
	}
}
