/*
 * Maps a row of dbo.InvoiceRunTracker for LINQ to SQL: a run's company, date range, invoice id
 * range, run type, starting user and completion state, plus two child collections. Company is a
 * foreign-key reference held both as CompanyId and as _Company, with the same guard as in
 * InvoiceRunParam. The InvoiceRunParams and Invoices EntitySets are the other ends of associations
 * keyed on this Id. Their attach and detach callbacks set each child's InvoiceRunTracker property,
 * so adding or removing a child also updates the child's side.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.InvoiceRunTracker")]
	public partial class InvoiceRunTracker : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _CompanyId;
		
		private EntityRef<Company> _Company;
		
		private bool _Completed;
		
		private System.Nullable<System.DateTime> _CompletedDateTime;
		
		private System.Nullable<System.DateTime> _FromDate;
		
		private System.Nullable<long> _InvoiceEndId;
		
		/// <summary>
		/// Holds the parameters whose InvoiceRunTrackerId equals this Id, filled by the
		/// DataContext; membership changes run through attach_InvoiceRunParams and
		/// detach_InvoiceRunParams.
		/// </summary>
		private EntitySet<InvoiceRunParam> _InvoiceRunParams;
		
		private System.Nullable<long> _InvoiceStartId;
		
		/// <summary>
		/// Holds the invoices whose TrackerId equals this Id, kept in step through attach_Invoices
		/// and detach_Invoices.
		/// </summary>
		private EntitySet<Invoice> _Invoices;
		
		private string _RunType;
		
		private System.Nullable<System.DateTime> _ToDate;
		
		private string _UserStarted;
		
		public InvoiceRunTracker()
		{
			this._Company = default(EntityRef<Company>);
			// The callbacks are bound to these EntitySet instances here, once; the collection
			// setters call Assign rather than replacing the instances, so the callbacks stay in
			// place.
			this._InvoiceRunParams = new EntitySet<InvoiceRunParam>(new Action<InvoiceRunParam>(this.attach_InvoiceRunParams), new Action<InvoiceRunParam>(this.detach_InvoiceRunParams));
			this._Invoices = new EntitySet<Invoice>(new Action<Invoice>(this.attach_Invoices), new Action<Invoice>(this.detach_Invoices));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CompanyId
		{
			get
			{
				return this._CompanyId;
			}
			set
			{
				if ((this._CompanyId != value))
				{
					// Throws ForeignKeyReferenceAlreadyHasValueException once the Company
					// reference is loaded or assigned; after that, change the company through the
					// Company property so the id and the object stay matched.
					if (this._Company.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
				}
			}
		}
		
		/// <summary>
		/// Completed and CompletedDateTime are separate columns, and neither setter changes the
		/// other, so each has to be set on its own.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Completed", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Completed
		{
			get
			{
				return this._Completed;
			}
			set
			{
				if ((this._Completed != value))
				{
					this.SendPropertyChanging();
					this._Completed = value;
					this.SendPropertyChanged("Completed");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CompletedDateTime
		{
			get
			{
				return this._CompletedDateTime;
			}
			set
			{
				if ((this._CompletedDateTime != value))
				{
					this.SendPropertyChanging();
					this._CompletedDateTime = value;
					this.SendPropertyChanged("CompletedDateTime");
				}
			}
		}
		
		/// <summary>
		/// FromDate and ToDate are stored as given; nothing here checks that one comes before the
		/// other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> FromDate
		{
			get
			{
				return this._FromDate;
			}
			set
			{
				if ((this._FromDate != value))
				{
					this.SendPropertyChanging();
					this._FromDate = value;
					this.SendPropertyChanged("FromDate");
				}
			}
		}
		
		/// <summary>
		/// Stored independently of InvoiceStartId; nothing here orders the pair or checks it
		/// against the Invoices set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceEndId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> InvoiceEndId
		{
			get
			{
				return this._InvoiceEndId;
			}
			set
			{
				if ((this._InvoiceEndId != value))
				{
					this.SendPropertyChanging();
					this._InvoiceEndId = value;
					this.SendPropertyChanged("InvoiceEndId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceStartId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> InvoiceStartId
		{
			get
			{
				return this._InvoiceStartId;
			}
			set
			{
				if ((this._InvoiceStartId != value))
				{
					this.SendPropertyChanging();
					this._InvoiceStartId = value;
					this.SendPropertyChanged("InvoiceStartId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RunType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RunType
		{
			get
			{
				return this._RunType;
			}
			set
			{
				if ((this._RunType != value))
				{
					this.SendPropertyChanging();
					this._RunType = value;
					this.SendPropertyChanged("RunType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ToDate
		{
			get
			{
				return this._ToDate;
			}
			set
			{
				if ((this._ToDate != value))
				{
					this.SendPropertyChanging();
					this._ToDate = value;
					this.SendPropertyChanged("ToDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserStarted", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string UserStarted
		{
			get
			{
				return this._UserStarted;
			}
			set
			{
				if ((this._UserStarted != value))
				{
					this.SendPropertyChanging();
					this._UserStarted = value;
					this.SendPropertyChanged("UserStarted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_InvoiceRunTracker", Storage="_Company", ThisKey="CompanyId", OtherKey="Id", IsForeignKey=true)]
		public Company Company
		{
			get
			{
				return this._Company.Entity;
			}
			set
			{
				if ((this._Company.Entity != value))
				{
					this.SendPropertyChanging();
					this._Company.Entity = value;
					// Copies value.Id into the backing field at this moment, bypassing the guarded
					// CompanyId setter, which would throw now that the reference holds a value.
					// Null clears CompanyId to null, and only a Company change event is raised.
					if ((value != null))
					{
						this._CompanyId = value.Id;
					}
					else
					{
						this._CompanyId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Company");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="InvoiceRunTracker_InvoiceRunParam", Storage="_InvoiceRunParams", ThisKey="Id", OtherKey="InvoiceRunTrackerId")]
		public EntitySet<InvoiceRunParam> InvoiceRunParams
		{
			get
			{
				return this._InvoiceRunParams;
			}
			set
			{
				// Assign keeps the existing EntitySet and replaces its contents with the items in
				// value, so the attach and detach callbacks stay wired and run for the items moved
				// in and out.
				this._InvoiceRunParams.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="InvoiceRunTracker_Invoice", Storage="_Invoices", ThisKey="Id", OtherKey="TrackerId")]
		public EntitySet<Invoice> Invoices
		{
			get
			{
				return this._Invoices;
			}
			set
			{
				// Contents are replaced in place, as for InvoiceRunParams, and each added or
				// removed invoice passes through attach_Invoices or detach_Invoices.
				this._Invoices.Assign(value);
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
		
		private void attach_InvoiceRunParams(InvoiceRunParam entity)
		{
			// Raises this tracker's PropertyChanging before the child changes, so the tracker is
			// also seen as modified; setting the child's InvoiceRunTracker then copies this Id
			// into the child's key.
			this.SendPropertyChanging();
			entity.InvoiceRunTracker = this;
		}
		
		private void detach_InvoiceRunParams(InvoiceRunParam entity)
		{
			this.SendPropertyChanging();
			// Setting the reference to null also sets the parameter's InvoiceRunTrackerId to null,
			// which leaves the row with no tracker; the row is not deleted.
			entity.InvoiceRunTracker = null;
		}
		
		private void attach_Invoices(Invoice entity)
		{
			this.SendPropertyChanging();
			// Points the invoice back at this tracker through its InvoiceRunTracker property,
			// after first announcing a change on this tracker.
			entity.InvoiceRunTracker = this;
		}
		
		private void detach_Invoices(Invoice entity)
		{
			this.SendPropertyChanging();
			entity.InvoiceRunTracker = null;
		}
	}
}
