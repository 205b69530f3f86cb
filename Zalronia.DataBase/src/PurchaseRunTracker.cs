/*
 * Maps one row of dbo.PurchaseRunTracker, which sits between a Company on one side and a set of
 * Invoices on the other, plus Completed, RunType and UpToDate columns. The Company link is held
 * both as the CompanyId key and as an EntityRef, with the same guard that stops the key changing
 * once the reference is loaded or assigned. The Invoices collection is an EntitySet whose attach
 * and detach callbacks set each invoice's PurchaseRunTracker to this tracker or to null. The
 * constructor has to create that EntitySet with its callbacks before any invoice is added, or the
 * two sides would not be kept in step.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PurchaseRunTracker")]
	public partial class PurchaseRunTracker : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Long rather than int because the column is BigInt; the related Invoice rows match on it
		/// through PurchaseRunTrackerId.
		/// </summary>
		private long _Id;
		
		private System.Nullable<int> _CompanyId;
		
		private EntityRef<Company> _Company;
		
		private bool _Completed;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private EntitySet<Invoice> _Invoices;
		
		private string _RunType;
		
		private System.Nullable<System.DateTime> _UpToDate;
		
		public PurchaseRunTracker()
		{
			// Default reference, so HasLoadedOrAssignedValue starts false and CompanyId can be set
			// directly on a new tracker.
			this._Company = default(EntityRef<Company>);
			// The callbacks run whenever an invoice is added to or removed from the set, and keep
			// each invoice's back-reference pointing here.
			this._Invoices = new EntitySet<Invoice>(new Action<Invoice>(this.attach_Invoices), new Action<Invoice>(this.detach_Invoices));
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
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
					// Changing only the key after a Company has been loaded or assigned would
					// split key and object, so this throws; assign Company instead.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_PurchaseRunTracker", Storage="_Company", ThisKey="CompanyId", OtherKey="Id", IsForeignKey=true)]
		public Company Company
		{
			get
			{
				return this._Company.Entity;
			}
			set
			{
				Company previousValue = this._Company.Entity;
				// Proceeds on a different company, or on an untouched reference so that assigning
				// null still marks it assigned.
				if (((previousValue != value) 
							|| (this._Company.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// Unlike PurchaseOrder.Supplier, no collection on Company is updated here;
					// only the reference and CompanyId change.
					if ((previousValue != null))
					{
						this._Company.Entity = null;
					}
					this._Company.Entity = value;
					if ((value != null))
					{
						// The key follows the object: a company with Id 3 leaves CompanyId at 3,
						// and null leaves it null.
						this._CompanyId = value.Id;
					}
					else
					{
						this._CompanyId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Company");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, so a new tracker is saved with false until Completed is set.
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
		
		/// <summary>
		/// Nullable; null to null is not a change and raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UpToDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> UpToDate
		{
			get
			{
				return this._UpToDate;
			}
			set
			{
				if ((this._UpToDate != value))
				{
					this.SendPropertyChanging();
					this._UpToDate = value;
					this.SendPropertyChanged("UpToDate");
				}
			}
		}
		
		/// <summary>
		/// One-to-many from this Id to Invoice.PurchaseRunTrackerId; adding or removing invoices
		/// here goes through the callbacks below.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PurchaseRunTracker_Invoice", Storage="_Invoices", ThisKey="Id", OtherKey="PurchaseRunTrackerId")]
		public EntitySet<Invoice> Invoices
		{
			get
			{
				return this._Invoices;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than the set itself, so
				// the attach and detach callbacks run for each invoice that enters or leaves.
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
		
		/// <summary>
		/// Raises PropertyChanging on this tracker so a DataContext notes the change, then points
		/// the added invoice at this tracker.
		/// </summary>
		private void attach_Invoices(Invoice entity)
		{
			this.SendPropertyChanging();
			entity.PurchaseRunTracker = this;
		}
		
		/// <summary>
		/// Mirrors attach_Invoices: raises PropertyChanging on this tracker, then clears the
		/// removed invoice's PurchaseRunTracker.
		/// </summary>
		private void detach_Invoices(Invoice entity)
		{
			this.SendPropertyChanging();
			entity.PurchaseRunTracker = null;
		}
	}
}
