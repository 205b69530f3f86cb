/*
 * Maps rows of the dbo.RunTrackerItem table to objects through LINQ to SQL attributes, and reports
 * every real change through INotifyPropertyChanging and INotifyPropertyChanged so a DataContext
 * can track edits. Each setter compares the new value with its field. If the value is equal it
 * does nothing; otherwise it raises PropertyChanging, writes the field, then raises
 * PropertyChanged with the property name. The RunTrackerId column and the RunTracker reference
 * describe the same link and are kept in step: setting the reference rewrites the id, and once the
 * reference is loaded or assigned the id can no longer be set on its own.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RunTrackerItem")]
	public partial class RunTrackerItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name goes to every PropertyChanging call, so
		/// handlers learn that something on the item is about to change but not which property.
		/// PropertyChanged, by contrast, gets a new args object carrying the name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Foreign key value for the owning RunTracker, where null means no owner. It is written
		/// either through RunTrackerId or by the RunTracker setter, which writes it without raising
		/// RunTrackerId events.
		/// </summary>
		private System.Nullable<int> _RunTrackerId;
		
		/// <summary>
		/// Reference to the RunTracker whose Id equals RunTrackerId. Its HasLoadedOrAssignedValue
		/// flag decides whether RunTrackerId may still be set directly.
		/// </summary>
		private EntityRef<RunTracker> _RunTracker;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _Definition;
		
		private string _Identifier;
		
		private System.Nullable<int> _IdentifierType;
		
		private string _ResultIdentifier;
		
		private System.Nullable<int> _ResultIdentifierType;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		public RunTrackerItem()
		{
			// Starts as a reference that is neither loaded nor assigned, so RunTrackerId stays
			// settable until RunTracker is loaded or assigned.
			this._RunTracker = default(EntityRef<RunTracker>);
		}
		
		/// <summary>
		/// Identity primary key filled by the database. IsDbGenerated keeps it out of inserts, and
		/// AutoSync.OnInsert reads the generated value back into _Id afterwards, so a new item
		/// reads 0 until it is submitted.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RunTrackerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RunTrackerId
		{
			get
			{
				return this._RunTrackerId;
			}
			set
			{
				if ((this._RunTrackerId != value))
				{
					// Changing the raw key while a RunTracker object is held would leave the two
					// disagreeing, so the setter throws
					// ForeignKeyReferenceAlreadyHasValueException instead. To move the item,
					// assign RunTracker (or null) rather than the id.
					if (this._RunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RunTrackerId = value;
					this.SendPropertyChanged("RunTrackerId");
				}
			}
		}
		
		/// <summary>
		/// Many-to-one link matching RunTrackerId against RunTracker.Id. IsForeignKey marks this
		/// side as the one holding the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RunTracker_RunTrackerItem", Storage="_RunTracker", ThisKey="RunTrackerId", OtherKey="Id", IsForeignKey=true)]
		public RunTracker RunTracker
		{
			get
			{
				return this._RunTracker.Entity;
			}
			set
			{
				if ((this._RunTracker.Entity != value))
				{
					this.SendPropertyChanging();
					this._RunTracker.Entity = value;
					// The key is copied from the assigned object: a RunTracker whose Id is 7 sets
					// RunTrackerId to 7, and null clears it to null. The field is written
					// directly, so only a "RunTracker" change is announced, not "RunTrackerId".
					if ((value != null))
					{
						this._RunTrackerId = value.Id;
					}
					else
					{
						this._RunTrackerId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("RunTracker");
				}
			}
		}
		
		/// <summary>
		/// Most columns here carry UpdateCheck.Never, so their original values are not compared
		/// when an update is submitted.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Definition", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Definition
		{
			get
			{
				return this._Definition;
			}
			set
			{
				if ((this._Definition != value))
				{
					this.SendPropertyChanging();
					this._Definition = value;
					this.SendPropertyChanged("Definition");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Identifier", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Identifier
		{
			get
			{
				return this._Identifier;
			}
			set
			{
				if ((this._Identifier != value))
				{
					this.SendPropertyChanging();
					this._Identifier = value;
					this.SendPropertyChanged("Identifier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IdentifierType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> IdentifierType
		{
			get
			{
				return this._IdentifierType;
			}
			set
			{
				if ((this._IdentifierType != value))
				{
					this.SendPropertyChanging();
					this._IdentifierType = value;
					this.SendPropertyChanged("IdentifierType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ResultIdentifier", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ResultIdentifier
		{
			get
			{
				return this._ResultIdentifier;
			}
			set
			{
				if ((this._ResultIdentifier != value))
				{
					this.SendPropertyChanging();
					this._ResultIdentifier = value;
					this.SendPropertyChanged("ResultIdentifier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ResultIdentifierType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ResultIdentifierType
		{
			get
			{
				return this._ResultIdentifierType;
			}
			set
			{
				if ((this._ResultIdentifierType != value))
				{
					this.SendPropertyChanging();
					this._ResultIdentifierType = value;
					this.SendPropertyChanged("ResultIdentifierType");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL column held in a non-nullable bool, so a new item is written as false
		/// unless Deleted is set.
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
		/// Unlike the other columns, LastModified and LastModifiedBy leave UpdateCheck at its
		/// default of Always. LINQ to SQL therefore includes their original values in an update's
		/// conditions and reports a change conflict if the stored row has moved on.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime")]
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
		
		/// <summary>
		/// Declared as NVarChar(50), narrower than the NVarChar(MAX) text columns, so a value
		/// longer than 50 characters will not fit the column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(50)")]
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
		/// Raised before a field is overwritten, and skipped when nobody has subscribed. It is
		/// virtual, so a derived class can replace it.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after the field is written, naming the property that changed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
