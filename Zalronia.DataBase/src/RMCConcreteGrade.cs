/*
 * Maps a row of the dbo.RMCConcreteGrade table for LINQ to SQL, with change-notifying column
 * properties and two child collections, products and quote items. Each setter raises
 * PropertyChanging, writes the field and raises PropertyChanged, but only when the new value
 * differs. The constructor binds each EntitySet to callbacks that raise PropertyChanging and then
 * set or clear the child's RMCConcreteGrade reference, keeping both ends of each association in
 * step.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCConcreteGrade")]
	public class RMCConcreteGrade : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Static and shared, so every PropertyChanging notification from this class carries an
		/// empty property name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _Code;
		
		private string _Description;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private EntitySet<RMCProduct> _RMCProducts;
		
		private EntitySet<RMCQuoteItem> _RMCQuoteItems;

        /// <summary>
        /// The two sets get their attach and detach callbacks here. The association properties
        /// later reuse these instances through Assign.
        /// </summary>
        public RMCConcreteGrade()
		{
			this._RMCProducts = new EntitySet<RMCProduct>(new Action<RMCProduct>(this.attach_RMCProducts), new Action<RMCProduct>(this.detach_RMCProducts));
			this._RMCQuoteItems = new EntitySet<RMCQuoteItem>(new Action<RMCQuoteItem>(this.attach_RMCQuoteItems), new Action<RMCQuoteItem>(this.detach_RMCQuoteItems));
		}
		
		/// <summary>
		/// Identity primary key: IsDbGenerated keeps LINQ to SQL from inserting a value, and
		/// AutoSync.OnInsert copies the generated Id back after the insert.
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
		
		/// <summary>
		/// UpdateCheck.Never on each column leaves it out of the original-value comparison that
		/// LINQ to SQL can add to an UPDATE's WHERE clause.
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
				// Ordinal string comparison: "A" to "a" counts as a change, while assigning an
				// equal string raises nothing.
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Deleted
		{
			get
			{
				return this._Deleted;
			}
			set
			{
				// The column is a NOT NULL bit held in a bool, so it starts false and cannot be
				// null.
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
		/// Products link through their ConrceteGradeId column, while quote items below link through
		/// ConcreteGradeId. Each OtherKey names the column on its own child table as written.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCConcreteGrade_RMCProduct", Storage="_RMCProducts", ThisKey="Id", OtherKey="ConrceteGradeId")]
		public EntitySet<RMCProduct> RMCProducts
		{
			get
			{
				return this._RMCProducts;
			}
			set
			{
				// Assign replaces the contents of the existing set, so each removed product goes
				// through detach_RMCProducts and each added one through attach_RMCProducts.
				this._RMCProducts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCConcreteGrade_RMCQuoteItem", Storage="_RMCQuoteItems", ThisKey="Id", OtherKey="ConcreteGradeId")]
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
		/// Also called from the attach and detach callbacks, so adding or removing a child notifies
		/// listeners on this grade before the child's reference changes.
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
		
		/// <summary>
		/// Runs when a product is added to _RMCProducts and points the product's RMCConcreteGrade
		/// at this instance.
		/// </summary>
		private void attach_RMCProducts(RMCProduct entity)
		{
			this.SendPropertyChanging();
			entity.RMCConcreteGrade = this;
		}
		
		/// <summary>
		/// Clears the removed product's RMCConcreteGrade reference.
		/// </summary>
		private void detach_RMCProducts(RMCProduct entity)
		{
			this.SendPropertyChanging();
			entity.RMCConcreteGrade = null;
		}
		
		/// <summary>
		/// Same attach pattern for quote items, reached through the ConcreteGradeId association.
		/// </summary>
		private void attach_RMCQuoteItems(RMCQuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCConcreteGrade = this;
		}
		
		/// <summary>
		/// Clears the removed quote item's RMCConcreteGrade reference.
		/// </summary>
		private void detach_RMCQuoteItems(RMCQuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCConcreteGrade = null;
		}
	}
}
