/*
 * Maps one row of the dbo.Suspension table to an object that LINQ to SQL can load, track and save.
 * Each column setter raises PropertyChanging before it writes its field and PropertyChanged after,
 * so a DataContext can record original values and work out what to update. Foreign keys come in
 * pairs: the reference property writes both the related entity and its integer key, and the key
 * property refuses changes once that reference is set. The two child collections call back into
 * this class on add and remove, which keeps each child's Suspension reference in step with the
 * collection. IsInPeriod is the one piece of logic here beyond the mapping.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Suspension")]
	public partial class Suspension : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty property name is passed on every PropertyChanging
		/// raise, so listeners learn that the object is about to change but not which property, and
		/// no object is allocated per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _TradeContractId;
		
		private EntityRef<TradeContract> _TradeContract;
		
		private System.Nullable<int> _AddressId;
		
		private System.Nullable<int> _ContractItemId;
		
		private System.Nullable<System.DateTime> _EndDate;
		
		private System.Nullable<System.DateTime> _StartDate;
		
		private System.Nullable<int> _Bins;
		
		/// <summary>
		/// Holds the child rows whose SuspensionId points at this Id; the constructor wires its add
		/// and remove callbacks.
		/// </summary>
		private EntitySet<SuspensionByDate> _SuspensionByDates;
		
		private System.Nullable<int> _AccountId;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _CreatedDate;
		
		private bool _Deleted;
		
		private bool _DisableCollectionGeneration;
		
		private System.DateTime _From;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _LogRoundLegId;
		
		private string _Notes;
		
		private string _Reason;
		
		private bool _StillInvoice;
		
		private string _SuspensionsByDates;
		
		private System.DateTime _To;
		
		private System.Nullable<int> _TradeContractItemId;
		
		private EntitySet<SuspensionItem> _SuspensionItems;
		
		private EntityRef<Account> _Account;
		
		private EntityRef<Address> _Address;
		
		private EntityRef<TradeContractItem> _TradeContractItem;
		
		public Suspension()
		{
			this._TradeContract = default(EntityRef<TradeContract>);
			// The callbacks run whenever an item is added to or removed from a set, so Add and
			// Remove on these collections also set or clear that item's Suspension reference. The
			// EntityRef fields need nothing beyond their default, which starts them unloaded and
			// unassigned.
			this._SuspensionByDates = new EntitySet<SuspensionByDate>(new Action<SuspensionByDate>(this.attach_SuspensionByDates), new Action<SuspensionByDate>(this.detach_SuspensionByDates));
			this._SuspensionItems = new EntitySet<SuspensionItem>(new Action<SuspensionItem>(this.attach_SuspensionItems), new Action<SuspensionItem>(this.detach_SuspensionItems));
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._TradeContractItem = default(EntityRef<TradeContractItem>);
		}
		
		/// <summary>
		/// This is the identity primary key, filled in by the database. AutoSync.OnInsert has LINQ
		/// to SQL read the new value back after the insert, so until then it keeps its default.
		/// UpdateCheck.Never, found on every column of this class, leaves the column out of the
		/// optimistic concurrency check on update.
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
				// Setting the value the field already holds does nothing and raises no events;
				// every column setter has the same guard.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// This is the plain key behind the TradeContract reference. It can be set directly only
		/// while that reference has not been loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeContractId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TradeContractId
		{
			get
			{
				return this._TradeContractId;
			}
			set
			{
				if ((this._TradeContractId != value))
				{
					// Once the reference holds a value, changing the key alone would let the two
					// disagree, so the setter throws; after that point, change it through
					// TradeContract.
					if (this._TradeContract.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TradeContractId = value;
					this.SendPropertyChanged("TradeContractId");
				}
			}
		}
		
		/// <summary>
		/// This is a two-way link: the setter keeps TradeContract.Suspensions and TradeContractId
		/// in step with the reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContract_Suspension", Storage="_TradeContract", ThisKey="TradeContractId", OtherKey="Id", IsForeignKey=true)]
		public TradeContract TradeContract
		{
			get
			{
				return this._TradeContract.Entity;
			}
			set
			{
				TradeContract previousValue = this._TradeContract.Entity;
				// The second test lets a first assignment through even when it equals the current
				// empty value, so assigning null still marks the reference as assigned, and later
				// writes to TradeContractId throw.
				if (((previousValue != value) 
							|| (this._TradeContract.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove so that, if the collection's
						// remove callback sets this property back to null, the re-entered setter
						// finds null against null on an assigned reference and does nothing.
						this._TradeContract.Entity = null;
						previousValue.Suspensions.Remove(this);
					}
					this._TradeContract.Entity = value;
					if ((value != null))
					{
						value.Suspensions.Add(this);
						// The key takes the parent's Id as it stands at the moment of assignment.
						this._TradeContractId = value.Id;
					}
					else
					{
						// Assigning null clears the key as well, so the row ends with no
						// TradeContract.
						this._TradeContractId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("TradeContract");
				}
			}
		}
		
		/// <summary>
		/// This is the key behind Address; like TradeContractId, it throws once Address has been
		/// loaded or assigned.
		/// </summary>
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
		
		/// <summary>
		/// No reference property guards this key, so it can be set freely at any time. It is a
		/// column separate from TradeContractItemId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContractItemId
		{
			get
			{
				return this._ContractItemId;
			}
			set
			{
				if ((this._ContractItemId != value))
				{
					this.SendPropertyChanging();
					this._ContractItemId = value;
					this.SendPropertyChanged("ContractItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> EndDate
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> StartDate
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
		
		/// <summary>
		/// True where the date falls from StartDate to EndDate, both days included. A suspension
		/// with no end date runs on from its start.
		/// </summary>
		public bool IsInPeriod(System.DateTime date)
		{
			// Only StartDate and EndDate are read, never From or To. Comparing .Date drops the
			// time of day, so a StartDate at 10:00 and a date at 08:00 on the same day give true,
			// as does any time on the EndDate day. A missing StartDate always gives false, and a
			// missing EndDate leaves the upper bound open.
			return (this.StartDate.HasValue && this.StartDate.Value.Date <= date.Date
				&& (this.EndDate.HasValue == false || this.EndDate.Value.Date >= date.Date));
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Bins", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Bins
		{
			get
			{
				return this._Bins;
			}
			set
			{
				if ((this._Bins != value))
				{
					this.SendPropertyChanging();
					this._Bins = value;
					this.SendPropertyChanged("Bins");
				}
			}
		}
		
		/// <summary>
		/// The setter's Assign replaces the contents of the existing set instead of swapping in a
		/// new instance, so the attach and detach callbacks stay wired.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Suspension_SuspensionByDate", Storage="_SuspensionByDates", ThisKey="Id", OtherKey="SuspensionId")]
		public EntitySet<SuspensionByDate> SuspensionByDates
		{
			get
			{
				return this._SuspensionByDates;
			}
			set
			{
				this._SuspensionByDates.Assign(value);
			}
		}
		
		/// <summary>
		/// This is the key behind Account, under the same rule: it throws once Account has been
		/// loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				if ((this._AccountId != value))
				{
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CreatedDate
		{
			get
			{
				return this._CreatedDate;
			}
			set
			{
				if ((this._CreatedDate != value))
				{
					this.SendPropertyChanging();
					this._CreatedDate = value;
					this.SendPropertyChanged("CreatedDate");
				}
			}
		}
		
		/// <summary>
		/// This is a NOT NULL bit mapped to bool, so a new entity starts with false.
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
		/// Also a NOT NULL bit, so it starts false on a new entity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisableCollectionGeneration", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool DisableCollectionGeneration
		{
			get
			{
				return this._DisableCollectionGeneration;
			}
			set
			{
				if ((this._DisableCollectionGeneration != value))
				{
					this.SendPropertyChanging();
					this._DisableCollectionGeneration = value;
					this.SendPropertyChanged("DisableCollectionGeneration");
				}
			}
		}
		
		/// <summary>
		/// This is a NOT NULL DateTime. A new entity holds DateTime.MinValue here until it is set,
		/// which lies below the range a SQL Server datetime column accepts, so From and To need
		/// real values before insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_From", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime From
		{
			get
			{
				return this._From;
			}
			set
			{
				if ((this._From != value))
				{
					this.SendPropertyChanging();
					this._From = value;
					this.SendPropertyChanged("From");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LogRoundLegId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LogRoundLegId
		{
			get
			{
				return this._LogRoundLegId;
			}
			set
			{
				if ((this._LogRoundLegId != value))
				{
					this.SendPropertyChanging();
					this._LogRoundLegId = value;
					this.SendPropertyChanged("LogRoundLegId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reason", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Reason
		{
			get
			{
				return this._Reason;
			}
			set
			{
				if ((this._Reason != value))
				{
					this.SendPropertyChanging();
					this._Reason = value;
					this.SendPropertyChanged("Reason");
				}
			}
		}
		
		/// <summary>
		/// This is a NOT NULL bit with false as the starting value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StillInvoice", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool StillInvoice
		{
			get
			{
				return this._StillInvoice;
			}
			set
			{
				if ((this._StillInvoice != value))
				{
					this.SendPropertyChanging();
					this._StillInvoice = value;
					this.SendPropertyChanged("StillInvoice");
				}
			}
		}
		
		/// <summary>
		/// This is a text column, distinct from the SuspensionByDates collection; nothing in this
		/// class ties the two together.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SuspensionsByDates", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SuspensionsByDates
		{
			get
			{
				return this._SuspensionsByDates;
			}
			set
			{
				if ((this._SuspensionsByDates != value))
				{
					this.SendPropertyChanging();
					this._SuspensionsByDates = value;
					this.SendPropertyChanged("SuspensionsByDates");
				}
			}
		}
		
		/// <summary>
		/// Same rule as From: a NOT NULL DateTime that needs a value before insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_To", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime To
		{
			get
			{
				return this._To;
			}
			set
			{
				if ((this._To != value))
				{
					this.SendPropertyChanging();
					this._To = value;
					this.SendPropertyChanged("To");
				}
			}
		}
		
		/// <summary>
		/// This is the key behind TradeContractItem; it throws once that reference has been loaded
		/// or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeContractItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TradeContractItemId
		{
			get
			{
				return this._TradeContractItemId;
			}
			set
			{
				if ((this._TradeContractItemId != value))
				{
					if (this._TradeContractItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TradeContractItemId = value;
					this.SendPropertyChanged("TradeContractItemId");
				}
			}
		}
		
		/// <summary>
		/// Assign again keeps the same set instance and its callbacks, replacing only the items it
		/// holds.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Suspension_SuspensionItem", Storage="_SuspensionItems", ThisKey="Id", OtherKey="SuspensionId")]
		public EntitySet<SuspensionItem> SuspensionItems
		{
			get
			{
				return this._SuspensionItems;
			}
			set
			{
				this._SuspensionItems.Assign(value);
			}
		}
		
		/// <summary>
		/// This is a one-way link. Unlike TradeContract, the setter touches no collection on
		/// Account; it only sets the reference and copies Account.Id, or null, into AccountId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Suspension", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Account.Entity = null;
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		/// <summary>
		/// Follows the same one-way pattern as Account, writing the Address reference and
		/// AddressId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Suspension", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				if (((previousValue != value) 
							|| (this._Address.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Address.Entity = null;
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// Follows the same one-way pattern, writing the TradeContractItem reference and
		/// TradeContractItemId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_Suspension", Storage="_TradeContractItem", ThisKey="TradeContractItemId", OtherKey="Id", IsForeignKey=true)]
		public TradeContractItem TradeContractItem
		{
			get
			{
				return this._TradeContractItem.Entity;
			}
			set
			{
				TradeContractItem previousValue = this._TradeContractItem.Entity;
				if (((previousValue != value) 
							|| (this._TradeContractItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TradeContractItem.Entity = null;
					}
					this._TradeContractItem.Entity = value;
					if ((value != null))
					{
						this._TradeContractItemId = value.Id;
					}
					else
					{
						this._TradeContractItemId = default(Nullable<int>);
					}
					this.SendPropertyChanged("TradeContractItem");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// This is raised before a field is written; a DataContext uses the event to copy the
		/// entity's original values the first time it changes. With no subscribers, nothing
		/// happens.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// This is raised after the write, with the property's name, using a new args object each
		/// time.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// This runs when an item is added to SuspensionByDates. Setting entity.Suspension runs
		/// that item's setter, which points its reference and SuspensionId at this Suspension.
		/// </summary>
		private void attach_SuspensionByDates(SuspensionByDate entity)
		{
			this.SendPropertyChanging();
			entity.Suspension = this;
		}
		
		/// <summary>
		/// This runs on Remove from the set. Assigning null through the item's setter clears both
		/// its reference and its SuspensionId.
		/// </summary>
		private void detach_SuspensionByDates(SuspensionByDate entity)
		{
			this.SendPropertyChanging();
			entity.Suspension = null;
		}
		
		/// <summary>
		/// This is the SuspensionItems counterpart of the attach callback above; it links the added
		/// item's reference and key to this row.
		/// </summary>
		private void attach_SuspensionItems(SuspensionItem entity)
		{
			this.SendPropertyChanging();
			entity.Suspension = this;
		}
		
		/// <summary>
		/// This runs on Remove from SuspensionItems and clears the item's reference and
		/// SuspensionId.
		/// </summary>
		private void detach_SuspensionItems(SuspensionItem entity)
		{
			this.SendPropertyChanging();
			entity.Suspension = null;
		}
	}
}
