/*
 * Maps one row of the dbo.Bin table to an object that LINQ to SQL can track, with one property for
 * each column and one for each related row or set of rows. Every setter follows the same order: it
 * returns if the value is unchanged, raises PropertyChanging, stores the field, then raises
 * PropertyChanged, so a DataContext watching these events can record original values before the
 * first edit. Foreign-key ids and their EntityRef fields are kept in step: the reference setters
 * write the id field directly, and the id setters refuse to run once the reference holds an
 * entity. Adding or removing a Collection in Collections also sets or clears that Collection's
 * Bin.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Bin")]
	public partial class Bin : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance serves every PropertyChanging event, for all Bin objects. Its
		/// property name is empty, so a listener learns that some property of this object is about
		/// to change, but not which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Filled in by the database on insert (see the Id column mapping); it is zero for a Bin
		/// that has not been saved yet.
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// Raw foreign key behind Location. While _Location is loaded or assigned, it is changed
		/// only through the Location setter.
		/// </summary>
		private System.Nullable<int> _LocationId;
		
		private EntityRef<Location> _Location;
		
		/// <summary>
		/// Built with no attach or detach callbacks, unlike _Collections. Adding a ScheduleLegBin
		/// here therefore does not set any back-reference on that ScheduleLegBin from this class.
		/// </summary>
		private EntitySet<ScheduleLegBin> _ScheduleLegBins;
		
		private bool _Active;
		
		private System.Nullable<int> _AddressId;
		
		private EntityRef<Address> _Address;
		
		private string _AssetNumber;
		
		private bool _Assisted;
		
		private EntitySet<Collection> _Collections;
		
		/// <summary>
		/// Holds DateTime.MinValue until set. That value is earlier than the SQL DateTime type can
		/// store, so Created must be given a value before the row is inserted.
		/// </summary>
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private bool _CustomerSupplied;
		
		private bool _Deleted;
		
		private string _ExternalReference;
		
		private bool _Highlight;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedUser;
		
		private string _Notes;
		
		private System.Nullable<int> _ProductId;
		
		private EntityRef<Product> _Product;
		
		private EntitySet<ProductContract> _ProductContracts;
		
		private string _RFID;
		
		private System.Nullable<System.DateTime> _RFIDAssignedDate;
		
		private System.Nullable<int> _StatusId;
		
		private System.Nullable<int> _WasteTypeId;
		
		private System.Nullable<int> _SuspensionByDateId;
		
		private EntityRef<SuspensionByDate> _SuspensionByDate;
		
		/// <summary>
		/// The EntityRef fields start as default structs with nothing loaded or assigned, which is
		/// the state the foreign-key id setters check. Only Collections gets callbacks, so only
		/// that set keeps the child's Bin reference in step.
		/// </summary>
		public Bin()
		{
			this._Location = default(EntityRef<Location>);
			this._ScheduleLegBins = new EntitySet<ScheduleLegBin>();
			this._Address = default(EntityRef<Address>);
			this._Collections = new EntitySet<Collection>(new Action<Collection>(this.attach_Collections), new Action<Collection>(this.detach_Collections));
			this._Product = default(EntityRef<Product>);
			this._ProductContracts = new EntitySet<ProductContract>();
			this._SuspensionByDate = default(EntityRef<SuspensionByDate>);
		}
		
		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert means the identity value is read back into _Id
		/// after insert. UpdateCheck.Never, used on every column here, leaves all columns out of
		/// the optimistic concurrency check when an update is sent.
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
				// Assigning the value a property already holds raises no events. Therefore the
				// DataContext does not see an assignment as an edit unless the value differs.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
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
				// For Nullable<int>, null equals null and null differs from any number. Setting
				// null over null does nothing, while setting 5 over null goes on to the reference
				// check.
				if ((this._LocationId != value))
				{
					// Once Location has been loaded or assigned, changing the raw id would leave
					// it out of step with the entity, so the setter throws instead. In that state,
					// change Location itself, which updates _LocationId.
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Active", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Active
		{
			get
			{
				return this._Active;
			}
			set
			{
				if ((this._Active != value))
				{
					this.SendPropertyChanging();
					this._Active = value;
					this.SendPropertyChanged("Active");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					if (this._Address.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AssetNumber", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AssetNumber
		{
			get
			{
				return this._AssetNumber;
			}
			set
			{
				// String != compares characters, not references, so assigning an equal copy of the
				// current text raises no events.
				if ((this._AssetNumber != value))
				{
					this.SendPropertyChanging();
					this._AssetNumber = value;
					this.SendPropertyChanged("AssetNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Assisted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Assisted
		{
			get
			{
				return this._Assisted;
			}
			set
			{
				if ((this._Assisted != value))
				{
					this.SendPropertyChanging();
					this._Assisted = value;
					this.SendPropertyChanged("Assisted");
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
				// DateTime equality compares ticks only. A value that differs from the stored one
				// only in Kind counts as unchanged and is not stored.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerSupplied", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CustomerSupplied
		{
			get
			{
				return this._CustomerSupplied;
			}
			set
			{
				if ((this._CustomerSupplied != value))
				{
					this.SendPropertyChanging();
					this._CustomerSupplied = value;
					this.SendPropertyChanged("CustomerSupplied");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalReference", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalReference
		{
			get
			{
				return this._ExternalReference;
			}
			set
			{
				if ((this._ExternalReference != value))
				{
					this.SendPropertyChanging();
					this._ExternalReference = value;
					this.SendPropertyChanged("ExternalReference");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Highlight", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Highlight
		{
			get
			{
				return this._Highlight;
			}
			set
			{
				if ((this._Highlight != value))
				{
					this.SendPropertyChanging();
					this._Highlight = value;
					this.SendPropertyChanged("Highlight");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime column. Null and a value always compare unequal, so clearing a set
		/// date raises both events.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedUser
		{
			get
			{
				return this._LastModifiedUser;
			}
			set
			{
				if ((this._LastModifiedUser != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedUser = value;
					this.SendPropertyChanged("LastModifiedUser");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Notes
		{
			get
			{
				return this._Notes;
			}
			set
			{
				if ((this._Notes != value))
				{
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RFID", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RFID
		{
			get
			{
				return this._RFID;
			}
			set
			{
				if ((this._RFID != value))
				{
					this.SendPropertyChanging();
					this._RFID = value;
					this.SendPropertyChanged("RFID");
				}
			}
		}
		
		/// <summary>
		/// Stored on its own, separate from RFID; setting RFID leaves this date as it was.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RFIDAssignedDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> RFIDAssignedDate
		{
			get
			{
				return this._RFIDAssignedDate;
			}
			set
			{
				if ((this._RFIDAssignedDate != value))
				{
					this.SendPropertyChanging();
					this._RFIDAssignedDate = value;
					this.SendPropertyChanged("RFIDAssignedDate");
				}
			}
		}
		
		/// <summary>
		/// Unlike LocationId or ProductId, StatusId and WasteTypeId have no EntityRef field in this
		/// class. Their setters have no reference check and can be changed at any time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> StatusId
		{
			get
			{
				return this._StatusId;
			}
			set
			{
				if ((this._StatusId != value))
				{
					this.SendPropertyChanging();
					this._StatusId = value;
					this.SendPropertyChanged("StatusId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteTypeId
		{
			get
			{
				return this._WasteTypeId;
			}
			set
			{
				if ((this._WasteTypeId != value))
				{
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SuspensionByDateId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SuspensionByDateId
		{
			get
			{
				return this._SuspensionByDateId;
			}
			set
			{
				if ((this._SuspensionByDateId != value))
				{
					if (this._SuspensionByDate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SuspensionByDateId = value;
					this.SendPropertyChanged("SuspensionByDateId");
				}
			}
		}
		
		/// <summary>
		/// Two-way association: the setter updates this Bin's reference and id, and also the Bins
		/// set of the old and new Location.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_Bin", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
		public Location Location
		{
			get
			{
				return this._Location.Entity;
			}
			set
			{
				Location previousValue = this._Location.Entity;
				// The second test lets the assignment run even when the value equals the current
				// entity, as long as the reference has never been loaded or assigned. For example,
				// assigning null on a new Bin still marks the reference as assigned and sets
				// _LocationId to null.
				if (((previousValue != value) 
							|| (this._Location.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the Bin is removed from the old
						// Location's Bins. If that removal calls back into this setter, the
						// previous value is then already null.
						this._Location.Entity = null;
						previousValue.Bins.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.Bins.Add(this);
						// The id is written to the field, not to LocationId, because that setter
						// would throw now that the reference has a value. Only a "Location" change
						// event is raised; no separate event is raised for LocationId.
						this._LocationId = value.Id;
					}
					else
					{
						// Assigning null clears the foreign key to null as well. After
						// SubmitChanges, the row's LocationId column is empty.
						this._LocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		/// <summary>
		/// Rows in ScheduleLegBin whose BinId equals this Bin's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bin_ScheduleLegBin", Storage="_ScheduleLegBins", ThisKey="Id", OtherKey="BinId")]
		public EntitySet<ScheduleLegBin> ScheduleLegBins
		{
			get
			{
				return this._ScheduleLegBins;
			}
			set
			{
				// Assign replaces the set's contents with the given sequence rather than replacing
				// the EntitySet object, so the mapped Storage field stays the same instance.
				this._ScheduleLegBins.Assign(value);
			}
		}
		
		/// <summary>
		/// One-way association: unlike Location, this setter changes only this Bin's reference and
		/// AddressId, and touches no collection on Address.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Bin", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				if ((this._Address.Entity != value))
				{
					this.SendPropertyChanging();
					this._Address.Entity = value;
					if ((value != null))
					{
						// Takes the Address's Id at the moment of assignment. An Address that has
						// not been inserted yet still has Id 0 at this point.
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// Rows in Collection whose BinId equals this Bin's Id. Changes to this set run
		/// attach_Collections or detach_Collections.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bin_Collection", Storage="_Collections", ThisKey="Id", OtherKey="BinId")]
		public EntitySet<Collection> Collections
		{
			get
			{
				return this._Collections;
			}
			set
			{
				this._Collections.Assign(value);
			}
		}
		
		/// <summary>
		/// Same one-way pattern as Address: it sets _Product and _ProductId together, so
		/// ProductId's setter will throw from then on.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_Bin", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				if ((this._Product.Entity != value))
				{
					this.SendPropertyChanging();
					this._Product.Entity = value;
					if ((value != null))
					{
						this._ProductId = value.Id;
					}
					else
					{
						this._ProductId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		/// <summary>
		/// Built without callbacks; adding a ProductContract here does not set anything on that
		/// ProductContract from this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bin_ProductContract", Storage="_ProductContracts", ThisKey="Id", OtherKey="BinId")]
		public EntitySet<ProductContract> ProductContracts
		{
			get
			{
				return this._ProductContracts;
			}
			set
			{
				this._ProductContracts.Assign(value);
			}
		}
		
		/// <summary>
		/// Assigning a SuspensionByDate copies its Id into _SuspensionByDateId. Assigning null
		/// clears both the reference and the id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SuspensionByDate_Bin", Storage="_SuspensionByDate", ThisKey="SuspensionByDateId", OtherKey="Id", IsForeignKey=true)]
		public SuspensionByDate SuspensionByDate
		{
			get
			{
				return this._SuspensionByDate.Entity;
			}
			set
			{
				if ((this._SuspensionByDate.Entity != value))
				{
					this.SendPropertyChanging();
					this._SuspensionByDate.Entity = value;
					if ((value != null))
					{
						this._SuspensionByDateId = value.Id;
					}
					else
					{
						this._SuspensionByDateId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("SuspensionByDate");
				}
			}
		}
		
		/// <summary>
		/// Listened to by a DataContext that tracks this object; it fires before each field is
		/// overwritten.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Shared by every setter and by the collection callbacks. Always sends the same
		/// empty-named arguments instead of the property name.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds new arguments each time, carrying the name of the changed property or
		/// association.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a Collection is added to Collections. It raises this Bin's PropertyChanging,
		/// then points the Collection's Bin at this object, so both ends agree.
		/// </summary>
		private void attach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.Bin = this;
		}
		
		/// <summary>
		/// Runs when a Collection is removed from Collections. It clears that Collection's Bin, so
		/// its link to this Bin is dropped as well.
		/// </summary>
		private void detach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.Bin = null;
		}
	}
}
