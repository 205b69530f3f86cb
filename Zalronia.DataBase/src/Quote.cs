#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Binds the class to dbo.Quote. Together with the ColumnAttribute and AssociationAttribute
	/// markings below, this is the whole mapping LINQ to SQL uses to build queries, inserts and
	/// updates for the entity.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Quote")]
	public class Quote : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One args object with an empty property name is shared by every SendPropertyChanging
		/// call, so raising the event allocates nothing. A PropertyChanging listener can therefore
		/// learn only that this entity is about to change, not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backing field for the identity key. It stays 0 on a Quote created with new until the
		/// insert is submitted and AutoSync copies the database-generated value back.
		/// </summary>
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private System.Nullable<int> _QuoteNumber;
		
		private string _QuoteType;
		
		private string _QuoteSource;
		
		private string _Status;
		
		private string _Notes;

		private System.Nullable<System.DateTime> _FollowUpDate;

		private System.Nullable<System.DateTime> _ExpiryDate;

		private System.Nullable<System.DateTime> _StartDate;
		
		private bool _CashQuote;
		
		private System.Nullable<int> _SalesRepId;
		
		private string _QuoteContactName;
		
		private string _QuoteContactTel;
		
		private string _QuoteContactEmail;
		
		private bool _QuoteContactReceiveEmail;
		
		private bool _QuoteContactReceiveSMS;
		
		private System.Nullable<int> _AccountId;
		
		private string _AccountName;
		
		private string _AccountAddressName;
		
		private string _AccountAddressLine1;
		
		private string _AccountAddressLine2;
		
		private string _AccountAddressLine3;
		
		private string _AccountAddressTown;
		
		private string _AccountAddressPostcode;
		
		private System.Nullable<int> _DeliveryAddressId;
		
		private string _DeliveryAddressName;
		
		private string _DeliveryAddressLine1;
		
		private string _DeliveryAddressLine2;
		
		private string _DeliveryAddressLine3;
		
		private string _DeliveryAddressTown;
		
		private string _DeliveryAddressPostcode;
		
		private System.Nullable<int> _ZoneId;
		
		private System.Nullable<int> _AreaCodeId;
		
		private string _SiteContactName;
		
		private string _SiteContactTel;
		
		private string _SiteContactEmail;
		
		private bool _SiteContactReceiveEmail;
		
		private bool _SiteContactReceiveSMS;
		
		private string _LostTo;
		
		private System.Nullable<decimal> _LostBy;
		
		private string _HeaderContent;
		
		private string _BodyContent;
		
		private string _FooterContent;
		
		private string _AccountNo;
		
		private string _SicCode;
		
		private bool _IsPortalRequest;
		
		private System.Nullable<bool> _IsQuickQuote;
		
		private System.Nullable<int> _DeliveryAddressTypeId;
		
		private System.Nullable<int> _LoadSize;
		
		private string _NotesPrivate;
		
		private System.Nullable<bool> _PortalCreated;
		
		private System.Nullable<long> _PortalId;
		
		private string _ReminderEmail;
		
		private System.Nullable<System.DateTime> _ReminderDate;
		
		private System.Nullable<System.DateTime> _ReminderSentTimestamp;
		
		private System.Nullable<int> _LostReasonId;
		
		private System.Nullable<System.DateTime> _RoundStartDate;
		
		private System.Nullable<System.DateTime> _RoundEndDate;
		
		private System.Nullable<System.DateTime> _InvoiceFrom;
		
		private System.Nullable<System.DateTime> _InvoiceTo;
		
		private System.Nullable<int> _InvoiceTypeId;
		
		private string _Cycle;
		
		private System.Nullable<System.DateTime> _EndDate;
		
		private System.Nullable<System.DateTime> _JobEndDate;
		
		private System.Nullable<int> _StatusId;
		
		private string _QuoteContactSurname;
		
		private string _SiteContactSurname;
		
		private System.Nullable<int> _CompetitorId;
		
		private string _Name;
		
		private System.Nullable<int> _QuoteContactTypeId;
		
		private System.Nullable<int> _SiteContactTypeId;
		
		private System.Nullable<bool> _Lead;
		
		private bool _IsNewAddress;
		
		private string _Ref1;
		
		private string _Ref2;
		
		private string _Ref3;

		private System.Nullable<bool> _PortalPermitEnableYesNoAnswer;

		private System.Nullable<System.DateTime> _SkipCollectionDate;

		private string _BuyersName;

		private string _InternalNotes;
		
		private System.Nullable<int> _CopiedFromQuoteId;
		
		private string _ImportReference;
		
		/// <summary>
		/// These four child sets are created once in the constructor, with attach and detach
		/// callbacks, and are never replaced. Every add or remove therefore goes through those
		/// callbacks, including when the set property is assigned.
		/// </summary>
		private EntitySet<QuoteItem> _QuoteItems;
		
		private EntitySet<SkipOrder> _SkipOrders;
		
		private EntitySet<RMCOrder> _RMCOrders;
		
		private EntitySet<MaterialOrder> _MaterialOrders;
		
		/// <summary>
		/// Every EntityRef field starts with no entity and HasLoadedOrAssignedValue false. That
		/// flag turns true once LINQ to SQL loads the related row or a navigation setter below
		/// assigns it, and from then on the matching id property refuses direct changes.
		/// </summary>
		private EntityRef<HazOrder> _HazOrders;
		
		private EntityRef<AddressType> _AddressType;
		
		private EntityRef<AreaCode> _AreaCode;
		
		private EntityRef<SalesRep> _SalesRep;
		
		private EntityRef<Zone> _Zone;
		
		private EntityRef<Account> _Account;
		
		private EntityRef<Address> _Address;
		
		private EntityRef<QuoteLostReason> _QuoteLostReason;

		private EntityRef<QuoteStatus> _QuoteStatus;

		private EntityRef<Competitor> _Competitor;
		
		/// <summary>
		/// Two references point at the same ContactType table. They differ only by association name
		/// and key column (QuoteContactTypeId versus SiteContactTypeId), so the two contacts can
		/// carry different types.
		/// </summary>
		private EntityRef<ContactType> _QuoteContactType;
		
		private EntityRef<ContactType> _SiteContactType;
		
		/// <summary>
		/// A Quote built with new has four empty child sets and no loaded or assigned references.
		/// Every navigation property returns null until it is assigned or, for a Quote read through
		/// a DataContext, loaded on demand.
		/// </summary>
		public Quote()
		{
			// The first delegate runs when an item is added to the set and the second when one is
			// removed. Both point at the private handlers at the end of the class, which keep each
			// child's Quote property pointing at this entity.
			this._QuoteItems = new EntitySet<QuoteItem>(new Action<QuoteItem>(this.attach_QuoteItems), new Action<QuoteItem>(this.detach_QuoteItems));
			this._SkipOrders = new EntitySet<SkipOrder>(new Action<SkipOrder>(this.attach_SkipOrders), new Action<SkipOrder>(this.detach_SkipOrders));
			this._RMCOrders = new EntitySet<RMCOrder>(new Action<RMCOrder>(this.attach_RMCOrders), new Action<RMCOrder>(this.detach_RMCOrders));
			this._MaterialOrders = new EntitySet<MaterialOrder>(new Action<MaterialOrder>(this.attach_MaterialOrders), new Action<MaterialOrder>(this.detach_MaterialOrders));
			// default(EntityRef<T>) holds no entity and reports HasLoadedOrAssignedValue as false.
			// This is what lets the foreign-key id setters run without throwing on a freshly
			// constructed Quote.
			this._HazOrders = default(EntityRef<HazOrder>);
			this._AddressType = default(EntityRef<AddressType>);
			this._AreaCode = default(EntityRef<AreaCode>);
			this._SalesRep = default(EntityRef<SalesRep>);
			this._Zone = default(EntityRef<Zone>);
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._QuoteLostReason = default(EntityRef<QuoteLostReason>);
			this._QuoteStatus = default(EntityRef<QuoteStatus>);
			this._Competitor = default(EntityRef<Competitor>);
			this._QuoteContactType = default(EntityRef<ContactType>);
			this._SiteContactType = default(EntityRef<ContactType>);
		}
		
		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert means LINQ to SQL leaves this column out of the
		/// INSERT and reads the server's IDENTITY value back into _Id afterwards. A value set here
		/// on a new Quote is not what gets stored.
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
				// The setter does nothing when the value is unchanged. For example, setting Id to
				// 5 when it already holds 5 raises no events and does not mark the entity as
				// modified.
				if ((this._Id != value))
				{
					// PropertyChanging has to fire before the field is overwritten. LINQ to SQL
					// uses that notification to capture the entity's original state, so assigning
					// first would make the original look already changed.
					this.SendPropertyChanging();
					this._Id = value;
					// The string passed here must match the property name, because listeners such
					// as data binding look the property up by it.
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Every column in this class is mapped with UpdateCheck.Never. SubmitChanges therefore
		/// matches the row by primary key alone and never compares stored column values, so no
		/// value-based concurrency check guards these updates.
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
				// Lifted != on a nullable DateTime treats two nulls as equal and null against any
				// date as different. Clearing a set date to null raises the events, while null to
				// null does not.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		/// <summary>
		/// VarChar(MAX) is a non-Unicode column, so characters outside the database code page may
		/// not survive a round trip. The Unicode columns later in the class are declared NVarChar
		/// instead.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreatedBy
		{
			get
			{
				return this._CreatedBy;
			}
			set
			{
				// For strings, != compares contents rather than references, so assigning an equal
				// string built elsewhere is a no-op. Null and the empty string count as different
				// values and do trigger a change.
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		/// Bit NOT NULL maps to a plain bool. A new Quote therefore inserts false here unless the
		/// caller sets it.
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
		/// Unlike Id, this number is not marked database-generated. It is inserted as whatever the
		/// caller set, and null is allowed.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteNumber", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QuoteNumber
		{
			get
			{
				return this._QuoteNumber;
			}
			set
			{
				if ((this._QuoteNumber != value))
				{
					this.SendPropertyChanging();
					this._QuoteNumber = value;
					this.SendPropertyChanged("QuoteNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteType", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string QuoteType
		{
			get
			{
				return this._QuoteType;
			}
			set
			{
				if ((this._QuoteType != value))
				{
					this.SendPropertyChanging();
					this._QuoteType = value;
					this.SendPropertyChanged("QuoteType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteSource", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string QuoteSource
		{
			get
			{
				return this._QuoteSource;
			}
			set
			{
				if ((this._QuoteSource != value))
				{
					this.SendPropertyChanging();
					this._QuoteSource = value;
					this.SendPropertyChanged("QuoteSource");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Status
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
        /// <summary>
        /// DateTime columns use SQL Server datetime. It cannot hold DateTime.MinValue, and it
        /// rounds times to roughly three-millisecond steps, so a value read back may differ
        /// slightly from the one assigned.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FollowUpDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> FollowUpDate
		{
			get
			{
				return this._FollowUpDate;
			}
			set
			{
				if ((this._FollowUpDate != value))
				{
					this.SendPropertyChanging();
					this._FollowUpDate = value;
					this.SendPropertyChanged("FollowUpDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExpiryDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ExpiryDate
		{
			get
			{
				return this._ExpiryDate;
			}
			set
			{
				if ((this._ExpiryDate != value))
				{
					this.SendPropertyChanging();
					this._ExpiryDate = value;
					this.SendPropertyChanged("ExpiryDate");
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
		/// Non-nullable flag, so a new Quote saves false unless the caller sets it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashQuote", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CashQuote
		{
			get
			{
				return this._CashQuote;
			}
			set
			{
				if ((this._CashQuote != value))
				{
					this.SendPropertyChanging();
					this._CashQuote = value;
					this.SendPropertyChanged("CashQuote");
				}
			}
		}
		
		/// <summary>
		/// This foreign-key id is paired with the SalesRep navigation property further down. The
		/// two can only be changed in a safe order.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SalesRepId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SalesRepId
		{
			get
			{
				return this._SalesRepId;
			}
			set
			{
				if ((this._SalesRepId != value))
				{
					// Once the SalesRep reference has been loaded or assigned, changing the raw id
					// throws ForeignKeyReferenceAlreadyHasValueException. Reading SalesRep on a
					// tracked entity can be enough to load it, so change the link through SalesRep
					// instead. Because the equality check runs first, setting 3 over 3 never
					// throws, while 3 to 4 after loading does.
					if (this._SalesRep.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SalesRepId = value;
					this.SendPropertyChanged("SalesRepId");
				}
			}
		}
		
		/// <summary>
		/// The contact name, phone, email and preference fields are plain copies on the row. No
		/// code in this class fills them from the related entities.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteContactName", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string QuoteContactName
		{
			get
			{
				return this._QuoteContactName;
			}
			set
			{
				if ((this._QuoteContactName != value))
				{
					this.SendPropertyChanging();
					this._QuoteContactName = value;
					this.SendPropertyChanged("QuoteContactName");
				}
			}
		}
		
		/// <summary>
		/// The 250-character limit is not checked here. A longer string reaches the database
		/// unchanged and the limit is enforced there when changes are submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteContactTel", DbType="VarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string QuoteContactTel
		{
			get
			{
				return this._QuoteContactTel;
			}
			set
			{
				if ((this._QuoteContactTel != value))
				{
					this.SendPropertyChanging();
					this._QuoteContactTel = value;
					this.SendPropertyChanged("QuoteContactTel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteContactEmail", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string QuoteContactEmail
		{
			get
			{
				return this._QuoteContactEmail;
			}
			set
			{
				if ((this._QuoteContactEmail != value))
				{
					this.SendPropertyChanging();
					this._QuoteContactEmail = value;
					this.SendPropertyChanged("QuoteContactEmail");
				}
			}
		}
		
		/// <summary>
		/// The receive-email and receive-SMS flags are non-nullable bits, so both default to false
		/// on a new Quote.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteContactReceiveEmail", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool QuoteContactReceiveEmail
		{
			get
			{
				return this._QuoteContactReceiveEmail;
			}
			set
			{
				if ((this._QuoteContactReceiveEmail != value))
				{
					this.SendPropertyChanging();
					this._QuoteContactReceiveEmail = value;
					this.SendPropertyChanged("QuoteContactReceiveEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteContactReceiveSMS", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool QuoteContactReceiveSMS
		{
			get
			{
				return this._QuoteContactReceiveSMS;
			}
			set
			{
				if ((this._QuoteContactReceiveSMS != value))
				{
					this.SendPropertyChanging();
					this._QuoteContactReceiveSMS = value;
					this.SendPropertyChanged("QuoteContactReceiveSMS");
				}
			}
		}
		
		/// <summary>
		/// Follows the same rule as SalesRepId, tied to the Account reference. AccountName and the
		/// AccountAddress columns that follow are separate stored values, and nothing in this class
		/// copies them from the Account.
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
					// A direct id change throws once Account has been loaded or assigned. Set
					// Account itself, which writes _AccountId as part of its setter.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountName", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountName
		{
			get
			{
				return this._AccountName;
			}
			set
			{
				if ((this._AccountName != value))
				{
					this.SendPropertyChanging();
					this._AccountName = value;
					this.SendPropertyChanged("AccountName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountAddressName", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountAddressName
		{
			get
			{
				return this._AccountAddressName;
			}
			set
			{
				if ((this._AccountAddressName != value))
				{
					this.SendPropertyChanging();
					this._AccountAddressName = value;
					this.SendPropertyChanged("AccountAddressName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountAddressLine1", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountAddressLine1
		{
			get
			{
				return this._AccountAddressLine1;
			}
			set
			{
				if ((this._AccountAddressLine1 != value))
				{
					this.SendPropertyChanging();
					this._AccountAddressLine1 = value;
					this.SendPropertyChanged("AccountAddressLine1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountAddressLine2", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountAddressLine2
		{
			get
			{
				return this._AccountAddressLine2;
			}
			set
			{
				if ((this._AccountAddressLine2 != value))
				{
					this.SendPropertyChanging();
					this._AccountAddressLine2 = value;
					this.SendPropertyChanged("AccountAddressLine2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountAddressLine3", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountAddressLine3
		{
			get
			{
				return this._AccountAddressLine3;
			}
			set
			{
				if ((this._AccountAddressLine3 != value))
				{
					this.SendPropertyChanging();
					this._AccountAddressLine3 = value;
					this.SendPropertyChanged("AccountAddressLine3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountAddressTown", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountAddressTown
		{
			get
			{
				return this._AccountAddressTown;
			}
			set
			{
				if ((this._AccountAddressTown != value))
				{
					this.SendPropertyChanging();
					this._AccountAddressTown = value;
					this.SendPropertyChanged("AccountAddressTown");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountAddressPostcode", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountAddressPostcode
		{
			get
			{
				return this._AccountAddressPostcode;
			}
			set
			{
				if ((this._AccountAddressPostcode != value))
				{
					this.SendPropertyChanging();
					this._AccountAddressPostcode = value;
					this.SendPropertyChanged("AccountAddressPostcode");
				}
			}
		}
		
		/// <summary>
		/// Guarded id for the navigation property named Address, not DeliveryAddress. The
		/// DeliveryAddress text columns after it are independent copies that this class does not
		/// sync.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DeliveryAddressId
		{
			get
			{
				return this._DeliveryAddressId;
			}
			set
			{
				if ((this._DeliveryAddressId != value))
				{
					// Throws once the Address reference is loaded or assigned. After that point,
					// change the delivery address through the Address property.
					if (this._Address.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DeliveryAddressId = value;
					this.SendPropertyChanged("DeliveryAddressId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressName", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressName
		{
			get
			{
				return this._DeliveryAddressName;
			}
			set
			{
				if ((this._DeliveryAddressName != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressName = value;
					this.SendPropertyChanged("DeliveryAddressName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine1", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine1
		{
			get
			{
				return this._DeliveryAddressLine1;
			}
			set
			{
				if ((this._DeliveryAddressLine1 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine1 = value;
					this.SendPropertyChanged("DeliveryAddressLine1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine2", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine2
		{
			get
			{
				return this._DeliveryAddressLine2;
			}
			set
			{
				if ((this._DeliveryAddressLine2 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine2 = value;
					this.SendPropertyChanged("DeliveryAddressLine2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine3", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine3
		{
			get
			{
				return this._DeliveryAddressLine3;
			}
			set
			{
				if ((this._DeliveryAddressLine3 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine3 = value;
					this.SendPropertyChanged("DeliveryAddressLine3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressTown", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressTown
		{
			get
			{
				return this._DeliveryAddressTown;
			}
			set
			{
				if ((this._DeliveryAddressTown != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressTown = value;
					this.SendPropertyChanged("DeliveryAddressTown");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressPostcode", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressPostcode
		{
			get
			{
				return this._DeliveryAddressPostcode;
			}
			set
			{
				if ((this._DeliveryAddressPostcode != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressPostcode = value;
					this.SendPropertyChanged("DeliveryAddressPostcode");
				}
			}
		}
		
		/// <summary>
		/// Guarded id paired with the Zone reference. It cannot be changed directly after Zone has
		/// been loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZoneId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ZoneId
		{
			get
			{
				return this._ZoneId;
			}
			set
			{
				if ((this._ZoneId != value))
				{
					if (this._Zone.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ZoneId = value;
					this.SendPropertyChanged("ZoneId");
				}
			}
		}
		
		/// <summary>
		/// Guarded id paired with the AreaCode reference, following the same throw-once-loaded rule
		/// as the other key columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AreaCodeId
		{
			get
			{
				return this._AreaCodeId;
			}
			set
			{
				if ((this._AreaCodeId != value))
				{
					if (this._AreaCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AreaCodeId = value;
					this.SendPropertyChanged("AreaCodeId");
				}
			}
		}
		
		/// <summary>
		/// The site contact fields mirror the quote contact fields above. They are independent
		/// columns, and nothing here copies one set into the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactName", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SiteContactName
		{
			get
			{
				return this._SiteContactName;
			}
			set
			{
				if ((this._SiteContactName != value))
				{
					this.SendPropertyChanging();
					this._SiteContactName = value;
					this.SendPropertyChanged("SiteContactName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactTel", DbType="VarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string SiteContactTel
		{
			get
			{
				return this._SiteContactTel;
			}
			set
			{
				if ((this._SiteContactTel != value))
				{
					this.SendPropertyChanging();
					this._SiteContactTel = value;
					this.SendPropertyChanged("SiteContactTel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactEmail", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SiteContactEmail
		{
			get
			{
				return this._SiteContactEmail;
			}
			set
			{
				if ((this._SiteContactEmail != value))
				{
					this.SendPropertyChanging();
					this._SiteContactEmail = value;
					this.SendPropertyChanged("SiteContactEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactReceiveEmail", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SiteContactReceiveEmail
		{
			get
			{
				return this._SiteContactReceiveEmail;
			}
			set
			{
				if ((this._SiteContactReceiveEmail != value))
				{
					this.SendPropertyChanging();
					this._SiteContactReceiveEmail = value;
					this.SendPropertyChanged("SiteContactReceiveEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactReceiveSMS", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SiteContactReceiveSMS
		{
			get
			{
				return this._SiteContactReceiveSMS;
			}
			set
			{
				if ((this._SiteContactReceiveSMS != value))
				{
					this.SendPropertyChanging();
					this._SiteContactReceiveSMS = value;
					this.SendPropertyChanged("SiteContactReceiveSMS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LostTo", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LostTo
		{
			get
			{
				return this._LostTo;
			}
			set
			{
				if ((this._LostTo != value))
				{
					this.SendPropertyChanging();
					this._LostTo = value;
					this.SendPropertyChanged("LostTo");
				}
			}
		}
		
		/// <summary>
		/// SQL money keeps four decimal places. A LostBy of 12.34567 is therefore stored and read
		/// back as 12.3457, which the setter will then see as a different value from the one first
		/// assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LostBy", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> LostBy
		{
			get
			{
				return this._LostBy;
			}
			set
			{
				if ((this._LostBy != value))
				{
					this.SendPropertyChanging();
					this._LostBy = value;
					this.SendPropertyChanged("LostBy");
				}
			}
		}

		/// <summary>
		/// Header, body and footer content are unbounded non-Unicode text columns and are stored as
		/// given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HeaderContent", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HeaderContent
		{
			get
			{
				return this._HeaderContent;
			}
			set
			{
				if ((this._HeaderContent != value))
				{
					this.SendPropertyChanging();
					this._HeaderContent = value;
					this.SendPropertyChanged("HeaderContent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BodyContent", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BodyContent
		{
			get
			{
				return this._BodyContent;
			}
			set
			{
				if ((this._BodyContent != value))
				{
					this.SendPropertyChanging();
					this._BodyContent = value;
					this.SendPropertyChanged("BodyContent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FooterContent", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FooterContent
		{
			get
			{
				return this._FooterContent;
			}
			set
			{
				if ((this._FooterContent != value))
				{
					this.SendPropertyChanging();
					this._FooterContent = value;
					this.SendPropertyChanged("FooterContent");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(15) is Unicode, unlike the VarChar columns. Its 15-character limit is applied
		/// by the database on submit, not by this setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountNo", DbType="NVarChar(15)", UpdateCheck=UpdateCheck.Never)]
		public string AccountNo
		{
			get
			{
				return this._AccountNo;
			}
			set
			{
				if ((this._AccountNo != value))
				{
					this.SendPropertyChanging();
					this._AccountNo = value;
					this.SendPropertyChanged("AccountNo");
				}
			}
		}
		
		/// <summary>
		/// Unicode column limited to ten characters by the database. The setter accepts any length.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SicCode", DbType="NVarChar(10)", UpdateCheck=UpdateCheck.Never)]
		public string SicCode
		{
			get
			{
				return this._SicCode;
			}
			set
			{
				if ((this._SicCode != value))
				{
					this.SendPropertyChanging();
					this._SicCode = value;
					this.SendPropertyChanged("SicCode");
				}
			}
		}
		
		/// <summary>
		/// Non-nullable flag, false on a new Quote.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsPortalRequest", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsPortalRequest
		{
			get
			{
				return this._IsPortalRequest;
			}
			set
			{
				if ((this._IsPortalRequest != value))
				{
					this.SendPropertyChanging();
					this._IsPortalRequest = value;
					this.SendPropertyChanged("IsPortalRequest");
				}
			}
		}
		
		/// <summary>
		/// A nullable Bit gives three states: true, false and null, where null means the column was
		/// never set. Code reading it must handle the null case separately from false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsQuickQuote", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> IsQuickQuote
		{
			get
			{
				return this._IsQuickQuote;
			}
			set
			{
				if ((this._IsQuickQuote != value))
				{
					this.SendPropertyChanging();
					this._IsQuickQuote = value;
					this.SendPropertyChanged("IsQuickQuote");
				}
			}
		}
		
		/// <summary>
		/// Guarded id paired with the AddressType reference, not with a property named
		/// DeliveryAddressType. It throws once AddressType is loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DeliveryAddressTypeId
		{
			get
			{
				return this._DeliveryAddressTypeId;
			}
			set
			{
				if ((this._DeliveryAddressTypeId != value))
				{
					if (this._AddressType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DeliveryAddressTypeId = value;
					this.SendPropertyChanged("DeliveryAddressTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadSize", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LoadSize
		{
			get
			{
				return this._LoadSize;
			}
			set
			{
				if ((this._LoadSize != value))
				{
					this.SendPropertyChanging();
					this._LoadSize = value;
					this.SendPropertyChanged("LoadSize");
				}
			}
		}
		
		/// <summary>
		/// Unicode text, unlike Notes, which is VarChar(MAX). The two note columns are separate and
		/// independent.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotesPrivate", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string NotesPrivate
		{
			get
			{
				return this._NotesPrivate;
			}
			set
			{
				if ((this._NotesPrivate != value))
				{
					this.SendPropertyChanging();
					this._NotesPrivate = value;
					this.SendPropertyChanged("NotesPrivate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalCreated", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> PortalCreated
		{
			get
			{
				return this._PortalCreated;
			}
			set
			{
				if ((this._PortalCreated != value))
				{
					this.SendPropertyChanging();
					this._PortalCreated = value;
					this.SendPropertyChanged("PortalCreated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PortalId
		{
			get
			{
				return this._PortalId;
			}
			set
			{
				if ((this._PortalId != value))
				{
					this.SendPropertyChanging();
					this._PortalId = value;
					this.SendPropertyChanged("PortalId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReminderEmail", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ReminderEmail
		{
			get
			{
				return this._ReminderEmail;
			}
			set
			{
				if ((this._ReminderEmail != value))
				{
					this.SendPropertyChanging();
					this._ReminderEmail = value;
					this.SendPropertyChanged("ReminderEmail");
				}
			}
		}
		
		/// <summary>
		/// The reminder email, date and sent timestamp are separate columns. Nothing in this class
		/// sets the sent timestamp when the reminder date changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReminderDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ReminderDate
		{
			get
			{
				return this._ReminderDate;
			}
			set
			{
				if ((this._ReminderDate != value))
				{
					this.SendPropertyChanging();
					this._ReminderDate = value;
					this.SendPropertyChanged("ReminderDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReminderSentTimestamp", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ReminderSentTimestamp
		{
			get
			{
				return this._ReminderSentTimestamp;
			}
			set
			{
				if ((this._ReminderSentTimestamp != value))
				{
					this.SendPropertyChanging();
					this._ReminderSentTimestamp = value;
					this.SendPropertyChanged("ReminderSentTimestamp");
				}
			}
		}
		
		/// <summary>
		/// Guarded id paired with the QuoteLostReason reference. LostTo and LostBy are separate
		/// plain columns that this class does not link to it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LostReasonId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LostReasonId
		{
			get
			{
				return this._LostReasonId;
			}
			set
			{
				if ((this._LostReasonId != value))
				{
					if (this._QuoteLostReason.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LostReasonId = value;
					this.SendPropertyChanged("LostReasonId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundStartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> RoundStartDate
		{
			get
			{
				return this._RoundStartDate;
			}
			set
			{
				if ((this._RoundStartDate != value))
				{
					this.SendPropertyChanging();
					this._RoundStartDate = value;
					this.SendPropertyChanged("RoundStartDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundEndDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> RoundEndDate
		{
			get
			{
				return this._RoundEndDate;
			}
			set
			{
				if ((this._RoundEndDate != value))
				{
					this.SendPropertyChanging();
					this._RoundEndDate = value;
					this.SendPropertyChanged("RoundEndDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceFrom", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> InvoiceFrom
		{
			get
			{
				return this._InvoiceFrom;
			}
			set
			{
				if ((this._InvoiceFrom != value))
				{
					this.SendPropertyChanging();
					this._InvoiceFrom = value;
					this.SendPropertyChanged("InvoiceFrom");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceTo", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> InvoiceTo
		{
			get
			{
				return this._InvoiceTo;
			}
			set
			{
				if ((this._InvoiceTo != value))
				{
					this.SendPropertyChanging();
					this._InvoiceTo = value;
					this.SendPropertyChanged("InvoiceTo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceTypeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> InvoiceTypeId
		{
			get
			{
				return this._InvoiceTypeId;
			}
			set
			{
				if ((this._InvoiceTypeId != value))
				{
					this.SendPropertyChanging();
					this._InvoiceTypeId = value;
					this.SendPropertyChanged("InvoiceTypeId");
				}
			}
		}
		
		/// <summary>
		/// nchar(10) is fixed-length, so SQL Server pads shorter values with trailing spaces. For
		/// example, "Weekly" reads back as "Weekly" followed by four spaces, and comparing that
		/// with the unpadded original counts as a change in this setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cycle", DbType="nchar(10)", UpdateCheck=UpdateCheck.Never)]
		public string Cycle
		{
			get
			{
				return this._Cycle;
			}
			set
			{
				if ((this._Cycle != value))
				{
					this.SendPropertyChanging();
					this._Cycle = value;
					this.SendPropertyChanged("Cycle");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> JobStartDate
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
					this.SendPropertyChanged("JobStartDate");
				}
			}
		}
		
		/// <summary>
		/// Plain nullable date. Nothing here checks its order against the start dates.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobEndDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> JobEndDate
		{
			get
			{
				return this._JobEndDate;
			}
			set
			{
				if ((this._JobEndDate != value))
				{
					this.SendPropertyChanging();
					this._JobEndDate = value;
					this.SendPropertyChanged("JobEndDate");
				}
			}
		}

		/// <summary>
		/// Guarded id paired with the QuoteStatus reference. The string Status column earlier in
		/// the class is stored separately and is not derived from this id.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
					if (this._QuoteStatus.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._StatusId = value;
					this.SendPropertyChanged("StatusId");
				}
			}
		}
		
		/// <summary>
		/// The mapping declares this column as not nullable, but the field starts as null on a new
		/// Quote. A value is therefore expected before the row is inserted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteContactSurname", DbType="varchar(max)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string QuoteContactSurname
		{
			get
			{
				return this._QuoteContactSurname;
			}
			set
			{
				if ((this._QuoteContactSurname != value))
				{
					this.SendPropertyChanging();
					this._QuoteContactSurname = value;
					this.SendPropertyChanged("QuoteContactSurname");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactSurname", DbType="varchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string SiteContactSurname
		{
			get
			{
				return this._SiteContactSurname;
			}
			set
			{
				if ((this._SiteContactSurname != value))
				{
					this.SendPropertyChanging();
					this._SiteContactSurname = value;
					this.SendPropertyChanged("SiteContactSurname");
				}
			}
		}
		
		/// <summary>
		/// Guarded id paired with the Competitor reference. It throws once Competitor has been
		/// loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompetitorId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CompetitorId
		{
			get
			{
				return this._CompetitorId;
			}
			set
			{
				if ((this._CompetitorId != value))
				{
					if (this._Competitor.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CompetitorId = value;
					this.SendPropertyChanged("CompetitorId");
				}
			}
		}
		
		/// <summary>
		/// Free-text name for the quote, unbounded and non-Unicode.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="varchar(max)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Guarded id for the QuoteContactType reference. It is one of two ids pointing at the
		/// ContactType table.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteContactTypeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QuoteContactTypeId
		{
			get
			{
				return this._QuoteContactTypeId;
			}
			set
			{
				if ((this._QuoteContactTypeId != value))
				{
					if (this._QuoteContactType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._QuoteContactTypeId = value;
					this.SendPropertyChanged("QuoteContactTypeId");
				}
			}
		}
		
		/// <summary>
		/// Guarded id for the SiteContactType reference, the second ContactType link.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactTypeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SiteContactTypeId
		{
			get
			{
				return this._SiteContactTypeId;
			}
			set
			{
				if ((this._SiteContactTypeId != value))
				{
					if (this._SiteContactType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SiteContactTypeId = value;
					this.SendPropertyChanged("SiteContactTypeId");
				}
			}
		}
		
		/// <summary>
		/// Nullable flag with three states. Null and false are distinct values here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Lead", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Lead
		{
			get
			{
				return this._Lead;
			}
			set
			{
				if ((this._Lead != value))
				{
					this.SendPropertyChanging();
					this._Lead = value;
					this.SendPropertyChanged("Lead");
				}
			}
		}
		
		/// <summary>
		/// The property is a non-nullable bool while the DbType is plain bit. A new Quote saves
		/// false unless the caller sets it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsNewAddress", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool IsNewAddress
		{
			get
			{
				return this._IsNewAddress;
			}
			set
			{
				if ((this._IsNewAddress != value))
				{
					this.SendPropertyChanging();
					this._IsNewAddress = value;
					this.SendPropertyChanged("IsNewAddress");
				}
			}
		}
		
		/// <summary>
		/// Ref1 to Ref3 are Unicode fields, each limited to 250 characters by the database on
		/// submit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref1", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Ref1
		{
			get
			{
				return this._Ref1;
			}
			set
			{
				if ((this._Ref1 != value))
				{
					this.SendPropertyChanging();
					this._Ref1 = value;
					this.SendPropertyChanged("Ref1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref2", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Ref2
		{
			get
			{
				return this._Ref2;
			}
			set
			{
				if ((this._Ref2 != value))
				{
					this.SendPropertyChanging();
					this._Ref2 = value;
					this.SendPropertyChanged("Ref2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref3", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Ref3
		{
			get
			{
				return this._Ref3;
			}
			set
			{
				if ((this._Ref3 != value))
				{
					this.SendPropertyChanging();
					this._Ref3 = value;
					this.SendPropertyChanged("Ref3");
				}
			}
		}

        /// <summary>
        /// Tri-state flag; null means no answer was recorded.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalPermitEnableYesNoAnswer", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> PortalPermitEnableYesNoAnswer
		{
			get
			{
				return this._PortalPermitEnableYesNoAnswer;
			}
			set
			{
				if ((this._PortalPermitEnableYesNoAnswer != value))
				{
					this.SendPropertyChanging();
					this._PortalPermitEnableYesNoAnswer = value;
					this.SendPropertyChanged("PortalPermitEnableYesNoAnswer");
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipCollectionDate", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> SkipCollectionDate
		{
			get
			{
				return this._SkipCollectionDate;
			}
			set
			{
				if ((this._SkipCollectionDate != value))
				{
					this.SendPropertyChanging();
					this._SkipCollectionDate = value;
					this.SendPropertyChanged("SkipCollectionDate");
				}
			}
		}

        /// <summary>
        /// No DbType is given here, so LINQ to SQL infers the column type from the string property.
        /// The mapping also declares the column as not nullable.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BuyersName", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string BuyersName
		{
			get
			{
				return this._BuyersName;
			}
			set
			{
				if ((this._BuyersName != value))
				{
					this.SendPropertyChanging();
					this._BuyersName = value;
					this.SendPropertyChanged("BuyersName");
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InternalNotes", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string InternalNotes
		{
			get
			{
				return this._InternalNotes;
			}
			set
			{
				if ((this._InternalNotes != value))
				{
					this.SendPropertyChanging();
					this._InternalNotes = value;
					this.SendPropertyChanged("InternalNotes");
				}
			}
		}

		/// <summary>
		/// Plain int with no association declared in this class. Unlike the foreign-key ids above,
		/// it has no guard and no navigation property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CopiedFromQuoteId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CopiedFromQuoteId
		{
			get
			{
				return this._CopiedFromQuoteId;
			}
			set
			{
				if ((this._CopiedFromQuoteId != value))
				{
					this.SendPropertyChanging();
					this._CopiedFromQuoteId = value;
					this.SendPropertyChanged("CopiedFromQuoteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImportReference", DbType="nvarchar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ImportReference
		{
			get
			{
				return this._ImportReference;
			}
			set
			{
				if ((this._ImportReference != value))
				{
					this.SendPropertyChanging();
					this._ImportReference = value;
					this.SendPropertyChanged("ImportReference");
				}
			}
		}

		/// <summary>
		/// Holds QuoteItem rows whose QuoteId equals this Quote's Id. When a new Quote and its
		/// items are submitted together, LINQ to SQL inserts the Quote first so the generated Id is
		/// available to the items.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Quote_QuoteItem", Storage="_QuoteItems", ThisKey="Id", OtherKey="QuoteId")]
		public EntitySet<QuoteItem> QuoteItems
		{
			get
			{
				return this._QuoteItems;
			}
			set
			{
				// Assign replaces the contents of the existing set with the given sequence instead
				// of swapping the instance. The attach and detach callbacks therefore still run
				// for every item added or removed.
				this._QuoteItems.Assign(value);
			}
		}
		
		/// <summary>
		/// The OtherKey names the column on SkipOrder as QuouteId, spelt as shown. RMCOrders and
		/// MaterialOrders below use the same key name.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Quote_SkipOrder", Storage="_SkipOrders", ThisKey="Id", OtherKey="QuouteId")]
		public EntitySet<SkipOrder> SkipOrders
		{
			get
			{
				return this._SkipOrders;
			}
			set
			{
				this._SkipOrders.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Quote_RMCOrder", Storage="_RMCOrders", ThisKey="Id", OtherKey="QuouteId")]
		public EntitySet<RMCOrder> RMCOrders
		{
			get
			{
				return this._RMCOrders;
			}
			set
			{
				this._RMCOrders.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Quote_MaterialOrder", Storage="_MaterialOrders", ThisKey="Id", OtherKey="QuouteId")]
		public EntitySet<MaterialOrder> MaterialOrders
		{
			get
			{
				return this._MaterialOrders;
			}
			set
			{
				this._MaterialOrders.Assign(value);
			}
		}
		
		/// <summary>
		/// IsUnique with IsForeignKey false makes this a one-to-one link whose key, QuoteId, lives
		/// on the HazOrder side. Despite the plural name, it holds at most one HazOrder.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Quote_HazOrder", Storage="_HazOrders", ThisKey="Id", OtherKey="QuoteId", IsUnique=true, IsForeignKey=false)]
		public HazOrder HazOrders
		{
			get
			{
				return this._HazOrders.Entity;
			}
			set
			{
				HazOrder previousValue = this._HazOrders.Entity;
				// The second condition lets the first assignment through even when the value
				// equals the current one, for example null on a fresh object. The reference then
				// becomes marked as assigned.
				if (((previousValue != value) 
							|| (this._HazOrders.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// The old HazOrder is detached before the new one is stored. Clearing our side
					// first means that if setting previousValue.Quote calls back into this setter,
					// the guard finds nothing left to change.
					if ((previousValue != null))
					{
						this._HazOrders.Entity = null;
						previousValue.Quote = null;
					}
					this._HazOrders.Entity = value;
					if ((value != null))
					{
						// The back-reference is set on the new HazOrder because that side carries
						// the key linking it to this Quote.
						value.Quote = this;
					}
					this.SendPropertyChanged("HazOrders");
				}
			}
		}
		
		/// <summary>
		/// This setter keeps three things in step: the reference itself, the DeliveryAddressTypeId
		/// field, and the Quotes collection on both the old and the new AddressType.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressType_Quote", Storage="_AddressType", ThisKey="DeliveryAddressTypeId", OtherKey="Id", IsForeignKey=true)]
		public AddressType AddressType
		{
			get
			{
				return this._AddressType.Entity;
			}
			set
			{
				AddressType previousValue = this._AddressType.Entity;
				// Proceeds when the entity differs or the reference has never been loaded or
				// assigned, so a first assignment of the same value still marks the reference as
				// set.
				if (((previousValue != value) 
							|| (this._AddressType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The field is nulled before removing this Quote from the old parent's
						// Quotes. If that removal calls back here with null, the guard sees an
						// unchanged, assigned reference and stops, which avoids recursion.
						this._AddressType.Entity = null;
						previousValue.Quotes.Remove(this);
					}
					this._AddressType.Entity = value;
					if ((value != null))
					{
						// Adding to the new parent's collection keeps its Quotes list consistent
						// with this reference without a reload.
						value.Quotes.Add(this);
						// The Id is written straight into the backing field, skipping the
						// DeliveryAddressTypeId setter, which would throw now that the reference
						// is assigned. No separate change event is raised for the id. Assigning an
						// AddressType whose Id is 7 leaves DeliveryAddressTypeId at 7.
						this._DeliveryAddressTypeId = value.Id;
					}
					else
					{
						// Assigning null also clears the key, so the row is saved with no address
						// type.
						this._DeliveryAddressTypeId = default(Nullable<int>);
					}
					// Only the navigation property's name is announced, even though the id field
					// changed too.
					this.SendPropertyChanged("AddressType");
				}
			}
		}
		
		/// <summary>
		/// Follows the same pattern as AddressType. It updates the Quotes collections on both
		/// AreaCode objects and writes _AreaCodeId directly, so assigning an AreaCode with Id 12
		/// leaves AreaCodeId at 12, while null clears it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AreaCode_Quote", Storage="_AreaCode", ThisKey="AreaCodeId", OtherKey="Id", IsForeignKey=true)]
		public AreaCode AreaCode
		{
			get
			{
				return this._AreaCode.Entity;
			}
			set
			{
				AreaCode previousValue = this._AreaCode.Entity;
				if (((previousValue != value) 
							|| (this._AreaCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The field is cleared before removal so that a callback from the old
						// AreaCode's collection finds nothing left to undo.
						this._AreaCode.Entity = null;
						previousValue.Quotes.Remove(this);
					}
					this._AreaCode.Entity = value;
					if ((value != null))
					{
						value.Quotes.Add(this);
						this._AreaCodeId = value.Id;
					}
					else
					{
						this._AreaCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("AreaCode");
				}
			}
		}
		
		/// <summary>
		/// Setting SalesRep is the supported way to change SalesRepId after the reference is
		/// loaded. It writes _SalesRepId without going through the throwing id setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SalesRep_Quote", Storage="_SalesRep", ThisKey="SalesRepId", OtherKey="Id", IsForeignKey=true)]
		public SalesRep SalesRep
		{
			get
			{
				return this._SalesRep.Entity;
			}
			set
			{
				SalesRep previousValue = this._SalesRep.Entity;
				if (((previousValue != value) 
							|| (this._SalesRep.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clears our side first, then drops this Quote from the previous rep's
						// Quotes collection.
						this._SalesRep.Entity = null;
						previousValue.Quotes.Remove(this);
					}
					this._SalesRep.Entity = value;
					if ((value != null))
					{
						value.Quotes.Add(this);
						// Copies the new rep's Id into the key. For example, a rep with Id 3 makes
						// SalesRepId read 3.
						this._SalesRepId = value.Id;
					}
					else
					{
						this._SalesRepId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SalesRep");
				}
			}
		}
		
		/// <summary>
		/// Follows the same synchronising pattern for Zone: collection membership on both sides
		/// plus the ZoneId field. Null clears ZoneId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_Quote", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
		public Zone Zone
		{
			get
			{
				return this._Zone.Entity;
			}
			set
			{
				Zone previousValue = this._Zone.Entity;
				if (((previousValue != value) 
							|| (this._Zone.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Zone.Entity = null;
						previousValue.Quotes.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.Quotes.Add(this);
						// Sets ZoneId from the zone directly, bypassing its guarded setter.
						this._ZoneId = value.Id;
					}
					else
					{
						this._ZoneId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Zone");
				}
			}
		}
		
		/// <summary>
		/// Assigning Account moves this Quote between the Quotes collections of the old and new
		/// Account and sets AccountId. For example, an Account with Id 42 leaves AccountId at 42,
		/// while null sets it to null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Quote", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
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
						// Cleared before removal so that a detach callback on the old Account
						// cannot re-enter with a stale value.
						this._Account.Entity = null;
						previousValue.Quotes.Remove(this);
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						value.Quotes.Add(this);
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
		/// This reference is backed by the DeliveryAddressId column. Setting it updates that id and
		/// both Addresses' Quotes collections in one step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Quote", Storage="_Address", ThisKey="DeliveryAddressId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Quotes.Remove(this);
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						value.Quotes.Add(this);
						// The key written here is DeliveryAddressId, not a column named AddressId.
						this._DeliveryAddressId = value.Id;
					}
					else
					{
						this._DeliveryAddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
        /// <summary>
        /// Keyed on LostReasonId. It follows the same collection and key synchronisation as the
        /// other foreign-key references.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuoteLostReason_Quote", Storage="_QuoteLostReason", ThisKey="LostReasonId", OtherKey="Id", IsForeignKey=true)]
		public QuoteLostReason QuoteLostReason
		{
			get
			{
				return this._QuoteLostReason.Entity;
			}
			set
			{
				QuoteLostReason previousValue = this._QuoteLostReason.Entity;
				if (((previousValue != value) 
							|| (this._QuoteLostReason.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._QuoteLostReason.Entity = null;
						previousValue.Quotes.Remove(this);
					}
					this._QuoteLostReason.Entity = value;
					if ((value != null))
					{
						value.Quotes.Add(this);
						// Copies the reason's Id into LostReasonId; null clears it.
						this._LostReasonId = value.Id;
					}
					else
					{
						this._LostReasonId = default(Nullable<int>);
					}
					this.SendPropertyChanged("QuoteLostReason");
				}
			}
		}
		
        /// <summary>
        /// Keyed on StatusId. Assigning a QuoteStatus updates StatusId but leaves the string Status
        /// column untouched.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuoteStatus_Quote", Storage="_QuoteStatus", ThisKey="StatusId", OtherKey="Id", IsForeignKey=true)]
		public QuoteStatus QuoteStatus
		{
			get
			{
				return this._QuoteStatus.Entity;
			}
			set
			{
				QuoteStatus previousValue = this._QuoteStatus.Entity;
				if (((previousValue != value) 
							|| (this._QuoteStatus.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._QuoteStatus.Entity = null;
						previousValue.Quotes.Remove(this);
					}
					this._QuoteStatus.Entity = value;
					if ((value != null))
					{
						value.Quotes.Add(this);
						// Writes the key field directly, because the StatusId setter would throw
						// now that the reference is assigned.
						this._StatusId = value.Id;
					}
					else
					{
						this._StatusId = default(Nullable<int>);
					}
					this.SendPropertyChanged("QuoteStatus");
				}
			}
		}

        /// <summary>
        /// This setter only swaps the held entity when the reference differs and raises the two
        /// events. CompetitorId is not written here, and no collection on the Competitor side is
        /// updated.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Competitor_Quote", Storage="_Competitor", ThisKey="CompetitorId", OtherKey="Id", IsForeignKey=true)]
		public Competitor Competitor
		{
			get
			{
				return this._Competitor.Entity;
			}
			set
			{
				// A plain reference comparison with no HasLoadedOrAssignedValue test, so assigning
				// the same value, null included, does nothing.
				if ((this._Competitor.Entity != value))
				{
					this.SendPropertyChanging();
					this._Competitor.Entity = value;
					this.SendPropertyChanged("Competitor");
				}
			}
		}
		
		/// <summary>
		/// Like Competitor, this setter replaces only the held ContactType and raises the events.
		/// QuoteContactTypeId is not written here.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ContactType_Quote", Storage="_QuoteContactType", ThisKey="QuoteContactTypeId", OtherKey="Id", IsForeignKey=true)]
		public ContactType QuoteContactType
		{
			get
			{
				return this._QuoteContactType.Entity;
			}
			set
			{
				if ((this._QuoteContactType.Entity != value))
				{
					this.SendPropertyChanging();
					this._QuoteContactType.Entity = value;
					this.SendPropertyChanged("QuoteContactType");
				}
			}
		}
		
		/// <summary>
		/// Same behaviour as QuoteContactType, for the second ContactType link keyed on
		/// SiteContactTypeId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ContactType_Quote1", Storage="_SiteContactType", ThisKey="SiteContactTypeId", OtherKey="Id", IsForeignKey=true)]
		public ContactType SiteContactType
		{
			get
			{
				return this._SiteContactType.Entity;
			}
			set
			{
				if ((this._SiteContactType.Entity != value))
				{
					this.SendPropertyChanging();
					this._SiteContactType.Entity = value;
					this.SendPropertyChanged("SiteContactType");
				}
			}
		}
		
		/// <summary>
		/// Raised with the shared empty-name args before any mapped field or reference changes.
		/// LINQ to SQL subscribes to this event when the entity is tracked.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a change, carrying the property's name. A setter that does not change the
		/// value never raises it.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual so a subclass can hook every pre-change notification. When there are no
		/// subscribers, the call does nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Passes the shared static args, so this call allocates nothing however often
				// setters run.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, this builds a fresh args object each time so listeners can
		/// tell which property changed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
        #region Attachment handlers

		/// <summary>
		/// Called by the QuoteItems set when an item is added. Raising PropertyChanging first lets
		/// the tracker record this Quote as changing before the item's back-reference is pointed at
		/// it.
		/// </summary>
		private void attach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.Quote = this;
		}
		
		/// <summary>
		/// Called when an item is removed from QuoteItems. It leaves the item with no Quote, which
		/// is not the same as deleting the item.
		/// </summary>
		private void detach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.Quote = null;
		}
		
		/// <summary>
		/// Same role as the QuoteItems handlers, for the SkipOrders set created in the constructor.
		/// </summary>
		private void attach_SkipOrders(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Quote = this;
		}
		
		/// <summary>
		/// Runs on removal from SkipOrders and unhooks the order from this Quote.
		/// </summary>
		private void detach_SkipOrders(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Quote = null;
		}
		
		/// <summary>
		/// Attach handler for RMCOrders. It points each added order at this Quote.
		/// </summary>
		private void attach_RMCOrders(RMCOrder entity)
		{
			this.SendPropertyChanging();
			entity.Quote = this;
		}
		
		/// <summary>
		/// Detach handler for RMCOrders. It clears the removed order's Quote.
		/// </summary>
		private void detach_RMCOrders(RMCOrder entity)
		{
			this.SendPropertyChanging();
			entity.Quote = null;
		}
		
		/// <summary>
		/// Attach handler for MaterialOrders. It follows the same order of steps as the others:
		/// changing notification first, then the back-reference.
		/// </summary>
		private void attach_MaterialOrders(MaterialOrder entity)
		{
			this.SendPropertyChanging();
			entity.Quote = this;
		}
		
		/// <summary>
		/// Detach handler for MaterialOrders. It nulls the removed order's Quote after announcing
		/// the change.
		/// </summary>
		private void detach_MaterialOrders(MaterialOrder entity)
		{
			this.SendPropertyChanging();
			entity.Quote = null;
		}

		#endregion

	}
}
#pragma warning restore 1591
