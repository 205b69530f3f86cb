/*
 * Maps a row of dbo.DataCleanRun to a LINQ to SQL entity holding optional links to a tracker, an
 * account and an address, plus a set of nullable dates. Each link is kept twice: as a nullable
 * integer key column and as an EntityRef that holds the related object once it is loaded or
 * assigned. The key setters refuse changes once the matching EntityRef has a value, and the object
 * setters write the key from the related object's Id, so the two stay in step. The tracker link
 * also adds and removes this row in the tracker's DataCleanRuns collection, while the account and
 * address links update only this side. All setters raise change events only on a real change.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DataCleanRun")]
	public partial class DataCleanRun : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One empty-named args object is shared by all instances for every PropertyChanging event,
		/// so listeners cannot tell from it which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _TrackerId;
		
		/// <summary>
		/// This is the related tracker object. While it has nothing loaded or assigned, TrackerId
		/// can be set directly; afterwards the key can only change through the DataCleanRunTracker
		/// property.
		/// </summary>
		private EntityRef<DataCleanRunTracker> _DataCleanRunTracker;
		
		private bool _Deleted;
		
		private System.Nullable<int> _AccountId;
		
		/// <summary>
		/// The account reference is paired with _AccountId under the same rule as the tracker pair.
		/// </summary>
		private EntityRef<Account> _Account;
		
		private System.Nullable<int> _AddressId;
		
		private EntityRef<Address> _Address;
		
		private System.Nullable<System.DateTime> _LastBatchDate;
		
		private System.Nullable<System.DateTime> _LastCeditCardTransactionDate;
		
		private System.Nullable<System.DateTime> _LastCollectionDate;
		
		private System.Nullable<System.DateTime> _LastContractDate;
		
		private System.Nullable<System.DateTime> _LastInvoiceDate;
		
		private System.Nullable<System.DateTime> _LastMaterialJobDate;
		
		private System.Nullable<System.DateTime> _LastMaterialOrderDate;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<System.DateTime> _LastPaymentDate;
		
		private System.Nullable<System.DateTime> _LastQuoteDate;
		
		private System.Nullable<System.DateTime> _LastSkipJobDate;
		
		private System.Nullable<System.DateTime> _LastSkipOrderDate;
		
		private System.Nullable<System.DateTime> _LastTransactionDate;
		
		private System.Nullable<System.DateTime> _LastWeighbridgeJobDate;
		
		private System.Nullable<System.DateTime> _OverallLastActivityDate;
		
		public DataCleanRun()
		{
			// default(EntityRef<T>) is an empty reference with nothing loaded or assigned, so the
			// key properties may be set freely on a new object until a related object is assigned.
			this._DataCleanRunTracker = default(EntityRef<DataCleanRunTracker>);
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
		}
		
		/// <summary>
		/// The database generates this identity on insert and AutoSync.OnInsert copies it back into
		/// _Id, so a new object reads 0 until submitted.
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
		
		/// <summary>
		/// The key is nullable, so a null here means the run refers to no tracker.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrackerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TrackerId
		{
			get
			{
				return this._TrackerId;
			}
			set
			{
				if ((this._TrackerId != value))
				{
					// Once the tracker object is loaded or assigned, changing the raw key would
					// leave the two out of step, so this throws; the link has to change through
					// the DataCleanRunTracker property. Setting the same key value skips this
					// check and does nothing.
					if (this._DataCleanRunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TrackerId = value;
					this.SendPropertyChanged("TrackerId");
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
					// Deleted is an ordinary bit column; nothing in this class removes the row or
					// its links when it is set to true.
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
				}
			}
		}
		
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
					// Same rule as TrackerId: the key is frozen once the Account reference holds a
					// value.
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
					// Same rule again, tied to the Address reference.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastBatchDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastBatchDate
		{
			get
			{
				return this._LastBatchDate;
			}
			set
			{
				// For these nullable dates, null to null is no change; any other pair that differs
				// raises both events.
				if ((this._LastBatchDate != value))
				{
					this.SendPropertyChanging();
					this._LastBatchDate = value;
					this.SendPropertyChanged("LastBatchDate");
				}
			}
		}
		
		/// <summary>
		/// Property, field and column all share this spelling, and the Storage name must match the
		/// field for the mapping to resolve.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastCeditCardTransactionDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastCeditCardTransactionDate
		{
			get
			{
				return this._LastCeditCardTransactionDate;
			}
			set
			{
				if ((this._LastCeditCardTransactionDate != value))
				{
					this.SendPropertyChanging();
					this._LastCeditCardTransactionDate = value;
					this.SendPropertyChanged("LastCeditCardTransactionDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastCollectionDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastCollectionDate
		{
			get
			{
				return this._LastCollectionDate;
			}
			set
			{
				if ((this._LastCollectionDate != value))
				{
					this.SendPropertyChanging();
					this._LastCollectionDate = value;
					this.SendPropertyChanged("LastCollectionDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastContractDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastContractDate
		{
			get
			{
				return this._LastContractDate;
			}
			set
			{
				if ((this._LastContractDate != value))
				{
					this.SendPropertyChanging();
					this._LastContractDate = value;
					this.SendPropertyChanged("LastContractDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastInvoiceDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastInvoiceDate
		{
			get
			{
				return this._LastInvoiceDate;
			}
			set
			{
				if ((this._LastInvoiceDate != value))
				{
					this.SendPropertyChanging();
					this._LastInvoiceDate = value;
					this.SendPropertyChanged("LastInvoiceDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastMaterialJobDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastMaterialJobDate
		{
			get
			{
				return this._LastMaterialJobDate;
			}
			set
			{
				if ((this._LastMaterialJobDate != value))
				{
					this.SendPropertyChanging();
					this._LastMaterialJobDate = value;
					this.SendPropertyChanged("LastMaterialJobDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastMaterialOrderDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastMaterialOrderDate
		{
			get
			{
				return this._LastMaterialOrderDate;
			}
			set
			{
				if ((this._LastMaterialOrderDate != value))
				{
					this.SendPropertyChanging();
					this._LastMaterialOrderDate = value;
					this.SendPropertyChanged("LastMaterialOrderDate");
				}
			}
		}
		
		/// <summary>
		/// Unlike CreditReason, LastModified here is nullable and maps to a DateTime column that
		/// allows null.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastPaymentDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastPaymentDate
		{
			get
			{
				return this._LastPaymentDate;
			}
			set
			{
				if ((this._LastPaymentDate != value))
				{
					this.SendPropertyChanging();
					this._LastPaymentDate = value;
					this.SendPropertyChanged("LastPaymentDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastQuoteDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastQuoteDate
		{
			get
			{
				return this._LastQuoteDate;
			}
			set
			{
				if ((this._LastQuoteDate != value))
				{
					this.SendPropertyChanging();
					this._LastQuoteDate = value;
					this.SendPropertyChanged("LastQuoteDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastSkipJobDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastSkipJobDate
		{
			get
			{
				return this._LastSkipJobDate;
			}
			set
			{
				if ((this._LastSkipJobDate != value))
				{
					this.SendPropertyChanging();
					this._LastSkipJobDate = value;
					this.SendPropertyChanged("LastSkipJobDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastSkipOrderDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastSkipOrderDate
		{
			get
			{
				return this._LastSkipOrderDate;
			}
			set
			{
				if ((this._LastSkipOrderDate != value))
				{
					this.SendPropertyChanging();
					this._LastSkipOrderDate = value;
					this.SendPropertyChanged("LastSkipOrderDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastTransactionDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastTransactionDate
		{
			get
			{
				return this._LastTransactionDate;
			}
			set
			{
				if ((this._LastTransactionDate != value))
				{
					this.SendPropertyChanging();
					this._LastTransactionDate = value;
					this.SendPropertyChanged("LastTransactionDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastWeighbridgeJobDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastWeighbridgeJobDate
		{
			get
			{
				return this._LastWeighbridgeJobDate;
			}
			set
			{
				if ((this._LastWeighbridgeJobDate != value))
				{
					this.SendPropertyChanging();
					this._LastWeighbridgeJobDate = value;
					this.SendPropertyChanged("LastWeighbridgeJobDate");
				}
			}
		}
		
		/// <summary>
		/// This date is stored like the others; nothing in this class derives it from the other
		/// date properties.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OverallLastActivityDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> OverallLastActivityDate
		{
			get
			{
				return this._OverallLastActivityDate;
			}
			set
			{
				if ((this._OverallLastActivityDate != value))
				{
					this.SendPropertyChanging();
					this._OverallLastActivityDate = value;
					this.SendPropertyChanged("OverallLastActivityDate");
				}
			}
		}
		
		/// <summary>
		/// This is the foreign-key side of the link to DataCleanRunTracker: TrackerId in this row
		/// matches Id in the tracker.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DataCleanRunTracker_DataCleanRun", Storage="_DataCleanRunTracker", ThisKey="TrackerId", OtherKey="Id", IsForeignKey=true)]
		public DataCleanRunTracker DataCleanRunTracker
		{
			// Returns the entity held in the reference; for a reference with nothing loaded or
			// assigned this is null.
			get
			{
				return this._DataCleanRunTracker.Entity;
			}
			set
			{
				DataCleanRunTracker previousValue = this._DataCleanRunTracker.Entity;
				// The second test lets the body run even when the new value equals the current
				// one, as long as the reference has nothing loaded or assigned. Assigning null to
				// such a reference therefore still clears TrackerId and marks the reference
				// assigned.
				if (((previousValue != value) 
							|| (this._DataCleanRunTracker.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// Detaching from the old tracker comes first. The reference is cleared before
					// Remove so that, if Remove calls back into this setter with null, the guard
					// finds an assigned null reference and returns at once instead of recursing.
					if ((previousValue != null))
					{
						this._DataCleanRunTracker.Entity = null;
						previousValue.DataCleanRuns.Remove(this);
					}
					this._DataCleanRunTracker.Entity = value;
					// Adding this row to the new tracker's collection keeps the reverse side
					// consistent. If that Add calls back into this setter with the same tracker,
					// the guard sees an equal, assigned reference and does nothing.
					if ((value != null))
					{
						value.DataCleanRuns.Add(this);
						// The key follows the object: a tracker whose Id is 5 leaves TrackerId at
						// 5, and assigning null instead resets it to null.
						this._TrackerId = value.Id;
					}
					else
					{
						this._TrackerId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("DataCleanRunTracker");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_DataCleanRun", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				// Only the current entity is compared here, unlike the tracker setter, and no
				// collection on the Account side is updated; only this row's reference and
				// AccountId change. A non-null account supplies AccountId from its Id, so account
				// Id 12 gives AccountId 12, while null clears AccountId to null.
				if ((this._Account.Entity != value))
				{
					this.SendPropertyChanging();
					this._Account.Entity = value;
					if ((value != null))
					{
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_DataCleanRun", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				// Same one-sided update as Account: the Address reference and AddressId change
				// together, and nothing is added to or removed from the address.
				if ((this._Address.Entity != value))
				{
					this.SendPropertyChanging();
					this._Address.Entity = value;
					if ((value != null))
					{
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			// Skipped when no handler is attached; the shared args carry no property name.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			// A new args object names the property, for example "OverallLastActivityDate".
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
