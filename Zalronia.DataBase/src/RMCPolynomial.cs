/*
 * Maps one row of dbo.RMCPolynomial to an object that LINQ to SQL can track and save, and exposes
 * the RMCBatchBook rows that point at it as a child collection. Every column setter follows one
 * pattern: do nothing if the value is unchanged, otherwise raise PropertyChanging, store the
 * value, then raise PropertyChanged with the property name. Announcing the change before the write
 * lets a tracking DataContext note that the entity is about to be modified. The child collection
 * is built in the constructor with callbacks that set or clear each book's back-reference as books
 * join or leave it.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCPolynomial")]
	public partial class RMCPolynomial : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared, immutable instance is reused for every changing notification to avoid an
		/// allocation per setter call; its property name is empty, so listeners learn only that
		/// something on this row will change, not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private EntitySet<RMCBatchBook> _RMCBatchBooks;
		
		private int _Base;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private string _Description;
		
		private System.Nullable<int> _KgIncrease;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		public RMCPolynomial()
		{
			// The two callbacks run whenever a book is added to or removed from the set, including
			// through the RMCBatchBooks setter, so the back-reference is kept in step without
			// callers setting it themselves.
			this._RMCBatchBooks = new EntitySet<RMCBatchBook>(new Action<RMCBatchBook>(this.attach_RMCBatchBooks), new Action<RMCBatchBook>(this.detach_RMCBatchBooks));
		}
		
		/// <summary>
		/// The database assigns this identity value, and AutoSync.OnInsert copies it back into _Id
		/// after the insert, so a new object reads 0 until it is saved. UpdateCheck.Never here and
		/// on every other column means no column takes part in the optimistic concurrency check on
		/// update.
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
				// The inequality test keeps repeated assignments of the same value from raising
				// events or marking the row as modified.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Links this row's Id to PolynomialId on the child table: the set holds every RMCBatchBook
		/// whose PolynomialId equals this Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCPolynomial_RMCBatchBook", Storage="_RMCBatchBooks", ThisKey="Id", OtherKey="PolynomialId")]
		public EntitySet<RMCBatchBook> RMCBatchBooks
		{
			get
			{
				return this._RMCBatchBooks;
			}
			set
			{
				// Assign changes the contents of the existing set instead of swapping the
				// reference, so the attach and detach callbacks still fire for the books that
				// enter or leave.
				this._RMCBatchBooks.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Base", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Base
		{
			get
			{
				return this._Base;
			}
			set
			{
				if ((this._Base != value))
				{
					this.SendPropertyChanging();
					this._Base = value;
					this.SendPropertyChanged("Base");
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
				// Lifted nullable comparison: null against null counts as equal and raises
				// nothing, while null against a date counts as a change.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Deleted
		{
			get
			{
				return this._Deleted;
			}
			set
			{
				// Only the column value changes here; the row and its RMCBatchBooks stay where
				// they are.
				if ((this._Deleted != value))
				{
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_KgIncrease", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> KgIncrease
		{
			get
			{
				return this._KgIncrease;
			}
			set
			{
				if ((this._KgIncrease != value))
				{
					this.SendPropertyChanging();
					this._KgIncrease = value;
					this.SendPropertyChanged("KgIncrease");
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
		
		protected virtual void SendPropertyChanging()
		{
			// With no subscribers nothing is raised and the setter simply stores the value.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new args object is created per call because, unlike the changing notification,
				// it carries the specific property name.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_RMCBatchBooks(RMCBatchBook entity)
		{
			// The parent announces a change before the child is linked, so a tracking context sees
			// this entity as modified too.
			this.SendPropertyChanging();
			entity.RMCPolynomial = this;
		}
		
		private void detach_RMCBatchBooks(RMCBatchBook entity)
		{
			this.SendPropertyChanging();
			// Setting the back-reference to null detaches the book from this polynomial; this runs
			// after the book has left the set.
			entity.RMCPolynomial = null;
		}
	}
}
