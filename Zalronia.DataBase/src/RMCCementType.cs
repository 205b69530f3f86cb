/*
 * Maps one row of the dbo.RMCCementType table for LINQ to SQL and links it to five child tables
 * whose rows refer back through a CementTypeId column. Every scalar setter follows the same
 * sequence: compare with the stored value, raise PropertyChanging, store the value, then raise
 * PropertyChanged with the property name. This sequence lets a tracking DataContext capture
 * original values before they change. The five EntitySet fields are created in the constructor
 * with attach and detach callbacks, which keep each child's RMCCementType reference pointing at
 * this object as children are added or removed.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCCementType")]
	public class RMCCementType : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every instance and every setter. Its empty property name tells
		/// PropertyChanging listeners that something is about to change, but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _Code;
		
		private string _Description;
		
		private string _PrimaryCode;
		
		private System.Nullable<int> _PrimaryPercent;

        private string _SecondaryCode;
		
		private System.Nullable<int> _SecondaryPercent;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		/// <summary>
		/// Each EntitySet field is assigned once in the constructor and never replaced. The
		/// association setters below copy into it with Assign, so the attach and detach callbacks
		/// stay wired.
		/// </summary>
		private EntitySet<RMCWaterCementRatio> _RMCWaterCementRatios;
		
		private EntitySet<RMCNewtonStrengthChart> _RMCNewtonStrengthCharts;
		
		private EntitySet<RMCProduct> _RMCProducts;
		
		private EntitySet<RMCBatchBook> _RMCBatchBooks;
		
		private EntitySet<RMCQuoteItem> _RMCQuoteItems;

		/// <summary>
		/// The callbacks are passed to the EntitySet constructors here. A set built without them
		/// would add or remove children without touching each child's RMCCementType reference.
		/// </summary>
		public RMCCementType()
		{
			this._RMCWaterCementRatios = new EntitySet<RMCWaterCementRatio>(new Action<RMCWaterCementRatio>(this.attach_RMCWaterCementRatios), new Action<RMCWaterCementRatio>(this.detach_RMCWaterCementRatios));
			this._RMCNewtonStrengthCharts = new EntitySet<RMCNewtonStrengthChart>(new Action<RMCNewtonStrengthChart>(this.attach_RMCNewtonStrengthCharts), new Action<RMCNewtonStrengthChart>(this.detach_RMCNewtonStrengthCharts));
			this._RMCProducts = new EntitySet<RMCProduct>(new Action<RMCProduct>(this.attach_RMCProducts), new Action<RMCProduct>(this.detach_RMCProducts));
			this._RMCBatchBooks = new EntitySet<RMCBatchBook>(new Action<RMCBatchBook>(this.attach_RMCBatchBooks), new Action<RMCBatchBook>(this.detach_RMCBatchBooks));
			this._RMCQuoteItems = new EntitySet<RMCQuoteItem>(new Action<RMCQuoteItem>(this.attach_RMCQuoteItems), new Action<RMCQuoteItem>(this.detach_RMCQuoteItems));
		}
		
		/// <summary>
		/// The key is an identity column generated by the database, so IsDbGenerated keeps a value
		/// from being inserted. AutoSync.OnInsert reads the generated number back into _Id after an
		/// insert, so a freshly constructed object has Id 0 until it is submitted.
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
				// Because of the equality guard, assigning the current value raises no events and
				// so does not signal a change to listeners.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never, here and on every other column, leaves the column out of the
		/// original-value comparison that LINQ to SQL can add to an UPDATE, so these values are
		/// never used to detect concurrent edits.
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
				// This is a lifted comparison on Nullable<DateTime>. Null to null counts as equal
				// and raises nothing, while null to a date, or a date to null, counts as a change.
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
				// String != compares contents ordinally, so assigning an equal string instance
				// raises nothing, while "A" to "a" counts as a change.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PrimaryCode", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string PrimaryCode
		{
			get
			{
				return this._PrimaryCode;
			}
			set
			{
				if ((this._PrimaryCode != value))
				{
					this.SendPropertyChanging();
					this._PrimaryCode = value;
					this.SendPropertyChanged("PrimaryCode");
				}
			}
		}
		
		/// <summary>
		/// PrimaryPercent and SecondaryPercent are independent nullable integers, and nothing in
		/// this class checks their range or their sum.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PrimaryPercent", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PrimaryPercent
		{
			get
			{
				return this._PrimaryPercent;
			}
			set
			{
				if ((this._PrimaryPercent != value))
				{
					this.SendPropertyChanging();
					this._PrimaryPercent = value;
					this.SendPropertyChanged("PrimaryPercent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SecondaryCode", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string SecondaryCode
		{
			get
			{
				return this._SecondaryCode;
			}
			set
			{
				if ((this._SecondaryCode != value))
				{
					this.SendPropertyChanging();
					this._SecondaryCode = value;
					this.SendPropertyChanged("SecondaryCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SecondaryPercent", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SecondaryPercent
		{
			get
			{
				return this._SecondaryPercent;
			}
			set
			{
				if ((this._SecondaryPercent != value))
				{
					this.SendPropertyChanging();
					this._SecondaryPercent = value;
					this.SendPropertyChanged("SecondaryPercent");
				}
			}
		}
		
		/// <summary>
		/// The column is declared Bit NOT NULL and stored as a plain bool, so a new object starts
		/// with Deleted false and a null can never be held.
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
		/// ThisKey Id and OtherKey CementTypeId make this set hold the RMCWaterCementRatio rows
		/// whose CementTypeId equals this Id. The four associations below use the same key pair.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCCementType_RMCWaterCementRatio", Storage="_RMCWaterCementRatios", ThisKey="Id", OtherKey="CementTypeId")]
		public EntitySet<RMCWaterCementRatio> RMCWaterCementRatios
		{
			get
			{
				return this._RMCWaterCementRatios;
			}
			set
			{
				// Assign replaces the set's contents instead of swapping the field, so children
				// that leave pass through the detach callback and children that enter pass through
				// the attach callback.
				this._RMCWaterCementRatios.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCCementType_RMCNewtonStrengthChart", Storage="_RMCNewtonStrengthCharts", ThisKey="Id", OtherKey="CementTypeId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCCementType_RMCProduct", Storage="_RMCProducts", ThisKey="Id", OtherKey="CementTypeId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCCementType_RMCBatchBook", Storage="_RMCBatchBooks", ThisKey="Id", OtherKey="CementTypeId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCCementType_RMCQuoteItem", Storage="_RMCQuoteItems", ThisKey="Id", OtherKey="CementTypeId")]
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
		/// Called before each field write so listeners can record state before it changes. The
		/// attach and detach callbacks also call it, so listeners hear of child-collection changes
		/// too.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new PropertyChangedEventArgs is built on each call with the specific property name.
		/// Nothing is raised when there are no subscribers.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Invoked by _RMCWaterCementRatios when an entity is added. It signals a pending change on
		/// this object, then points the child's RMCCementType at this instance so both ends of the
		/// association agree.
		/// </summary>
		private void attach_RMCWaterCementRatios(RMCWaterCementRatio entity)
		{
			this.SendPropertyChanging();
			entity.RMCCementType = this;
		}
		
		/// <summary>
		/// Counterpart to the attach callback: on removal from the set, the child's reference is
		/// set to null rather than left pointing here.
		/// </summary>
		private void detach_RMCWaterCementRatios(RMCWaterCementRatio entity)
		{
			this.SendPropertyChanging();
			entity.RMCCementType = null;
		}
		
		/// <summary>
		/// Same attach pattern for strength charts, reached through their CementTypeId.
		/// </summary>
		private void attach_RMCNewtonStrengthCharts(RMCNewtonStrengthChart entity)
		{
			this.SendPropertyChanging();
			entity.RMCCementType = this;
		}
		
		/// <summary>
		/// Clears the removed chart's RMCCementType after signalling the change.
		/// </summary>
		private void detach_RMCNewtonStrengthCharts(RMCNewtonStrengthChart entity)
		{
			this.SendPropertyChanging();
			entity.RMCCementType = null;
		}
		
		/// <summary>
		/// Products added to _RMCProducts get their RMCCementType pointed at this instance.
		/// </summary>
		private void attach_RMCProducts(RMCProduct entity)
		{
			this.SendPropertyChanging();
			entity.RMCCementType = this;
		}
		
		/// <summary>
		/// Clears the removed product's RMCCementType.
		/// </summary>
		private void detach_RMCProducts(RMCProduct entity)
		{
			this.SendPropertyChanging();
			entity.RMCCementType = null;
		}
		
		/// <summary>
		/// Batch books follow the same attach pattern.
		/// </summary>
		private void attach_RMCBatchBooks(RMCBatchBook entity)
		{
			this.SendPropertyChanging();
			entity.RMCCementType = this;
		}
		
		/// <summary>
		/// Clears the removed batch book's RMCCementType.
		/// </summary>
		private void detach_RMCBatchBooks(RMCBatchBook entity)
		{
			this.SendPropertyChanging();
			entity.RMCCementType = null;
		}
		
		/// <summary>
		/// Quote items follow the same attach pattern.
		/// </summary>
		private void attach_RMCQuoteItems(RMCQuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCCementType = this;
		}
		
		/// <summary>
		/// Clears the removed quote item's RMCCementType.
		/// </summary>
		private void detach_RMCQuoteItems(RMCQuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCCementType = null;
		}
	}
}
