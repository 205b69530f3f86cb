/*
 * Maps a row of dbo.InvoiceRunParam for LINQ to SQL: a key/value string pair with creation
 * details, optionally tied to one InvoiceRunTracker. The tie is kept twice, as the nullable
 * InvoiceRunTrackerId column and as the _InvoiceRunTracker reference, and the two setters keep
 * them matching. Once the reference is loaded or assigned, the id can only change through the
 * InvoiceRunTracker property. A tracker adding or removing this parameter from its
 * InvoiceRunParams set also ends up calling that property.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.InvoiceRunParam")]
	public partial class InvoiceRunParam : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _InvoiceRunTrackerId;
		
		/// <summary>
		/// Holds the tracker object lazily. HasLoadedOrAssignedValue turns true once the
		/// DataContext loads it or code assigns it, and that flag decides whether the id setter may
		/// still run.
		/// </summary>
		private EntityRef<InvoiceRunTracker> _InvoiceRunTracker;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _Key;
		
		private string _Value;
		
		public InvoiceRunParam()
		{
			// Starts with no loaded or assigned tracker, so InvoiceRunTrackerId can be set
			// directly until the reference is touched.
			this._InvoiceRunTracker = default(EntityRef<InvoiceRunTracker>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceRunTrackerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> InvoiceRunTrackerId
		{
			get
			{
				return this._InvoiceRunTrackerId;
			}
			set
			{
				if ((this._InvoiceRunTrackerId != value))
				{
					// Changing only the id while a tracker object is held would leave the two out
					// of step, so this throws ForeignKeyReferenceAlreadyHasValueException instead.
					// Setting the same id again returns before reaching this check.
					if (this._InvoiceRunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._InvoiceRunTrackerId = value;
					this.SendPropertyChanged("InvoiceRunTrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="InvoiceRunTracker_InvoiceRunParam", Storage="_InvoiceRunTracker", ThisKey="InvoiceRunTrackerId", OtherKey="Id", IsForeignKey=true)]
		public InvoiceRunTracker InvoiceRunTracker
		{
			get
			{
				return this._InvoiceRunTracker.Entity;
			}
			set
			{
				if ((this._InvoiceRunTracker.Entity != value))
				{
					this.SendPropertyChanging();
					this._InvoiceRunTracker.Entity = value;
					// Writes the backing field directly rather than through InvoiceRunTrackerId,
					// whose guard would throw now that the reference holds a value, so only an
					// InvoiceRunTracker change event is raised. The Id is read at this moment: a
					// tracker with Id 7 gives 7, a tracker not yet inserted gives 0, and null
					// clears the column to null.
					if ((value != null))
					{
						this._InvoiceRunTrackerId = value.Id;
					}
					else
					{
						this._InvoiceRunTrackerId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("InvoiceRunTracker");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Key", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Key
		{
			get
			{
				return this._Key;
			}
			set
			{
				if ((this._Key != value))
				{
					this.SendPropertyChanging();
					this._Key = value;
					this.SendPropertyChanged("Key");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this.SendPropertyChanging();
					this._Value = value;
					this.SendPropertyChanged("Value");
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
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
