/*
 * Maps a dbo.SelfBillRunTracker row for LINQ to SQL: an identity Id, a run type, creation time and
 * creator, an UpToDate date, and an optional Company link. The link is held as CompanyId and as a
 * Company reference. Setters skip equal values and raise PropertyChanging before each write and
 * PropertyChanged after it. Changing Company rewrites CompanyId. A direct CompanyId write is
 * refused once the reference is loaded or assigned, so the pair cannot drift apart. Unlike the
 * two-way links elsewhere, the Company setter touches no collection on the Company side.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SelfBillRunTracker")]
	public partial class SelfBillRunTracker : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _CompanyId;
		
		private EntityRef<Company> _Company;
		
		private string _RunType;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _UpToDate;
		
		public SelfBillRunTracker()
		{
			this._Company = default(EntityRef<Company>);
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
					// Once Company is loaded or assigned, this throws
					// ForeignKeyReferenceAlreadyHasValueException. The key must then be changed by
					// assigning Company.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_SelfBillRunTracker", Storage="_Company", ThisKey="CompanyId", OtherKey="Id", IsForeignKey=true)]
		public Company Company
		{
			get
			{
				return this._Company.Entity;
			}
			set
			{
				// Only the current entity is compared, and reading it may first load the Company.
				// Assigning the same Company, or null while none is set, changes nothing and
				// raises no events.
				if ((this._Company.Entity != value))
				{
					this.SendPropertyChanging();
					// Only the reference and CompanyId are updated here; no collection on the
					// Company object is added to or removed from.
					this._Company.Entity = value;
					if ((value != null))
					{
						// The key mirrors the assigned Company; a Company with Id 3 sets CompanyId
						// to 3.
						this._CompanyId = value.Id;
					}
					else
					{
						// Clearing Company clears the key to null, so the row is saved with no
						// company.
						this._CompanyId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Company");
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
		
		/// <summary>
		/// The column holds at most 50 characters, unlike the NVarChar(MAX) RunType. The setter
		/// itself does not check length.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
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
		/// A nullable date stored as given; the setter sets no bounds and does not compare it with
		/// Created.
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Raised with the shared empty-named arguments before any field is written.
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
