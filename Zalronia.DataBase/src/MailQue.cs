/*
 * Maps one dbo.MailQue row for LINQ to SQL: an outgoing mail with its recipients, content
 * overrides, status and related ids. Plain columns use the same setter pattern: return if the
 * value is unchanged, otherwise raise PropertyChanging, store the value and raise PropertyChanged.
 * Four links pair a key with an EntityRef: TradeContract, MailRunTracker, Account and Address.
 * Each key setter throws once its reference has been loaded or assigned, so after that point a
 * link is changed through the reference setter. Only the TradeContract setter also updates a
 * collection on the other side. DutyOfCareId, InvoiceDocId, InvoiceId and TransactionId are bare
 * numbers with no reference.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.MailQue")]
	public partial class MailQue : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all instances. Every PropertyChanging event therefore carries an empty
		/// property name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Key of the optional TradeContract link. It is an int, while the MailRunTracker key is a
		/// long to match a BigInt column.
		/// </summary>
		private System.Nullable<int> _TradeContractId;
		
		/// <summary>
		/// Starts empty. Once an entity is loaded or assigned here, TradeContractId can no longer
		/// be written directly.
		/// </summary>
		private EntityRef<TradeContract> _TradeContract;
		
		private System.Nullable<long> _MailRunTrackerId;
		
		/// <summary>
		/// Like _TradeContract, this guards MailRunTrackerId once loaded or assigned. Its setter,
		/// however, changes only this reference and the key.
		/// </summary>
		private EntityRef<MailRunTracker> _MailRunTracker;
		
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<int> _AddressId;
		
		private string _AttachmentUrl;
		
		private string _BCC;
		
		private string _Cc;
		
		private System.Nullable<System.DateTime> _Created;
		
		private bool _Deleted;
		
		private System.Nullable<long> _DutyOfCareId;
		
		private string _EmailContentOverride;
		
		private string _EmailSubjectOverride;
		
		private string _ErrorReason;
		
		private System.Nullable<long> _InvoiceDocId;
		
		private System.Nullable<long> _InvoiceId;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<System.DateTime> _SentDateTime;
		
		/// <summary>
		/// Int NOT NULL, so an unset status is saved as 0. Nothing in this class restricts which
		/// numbers may be stored.
		/// </summary>
		private int _Status;
		
		private string _To;
		
		private System.Nullable<long> _TransactionId;
		
		private string _CreatedBy;
		
		private EntityRef<Account> _Account;
		
		private EntityRef<Address> _Address;
		
		/// <summary>
		/// Sets every reference to its default: nothing loaded or assigned. This leaves all four
		/// key properties writable until a reference is filled.
		/// </summary>
		public MailQue()
		{
			this._TradeContract = default(EntityRef<TradeContract>);
			this._MailRunTracker = default(EntityRef<MailRunTracker>);
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
		}
		
		/// <summary>
		/// Identity key that the database generates on insert and reads back afterwards. Any value
		/// set before insert is not the one stored.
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
					// With a contract present, writing the key alone would leave the reference and
					// the key naming different contracts, so this throws instead.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MailRunTrackerId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MailRunTrackerId
		{
			get
			{
				return this._MailRunTrackerId;
			}
			set
			{
				if ((this._MailRunTrackerId != value))
				{
					// Same guard as TradeContractId. Once the tracker reference is loaded or
					// assigned, the key changes only through MailRunTracker.
					if (this._MailRunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MailRunTrackerId = value;
					this.SendPropertyChanged("MailRunTrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContract_MailQue", Storage="_TradeContract", ThisKey="TradeContractId", OtherKey="Id", IsForeignKey=true)]
		public TradeContract TradeContract
		{
			get
			{
				return this._TradeContract.Entity;
			}
			set
			{
				TradeContract previousValue = this._TradeContract.Entity;
				// Also runs when nothing has been loaded yet. For example, assigning null to a new
				// mail still sets TradeContractId to null and marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._TradeContract.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// The reference is emptied before the old contract's MailQues is changed, so
					// any call back into this setter during the removal finds no previous
					// contract.
					if ((previousValue != null))
					{
						this._TradeContract.Entity = null;
						previousValue.MailQues.Remove(this);
					}
					this._TradeContract.Entity = value;
					if ((value != null))
					{
						// Example: assigning a contract whose Id is 12 adds this mail to its
						// MailQues and sets TradeContractId to 12 without a separate
						// TradeContractId event.
						value.MailQues.Add(this);
						this._TradeContractId = value.Id;
					}
					else
					{
						this._TradeContractId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("TradeContract");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MailRunTracker_MailQue", Storage="_MailRunTracker", ThisKey="MailRunTrackerId", OtherKey="Id", IsForeignKey=true)]
		public MailRunTracker MailRunTracker
		{
			get
			{
				return this._MailRunTracker.Entity;
			}
			set
			{
				// Only an actual change proceeds. Assigning null to a new mail does nothing,
				// leaving MailRunTrackerId as it was and still writable.
				if ((this._MailRunTracker.Entity != value))
				{
					this.SendPropertyChanging();
					this._MailRunTracker.Entity = value;
					if ((value != null))
					{
						// Copies the tracker's Id into the key. No MailQues collection on the
						// tracker is touched, unlike the TradeContract setter.
						this._MailRunTrackerId = value.Id;
					}
					else
					{
						this._MailRunTrackerId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("MailRunTracker");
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
					// Once an Account is loaded or assigned, the key follows only the Account
					// setter, so a direct write throws here.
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
					// Same rule as AccountId: with an Address present, the key changes only
					// through the Address setter.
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
		/// Text of any length. Nothing here checks that it forms a usable address.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AttachmentUrl", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AttachmentUrl
		{
			get
			{
				return this._AttachmentUrl;
			}
			set
			{
				if ((this._AttachmentUrl != value))
				{
					this.SendPropertyChanging();
					this._AttachmentUrl = value;
					this.SendPropertyChanged("AttachmentUrl");
				}
			}
		}
		
		/// <summary>
		/// Recipient lists are stored as single strings. Any splitting into addresses happens
		/// outside this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BCC", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BCC
		{
			get
			{
				return this._BCC;
			}
			set
			{
				if ((this._BCC != value))
				{
					this.SendPropertyChanging();
					this._BCC = value;
					this.SendPropertyChanged("BCC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cc", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Cc
		{
			get
			{
				return this._Cc;
			}
			set
			{
				if ((this._Cc != value))
				{
					this.SendPropertyChanging();
					this._Cc = value;
					this.SendPropertyChanged("Cc");
				}
			}
		}
		
		/// <summary>
		/// Nullable, so rows may have no creation time. Unlike LastModified, nothing here keeps it
		/// up to date.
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
		
		/// <summary>
		/// Saved as false unless set. The flag is stored only, and nothing in this class filters on
		/// it.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> DutyOfCareId
		{
			get
			{
				return this._DutyOfCareId;
			}
			set
			{
				if ((this._DutyOfCareId != value))
				{
					this.SendPropertyChanging();
					this._DutyOfCareId = value;
					this.SendPropertyChanged("DutyOfCareId");
				}
			}
		}
		
		/// <summary>
		/// Null leaves the override unset. Because the comparison is ordinal, an empty string
		/// counts as a different value from null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailContentOverride", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailContentOverride
		{
			get
			{
				return this._EmailContentOverride;
			}
			set
			{
				if ((this._EmailContentOverride != value))
				{
					this.SendPropertyChanging();
					this._EmailContentOverride = value;
					this.SendPropertyChanged("EmailContentOverride");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailSubjectOverride", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailSubjectOverride
		{
			get
			{
				return this._EmailSubjectOverride;
			}
			set
			{
				if ((this._EmailSubjectOverride != value))
				{
					this.SendPropertyChanging();
					this._EmailSubjectOverride = value;
					this.SendPropertyChanged("EmailSubjectOverride");
				}
			}
		}
		
		/// <summary>
		/// Free text with no length limit. It is set and cleared only through this property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ErrorReason", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ErrorReason
		{
			get
			{
				return this._ErrorReason;
			}
			set
			{
				if ((this._ErrorReason != value))
				{
					this.SendPropertyChanging();
					this._ErrorReason = value;
					this.SendPropertyChanged("ErrorReason");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceDocId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> InvoiceDocId
		{
			get
			{
				return this._InvoiceDocId;
			}
			set
			{
				if ((this._InvoiceDocId != value))
				{
					this.SendPropertyChanging();
					this._InvoiceDocId = value;
					this.SendPropertyChanged("InvoiceDocId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> InvoiceId
		{
			get
			{
				return this._InvoiceId;
			}
			set
			{
				if ((this._InvoiceId != value))
				{
					this.SendPropertyChanging();
					this._InvoiceId = value;
					this.SendPropertyChanged("InvoiceId");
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
		
		/// <summary>
		/// Stays null until assigned, so a saved row may carry a Status with no send time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SentDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> SentDateTime
		{
			get
			{
				return this._SentDateTime;
			}
			set
			{
				if ((this._SentDateTime != value))
				{
					this.SendPropertyChanging();
					this._SentDateTime = value;
					this.SendPropertyChanged("SentDateTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this.SendPropertyChanging();
					this._Status = value;
					this.SendPropertyChanged("Status");
				}
			}
		}
		
		/// <summary>
		/// The property name To is only the column name. It holds the main recipient text as a
		/// single string.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_To", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string To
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> TransactionId
		{
			get
			{
				return this._TransactionId;
			}
			set
			{
				if ((this._TransactionId != value))
				{
					this.SendPropertyChanging();
					this._TransactionId = value;
					this.SendPropertyChanged("TransactionId");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_MailQue", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				// Also runs when the same value is assigned before anything was loaded, so a first
				// assignment of null clears AccountId and marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// The reference is emptied and then given the new entity. No collection on the
					// Account side changes in either step.
					if ((previousValue != null))
					{
						this._Account.Entity = null;
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						// Example: assigning an account whose Id is 5 sets AccountId to 5 and
						// raises only the Account events.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_MailQue", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				// Same rule as Account: an unloaded reference always takes the assignment, even of
				// null.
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
						// Copies the address's Id into the key. No collection on the Address side
						// is updated.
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Runs before any field is overwritten. This ordering is what lets a tracker record the
		/// old values.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Creates new arguments on each call, so listeners receive the exact property or reference
		/// name that changed.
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
