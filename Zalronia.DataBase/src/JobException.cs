/*
 * Maps one row of dbo.JobException to an object that LINQ to SQL can read, insert and update. Each
 * column property writes its private field only when the new value differs. It raises
 * PropertyChanging before the write and PropertyChanged after it, so a tracking DataContext learns
 * which rows to update. The ExceptionType association keeps the nullable ExceptionTypeId key and
 * the referenced ExceptionType object in step. It also adds or removes this row in that object's
 * JobExceptions collection. Once the association has been loaded or assigned, the key can only
 * change through ExceptionType.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.JobException")]
	public partial class JobException : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging event, so
		/// nothing is allocated per change, but listeners cannot tell from it which property is
		/// about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _CreatedBy;
		
		private string _Feedback;
		
		private System.Nullable<int> _JobExceptionTypeId;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _ExceptionTypeId;
		
		/// <summary>
		/// Holds the ExceptionType this row points at; while the row is attached to a DataContext,
		/// the first read of Entity may load it from the database.
		/// </summary>
		private EntityRef<ExceptionType> _ExceptionType;
		
		private bool _Deleted;
		
		private long _JobId;
		
		private int _JobTypeId;
		
		private System.DateTime _Created;
		
		public JobException()
		{
			// Starts with neither a loaded nor an assigned value, which is what lets
			// ExceptionTypeId be set freely until ExceptionType is first read or written.
			this._ExceptionType = default(EntityRef<ExceptionType>);
		}
		
		/// <summary>
		/// The database assigns Id on insert and AutoSync.OnInsert copies it back into _Id
		/// afterwards, so a new object reads 0 until its insert is submitted. UpdateCheck.Never
		/// here and on every column keeps them out of the concurrency check, so an update finds the
		/// row by key alone and overwrites it.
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
				// The equality guard skips both events when the value is unchanged, so assigning
				// the current value never marks the entity as modified.
				if ((this._Id != value))
				{
					// PropertyChanging must come before the field changes so a tracking
					// DataContext can keep the original value; PropertyChanged follows the write
					// and names the property.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Feedback", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Feedback
		{
			get
			{
				return this._Feedback;
			}
			set
			{
				if ((this._Feedback != value))
				{
					this.SendPropertyChanging();
					this._Feedback = value;
					this.SendPropertyChanged("Feedback");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobExceptionTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> JobExceptionTypeId
		{
			get
			{
				return this._JobExceptionTypeId;
			}
			set
			{
				// Lifted comparison on nullable ints: null to null counts as equal and raises
				// nothing, while null to 3 counts as a change. This key has no association object,
				// so nothing guards it.
				if ((this._JobExceptionTypeId != value))
				{
					this.SendPropertyChanging();
					this._JobExceptionTypeId = value;
					this.SendPropertyChanged("JobExceptionTypeId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExceptionTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ExceptionTypeId
		{
			get
			{
				return this._ExceptionTypeId;
			}
			set
			{
				if ((this._ExceptionTypeId != value))
				{
					// Once ExceptionType has been loaded or assigned, the key can only change
					// through that property. For example, after ExceptionType is set to a type
					// with Id 4, setting ExceptionTypeId to 7 throws. Setting it to 4 fails the
					// equality test first and does nothing.
					if (this._ExceptionType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ExceptionTypeId = value;
					this.SendPropertyChanged("ExceptionTypeId");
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
				if ((this._Deleted != value))
				{
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long JobId
		{
			get
			{
				return this._JobId;
			}
			set
			{
				if ((this._JobId != value))
				{
					this.SendPropertyChanging();
					this._JobId = value;
					this.SendPropertyChanged("JobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobTypeId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int JobTypeId
		{
			get
			{
				return this._JobTypeId;
			}
			set
			{
				if ((this._JobTypeId != value))
				{
					this.SendPropertyChanging();
					this._JobTypeId = value;
					this.SendPropertyChanged("JobTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Joins ExceptionTypeId on this row to Id on ExceptionType; IsForeignKey marks this side
		/// as the one holding the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_JobException", Storage="_ExceptionType", ThisKey="ExceptionTypeId", OtherKey="Id", IsForeignKey=true)]
		public ExceptionType ExceptionType
		{
			get
			{
				return this._ExceptionType.Entity;
			}
			set
			{
				ExceptionType previousValue = this._ExceptionType.Entity;
				// The second test lets the assignment go ahead, even when it equals the current
				// value, if the reference was never loaded or assigned. This way, assigning null
				// or the same object still marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._ExceptionType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Entity is cleared before the old owner's collection is told, so if
						// Remove calls back into this setter, previousValue is then null and no
						// second removal runs.
						this._ExceptionType.Entity = null;
						previousValue.JobExceptions.Remove(this);
					}
					this._ExceptionType.Entity = value;
					if ((value != null))
					{
						value.JobExceptions.Add(this);
						// The key field is written directly, not through ExceptionTypeId, whose
						// setter would now throw because the reference has an assigned value. No
						// separate ExceptionTypeId change event is raised.
						this._ExceptionTypeId = value.Id;
					}
					else
					{
						// Clearing the reference also sets the key to null, so the row will be
						// saved with no exception type.
						this._ExceptionTypeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("ExceptionType");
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
				// A new args object carrying the property name is built for each notification,
				// unlike the shared one used for PropertyChanging.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
