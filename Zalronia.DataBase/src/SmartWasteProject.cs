/*
 * Maps one row of dbo.SmartWasteProject for LINQ to SQL. A project has an identity key, an
 * optional link to a SmartWasteCompany, a set of SmartWasteProjectAddress children, and many
 * descriptive text columns. Every scalar setter follows the same sequence (compare, raise
 * PropertyChanging, write, raise PropertyChanged) so a change tracker can copy the old state
 * before a field changes. The company side is a one-way reference that keeps SmartWasteCompanyId
 * in step with the assigned company. The address side is an EntitySet whose attach and detach
 * callbacks set each address's SmartWasteProject back-reference as items are added or removed.
 * Most descriptive values, including start and end dates and floor areas, are held as strings;
 * only Created and LastModified are typed DateTime.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SmartWasteProject")]
	public partial class SmartWasteProject : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared args with an empty name, so PropertyChanging tells listeners only that this
		/// project is about to change, never which member, and needs no allocation per set.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Plain key column for the company. Once _SmartWasteCompany has been loaded or assigned,
		/// only the SmartWasteCompany property may change this value.
		/// </summary>
		private System.Nullable<int> _SmartWasteCompanyId;
		
		private EntityRef<SmartWasteCompany> _SmartWasteCompany;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		/// <summary>
		/// ProjectId is a text column separate from the integer identity Id, and nothing in this
		/// class ties the two together.
		/// </summary>
		private string _ProjectId;
		
		private string _Reference;
		
		/// <summary>
		/// Holds the addresses whose SmartWasteProjectId equals this Id. It is built in the
		/// constructor with callbacks, so changes to its membership also update each address.
		/// </summary>
		private EntitySet<SmartWasteProjectAddress> _SmartWasteProjectAddresses;
		
		private string _Name;
		
		private string _Postcode;
		
		/// <summary>
		/// LocationId has no association attribute, so its setter never throws and setting it loads
		/// nothing. Location is an independent text column that is not kept in step with it.
		/// </summary>
		private System.Nullable<int> _LocationId;
		
		private string _Location;
		
		private string _BreeamScheme;
		
		private string _Classification;
		
		private string _ClientType;
		
		private string _ConstructionType;
		
		private string _ContractualAgreement;
		
		private string _DescriptionOfSiteLocation;
		
		/// <summary>
		/// Start and end dates are NVarChar(MAX) strings, not DateTime, so the database orders and
		/// compares them as text and any parsing falls to callers.
		/// </summary>
		private string _EndDate;
		
		private string _EnvironmentalManager;
		
		private string _FloorArea;
		
		private string _ProjectEnvironmentChampion;
		
		private string _ProjectType;
		
		private string _ProjectUseClass;
		
		private string _ProjectValue;
		
		private string _SiteManager;
		
		/// <summary>
		/// These four SmartWaste audit values are strings kept apart from the typed Created and
		/// LastModified pair; setting one never updates the other.
		/// </summary>
		private string _SmartWasteCreated;
		
		private string _SmartWasteCreatedBy;
		
		private string _SmartWasteLastModified;
		
		private string _SmartWasteLastModifiedBy;
		
		private string _SmartWasteProjectType;
		
		private string _StartDate;
		
		private string _TotalFloorArea;
		
		/// <summary>
		/// The three flags map to Bit NOT NULL columns, so a new project writes false for each
		/// unless a caller sets it.
		/// </summary>
		private bool _Archived;
		
		private bool _LinkedProject;
		
		private bool _TestProject;
		
		public SmartWasteProject()
		{
			this._SmartWasteCompany = default(EntityRef<SmartWasteCompany>);
			// The EntitySet must exist before any row is read or any child is added. Passing
			// attach and detach here is what makes Add and Remove on the set update each child's
			// back-reference.
			this._SmartWasteProjectAddresses = new EntitySet<SmartWasteProjectAddress>(new Action<SmartWasteProjectAddress>(this.attach_SmartWasteProjectAddresses), new Action<SmartWasteProjectAddress>(this.detach_SmartWasteProjectAddresses));
		}
		
		/// <summary>
		/// Id comes from the database identity, and AutoSync.OnInsert writes it back after insert,
		/// so a project not yet submitted reads 0.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteCompanyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SmartWasteCompanyId
		{
			get
			{
				return this._SmartWasteCompanyId;
			}
			set
			{
				if ((this._SmartWasteCompanyId != value))
				{
					// Throws once the company reference is loaded or assigned, because the raw key
					// and the reference would otherwise disagree; set or clear SmartWasteCompany
					// instead.
					if (this._SmartWasteCompany.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SmartWasteCompanyId = value;
					this.SendPropertyChanged("SmartWasteCompanyId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SmartWasteCompany_SmartWasteProject", Storage="_SmartWasteCompany", ThisKey="SmartWasteCompanyId", OtherKey="Id", IsForeignKey=true)]
		public SmartWasteCompany SmartWasteCompany
		{
			get
			{
				return this._SmartWasteCompany.Entity;
			}
			set
			{
				// This setter touches no collection on the company and runs only when the entity
				// differs; reading Entity may trigger a deferred load when the project came from a
				// DataContext. On a new project with SmartWasteCompanyId 7 and no company
				// assigned, setting SmartWasteCompany to null finds Entity already null, so it
				// returns and the key stays 7.
				if ((this._SmartWasteCompany.Entity != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteCompany.Entity = value;
					if ((value != null))
					{
						// The key is copied from the company's current Id by a direct field write.
						// This bypasses the key setter's guard, and no SmartWasteCompanyId change
						// event is raised.
						this._SmartWasteCompanyId = value.Id;
					}
					else
					{
						this._SmartWasteCompanyId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("SmartWasteCompany");
				}
			}
		}
		
		/// <summary>
		/// Nothing in this class stamps Created or LastModified, so they stay null unless a caller
		/// sets them.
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
		
		/// <summary>
		/// Setting Deleted changes only this column; nothing here removes the row or detaches its
		/// addresses.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProjectId
		{
			get
			{
				return this._ProjectId;
			}
			set
			{
				// String inequality compares by value, so assigning an equal but distinct string
				// instance raises no events and marks nothing as changed; the same holds for every
				// string setter in this class.
				if ((this._ProjectId != value))
				{
					this.SendPropertyChanging();
					this._ProjectId = value;
					this.SendPropertyChanged("ProjectId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reference", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Reference
		{
			get
			{
				return this._Reference;
			}
			set
			{
				if ((this._Reference != value))
				{
					this.SendPropertyChanging();
					this._Reference = value;
					this.SendPropertyChanged("Reference");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SmartWasteProject_SmartWasteProjectAddress", Storage="_SmartWasteProjectAddresses", ThisKey="Id", OtherKey="SmartWasteProjectId")]
		public EntitySet<SmartWasteProjectAddress> SmartWasteProjectAddresses
		{
			get
			{
				return this._SmartWasteProjectAddresses;
			}
			set
			{
				// Assign replaces the set's contents with the given items, running detach for
				// addresses removed and attach for those added. The field itself is never swapped,
				// which keeps the callbacks wired.
				this._SmartWasteProjectAddresses.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Postcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Postcode
		{
			get
			{
				return this._Postcode;
			}
			set
			{
				if ((this._Postcode != value))
				{
					this.SendPropertyChanging();
					this._Postcode = value;
					this.SendPropertyChanged("Postcode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LocationId
		{
			get
			{
				return this._LocationId;
			}
			set
			{
				if ((this._LocationId != value))
				{
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Location", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Location
		{
			get
			{
				return this._Location;
			}
			set
			{
				if ((this._Location != value))
				{
					this.SendPropertyChanging();
					this._Location = value;
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BreeamScheme", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BreeamScheme
		{
			get
			{
				return this._BreeamScheme;
			}
			set
			{
				if ((this._BreeamScheme != value))
				{
					this.SendPropertyChanging();
					this._BreeamScheme = value;
					this.SendPropertyChanged("BreeamScheme");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Classification", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Classification
		{
			get
			{
				return this._Classification;
			}
			set
			{
				if ((this._Classification != value))
				{
					this.SendPropertyChanging();
					this._Classification = value;
					this.SendPropertyChanged("Classification");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ClientType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ClientType
		{
			get
			{
				return this._ClientType;
			}
			set
			{
				if ((this._ClientType != value))
				{
					this.SendPropertyChanging();
					this._ClientType = value;
					this.SendPropertyChanged("ClientType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConstructionType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ConstructionType
		{
			get
			{
				return this._ConstructionType;
			}
			set
			{
				if ((this._ConstructionType != value))
				{
					this.SendPropertyChanging();
					this._ConstructionType = value;
					this.SendPropertyChanged("ConstructionType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractualAgreement", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContractualAgreement
		{
			get
			{
				return this._ContractualAgreement;
			}
			set
			{
				if ((this._ContractualAgreement != value))
				{
					this.SendPropertyChanging();
					this._ContractualAgreement = value;
					this.SendPropertyChanged("ContractualAgreement");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DescriptionOfSiteLocation", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DescriptionOfSiteLocation
		{
			get
			{
				return this._DescriptionOfSiteLocation;
			}
			set
			{
				if ((this._DescriptionOfSiteLocation != value))
				{
					this.SendPropertyChanging();
					this._DescriptionOfSiteLocation = value;
					this.SendPropertyChanged("DescriptionOfSiteLocation");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndDate", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EndDate
		{
			get
			{
				return this._EndDate;
			}
			set
			{
				if ((this._EndDate != value))
				{
					this.SendPropertyChanging();
					this._EndDate = value;
					this.SendPropertyChanged("EndDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnvironmentalManager", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EnvironmentalManager
		{
			get
			{
				return this._EnvironmentalManager;
			}
			set
			{
				if ((this._EnvironmentalManager != value))
				{
					this.SendPropertyChanging();
					this._EnvironmentalManager = value;
					this.SendPropertyChanged("EnvironmentalManager");
				}
			}
		}
		
		/// <summary>
		/// Both floor-area values are free text, and no conversion or check links FloorArea to
		/// TotalFloorArea.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FloorArea", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FloorArea
		{
			get
			{
				return this._FloorArea;
			}
			set
			{
				if ((this._FloorArea != value))
				{
					this.SendPropertyChanging();
					this._FloorArea = value;
					this.SendPropertyChanged("FloorArea");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectEnvironmentChampion", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProjectEnvironmentChampion
		{
			get
			{
				return this._ProjectEnvironmentChampion;
			}
			set
			{
				if ((this._ProjectEnvironmentChampion != value))
				{
					this.SendPropertyChanging();
					this._ProjectEnvironmentChampion = value;
					this.SendPropertyChanged("ProjectEnvironmentChampion");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProjectType
		{
			get
			{
				return this._ProjectType;
			}
			set
			{
				if ((this._ProjectType != value))
				{
					this.SendPropertyChanging();
					this._ProjectType = value;
					this.SendPropertyChanged("ProjectType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectUseClass", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProjectUseClass
		{
			get
			{
				return this._ProjectUseClass;
			}
			set
			{
				if ((this._ProjectUseClass != value))
				{
					this.SendPropertyChanging();
					this._ProjectUseClass = value;
					this.SendPropertyChanged("ProjectUseClass");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectValue", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProjectValue
		{
			get
			{
				return this._ProjectValue;
			}
			set
			{
				if ((this._ProjectValue != value))
				{
					this.SendPropertyChanging();
					this._ProjectValue = value;
					this.SendPropertyChanged("ProjectValue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteManager", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SiteManager
		{
			get
			{
				return this._SiteManager;
			}
			set
			{
				if ((this._SiteManager != value))
				{
					this.SendPropertyChanging();
					this._SiteManager = value;
					this.SendPropertyChanged("SiteManager");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteCreated", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SmartWasteCreated
		{
			get
			{
				return this._SmartWasteCreated;
			}
			set
			{
				if ((this._SmartWasteCreated != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteCreated = value;
					this.SendPropertyChanged("SmartWasteCreated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteCreatedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SmartWasteCreatedBy
		{
			get
			{
				return this._SmartWasteCreatedBy;
			}
			set
			{
				if ((this._SmartWasteCreatedBy != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteCreatedBy = value;
					this.SendPropertyChanged("SmartWasteCreatedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteLastModified", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SmartWasteLastModified
		{
			get
			{
				return this._SmartWasteLastModified;
			}
			set
			{
				if ((this._SmartWasteLastModified != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteLastModified = value;
					this.SendPropertyChanged("SmartWasteLastModified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteLastModifiedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SmartWasteLastModifiedBy
		{
			get
			{
				return this._SmartWasteLastModifiedBy;
			}
			set
			{
				if ((this._SmartWasteLastModifiedBy != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteLastModifiedBy = value;
					this.SendPropertyChanged("SmartWasteLastModifiedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteProjectType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SmartWasteProjectType
		{
			get
			{
				return this._SmartWasteProjectType;
			}
			set
			{
				if ((this._SmartWasteProjectType != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteProjectType = value;
					this.SendPropertyChanged("SmartWasteProjectType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartDate", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string StartDate
		{
			get
			{
				return this._StartDate;
			}
			set
			{
				if ((this._StartDate != value))
				{
					this.SendPropertyChanging();
					this._StartDate = value;
					this.SendPropertyChanged("StartDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalFloorArea", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TotalFloorArea
		{
			get
			{
				return this._TotalFloorArea;
			}
			set
			{
				if ((this._TotalFloorArea != value))
				{
					this.SendPropertyChanging();
					this._TotalFloorArea = value;
					this.SendPropertyChanged("TotalFloorArea");
				}
			}
		}
		
		/// <summary>
		/// Archived, LinkedProject and TestProject are independent flags; setting one never changes
		/// Deleted or the others.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Archived", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Archived
		{
			get
			{
				return this._Archived;
			}
			set
			{
				if ((this._Archived != value))
				{
					this.SendPropertyChanging();
					this._Archived = value;
					this.SendPropertyChanged("Archived");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LinkedProject", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool LinkedProject
		{
			get
			{
				return this._LinkedProject;
			}
			set
			{
				if ((this._LinkedProject != value))
				{
					this.SendPropertyChanging();
					this._LinkedProject = value;
					this.SendPropertyChanged("LinkedProject");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TestProject", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool TestProject
		{
			get
			{
				return this._TestProject;
			}
			set
			{
				if ((this._TestProject != value))
				{
					this.SendPropertyChanging();
					this._TestProject = value;
					this.SendPropertyChanged("TestProject");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called at the top of every setter and in both EntitySet callbacks. The null check means
		/// an entity with no subscriber pays only the test.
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
				// A new args object is created per call so the property name travels with it,
				// unlike the shared changing args.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when an address is added to the set. SendPropertyChanging comes first so a tracker
		/// can record this project, and then the address's SmartWasteProject property is given this
		/// project.
		/// </summary>
		private void attach_SmartWasteProjectAddresses(SmartWasteProjectAddress entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteProject = this;
		}
		
		private void detach_SmartWasteProjectAddresses(SmartWasteProjectAddress entity)
		{
			// Runs when an address is removed. The project announces a change first, then sets the
			// address's SmartWasteProject to null, so the address no longer points at this project
			// through that property.
			this.SendPropertyChanging();
			entity.SmartWasteProject = null;
		}
	}
}
