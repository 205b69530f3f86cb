/*
 * Maps one row of dbo.Invoice to a LINQ to SQL entity and ties it to related rows. Three child
 * collections (invoice items, transaction items, ledger activities) match on this Id, and five
 * parent references (account, credit reason and three run trackers) each sit beside a raw key
 * column. Every column setter follows one pattern: compare, raise PropertyChanging, store, raise
 * PropertyChanged. Key setters refuse changes once their parent object is loaded or assigned, and
 * parent setters write the key field directly, so a key and its object cannot disagree. The child
 * sets call the attach and detach methods at the end, which point each child back at this invoice
 * or clear its link.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Invoice")]
	public partial class Invoice : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared argument object with an empty property name is passed to every
		/// PropertyChanging call on every Invoice, so a listener learns that this entity is about
		/// to change but not which member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Holds the BigInt identity key. It stays 0 on a new Invoice until an insert is submitted
		/// and AutoSync copies the database-assigned value back.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// Children whose InvoiceId equals this Id. The set is built once in the constructor with
		/// attach and detach callbacks and is never replaced afterwards.
		/// </summary>
		private EntitySet<InvoiceItem> _InvoiceItems;
		
		private EntitySet<TransactionItem> _TransactionItems;
		
		private System.Nullable<int> _AccountId;
		
		/// <summary>
		/// Holds the loaded or assigned Account, if any. While it is empty, the AccountId setter
		/// may change the raw key freely.
		/// </summary>
		private EntityRef<Account> _Account;
		
		private string _CompanyCode;
		
		private System.Nullable<int> _CompanyId;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _CreatedDate;
		
		private System.Nullable<System.DateTime> _CreditNoteAuthorized;
		
		private string _CreditNoteAuthorizedBy;
		
		/// <summary>
		/// Free-text column named CreditReason. The linked CreditReason entity lives in
		/// _CreditReason1 and is exposed as CreditReason1, because a class cannot have two members
		/// with the same name.
		/// </summary>
		private string _CreditReason;
		
		private System.Nullable<int> _CreditReasonId;
		
		private EntityRef<CreditReason> _CreditReason1;
		
		private System.Nullable<long> _CreditingInvoiceId;
		
		private bool _Deleted;
		
		private System.Nullable<long> _DocumentId;
		
		private System.Nullable<System.DateTime> _FromDate;
		
		private string _GroupingCategory;
		
		private System.Nullable<int> _GroupingLevel1;
		
		private string _GroupingLevel1SubCode;
		
		private string _GroupingLevel1SubDesc;
		
		private string _GroupingLevel1SubExtraDesc1;
		
		private string _GroupingLevel1SubExtraDesc2;
		
		private string _GroupingLevel1SubExtraDesc3;
		
		private bool _GroupingLevel2;
		
		private bool _GroupingLevel3;
		
		private bool _InDispute;
		
		private System.Nullable<System.DateTime> _InvoiceDate;
		
		private System.Nullable<int> _InvoiceFrequencyId;
		
		/// <summary>
		/// Non-nullable key of the linked InvoiceRunTracker. Unlike the other tracker keys it
		/// cannot hold null, so clearing the tracker sets it to 0.
		/// </summary>
		private int _TrackerId;
		
		private EntityRef<InvoiceRunTracker> _InvoiceRunTracker;
		
		private bool _IsAuthorized;
		
		private bool _IsAuthorizedRejected;
		
		private bool _IsEmailed;
		
		private System.Nullable<bool> _IsPosted;
		
		private bool _IsPrinted;
		
		private bool _IsSetForEmail;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		/// <summary>
		/// Ledger rows that point back at this invoice through their InvoiceId, kept in step by the
		/// attach and detach callbacks below.
		/// </summary>
		private EntitySet<LedgerActivity> _LedgerActivities;
		
		private System.Nullable<int> _OriginalDocumentId;
		
		private System.Nullable<int> _OutputGrouping;
		
		private System.Nullable<int> _OutputGroupingTrade;
		
		private bool _PortalCreated;
		
		private System.Nullable<long> _PortalId;
		
		private string _Prefix;
		
		private System.Nullable<long> _PurchaseDocId;
		
		/// <summary>
		/// Key of the linked PurchaseRunTracker. It is a long, whereas SelfBillTrackerId and
		/// TrackerId are ints.
		/// </summary>
		private System.Nullable<long> _PurchaseRunTrackerId;
		
		private EntityRef<PurchaseRunTracker> _PurchaseRunTracker;
		
		private string _PurchaseSupplierCode;
		
		private System.Nullable<int> _PurchaseSupplierId;
		
		private string _RunType;
		
		private string _SelfBillCode;
		
		private System.Nullable<long> _SelfBillDocId;
		
		private System.Nullable<int> _SelfBillId;
		
		private System.Nullable<int> _SelfBillTrackerId;
		
		private EntityRef<SelfBillRunTracker> _SelfBillRunTracker;
		
		private string _ThirdPartyContractNo;
		
		private System.Nullable<System.DateTime> _ToDate;
		
		private System.Nullable<decimal> _TotalGross;
		
		private System.Nullable<decimal> _TotalNett;
		
		private System.Nullable<decimal> _TotalVat;
		
		private string _UserMessage;
		
		private string _VatCode;
		
		private System.Nullable<decimal> _VatRate;
		
		public Invoice()
		{
			// Each EntitySet is given callbacks bound to this instance. Adding a child to any of
			// the three collections points that child back at this invoice, and removing it clears
			// the link.
			this._InvoiceItems = new EntitySet<InvoiceItem>(new Action<InvoiceItem>(this.attach_InvoiceItems), new Action<InvoiceItem>(this.detach_InvoiceItems));
			this._TransactionItems = new EntitySet<TransactionItem>(new Action<TransactionItem>(this.attach_TransactionItems), new Action<TransactionItem>(this.detach_TransactionItems));
			// A default EntityRef counts as neither loaded nor assigned, so the raw key properties
			// can be set before any parent object is.
			this._Account = default(EntityRef<Account>);
			this._CreditReason1 = default(EntityRef<CreditReason>);
			this._InvoiceRunTracker = default(EntityRef<InvoiceRunTracker>);
			this._LedgerActivities = new EntitySet<LedgerActivity>(new Action<LedgerActivity>(this.attach_LedgerActivities), new Action<LedgerActivity>(this.detach_LedgerActivities));
			this._PurchaseRunTracker = default(EntityRef<PurchaseRunTracker>);
			this._SelfBillRunTracker = default(EntityRef<SelfBillRunTracker>);
		}
		
		/// <summary>
		/// Identity primary key filled in by the database. AutoSync.OnInsert writes the generated
		/// value back after insert. UpdateCheck.Never here and on every other column leaves all
		/// columns out of the optimistic concurrency check, so an update is applied whatever
		/// another writer changed since the row was read.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Equal values return early without events, so assigning the same value again does
				// not mark the entity as changed.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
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
					// Once an Account object is loaded or assigned, the raw key may no longer
					// change on its own, since it would then disagree with that object. Example:
					// after Account is set to an account whose Id is 7, AccountId = 9 throws
					// ForeignKeyReferenceAlreadyHasValueException, while AccountId = 7 is stopped
					// by the equality test above and does not throw.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CompanyCode
		{
			get
			{
				return this._CompanyCode;
			}
			set
			{
				// Strings compare by value, so assigning equal text held in a different instance
				// raises no events. Null and an empty string count as different.
				if ((this._CompanyCode != value))
				{
					this.SendPropertyChanging();
					this._CompanyCode = value;
					this.SendPropertyChanged("CompanyCode");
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
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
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
				// Lifted comparison on nullable dates: null against null is equal and skips the
				// events, while null against any date is a change.
				if ((this._CreatedDate != value))
				{
					this.SendPropertyChanging();
					this._CreatedDate = value;
					this.SendPropertyChanged("CreatedDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditNoteAuthorized", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CreditNoteAuthorized
		{
			get
			{
				return this._CreditNoteAuthorized;
			}
			set
			{
				if ((this._CreditNoteAuthorized != value))
				{
					this.SendPropertyChanging();
					this._CreditNoteAuthorized = value;
					this.SendPropertyChanged("CreditNoteAuthorized");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditNoteAuthorizedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditNoteAuthorizedBy
		{
			get
			{
				return this._CreditNoteAuthorizedBy;
			}
			set
			{
				if ((this._CreditNoteAuthorizedBy != value))
				{
					this.SendPropertyChanging();
					this._CreditNoteAuthorizedBy = value;
					this.SendPropertyChanged("CreditNoteAuthorizedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditReason", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditReason
		{
			get
			{
				return this._CreditReason;
			}
			set
			{
				if ((this._CreditReason != value))
				{
					this.SendPropertyChanging();
					this._CreditReason = value;
					this.SendPropertyChanged("CreditReason");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditReasonId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CreditReasonId
		{
			get
			{
				return this._CreditReasonId;
			}
			set
			{
				if ((this._CreditReasonId != value))
				{
					// Same guard as AccountId. While a CreditReason1 object is present, only the
					// CreditReason1 setter may move this key.
					if (this._CreditReason1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CreditReasonId = value;
					this.SendPropertyChanged("CreditReasonId");
				}
			}
		}
		
		/// <summary>
		/// A plain BigInt column with no association or guard attached here, so any value is stored
		/// exactly as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditingInvoiceId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> CreditingInvoiceId
		{
			get
			{
				return this._CreditingInvoiceId;
			}
			set
			{
				if ((this._CreditingInvoiceId != value))
				{
					this.SendPropertyChanging();
					this._CreditingInvoiceId = value;
					this.SendPropertyChanged("CreditingInvoiceId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DocumentId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> DocumentId
		{
			get
			{
				return this._DocumentId;
			}
			set
			{
				if ((this._DocumentId != value))
				{
					this.SendPropertyChanging();
					this._DocumentId = value;
					this.SendPropertyChanged("DocumentId");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupingCategory", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string GroupingCategory
		{
			get
			{
				return this._GroupingCategory;
			}
			set
			{
				if ((this._GroupingCategory != value))
				{
					this.SendPropertyChanging();
					this._GroupingCategory = value;
					this.SendPropertyChanged("GroupingCategory");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupingLevel1", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> GroupingLevel1
		{
			get
			{
				return this._GroupingLevel1;
			}
			set
			{
				if ((this._GroupingLevel1 != value))
				{
					this.SendPropertyChanging();
					this._GroupingLevel1 = value;
					this.SendPropertyChanged("GroupingLevel1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupingLevel1SubCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string GroupingLevel1SubCode
		{
			get
			{
				return this._GroupingLevel1SubCode;
			}
			set
			{
				if ((this._GroupingLevel1SubCode != value))
				{
					this.SendPropertyChanging();
					this._GroupingLevel1SubCode = value;
					this.SendPropertyChanged("GroupingLevel1SubCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupingLevel1SubDesc", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string GroupingLevel1SubDesc
		{
			get
			{
				return this._GroupingLevel1SubDesc;
			}
			set
			{
				if ((this._GroupingLevel1SubDesc != value))
				{
					this.SendPropertyChanging();
					this._GroupingLevel1SubDesc = value;
					this.SendPropertyChanged("GroupingLevel1SubDesc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupingLevel1SubExtraDesc1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string GroupingLevel1SubExtraDesc1
		{
			get
			{
				return this._GroupingLevel1SubExtraDesc1;
			}
			set
			{
				if ((this._GroupingLevel1SubExtraDesc1 != value))
				{
					this.SendPropertyChanging();
					this._GroupingLevel1SubExtraDesc1 = value;
					this.SendPropertyChanged("GroupingLevel1SubExtraDesc1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupingLevel1SubExtraDesc2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string GroupingLevel1SubExtraDesc2
		{
			get
			{
				return this._GroupingLevel1SubExtraDesc2;
			}
			set
			{
				if ((this._GroupingLevel1SubExtraDesc2 != value))
				{
					this.SendPropertyChanging();
					this._GroupingLevel1SubExtraDesc2 = value;
					this.SendPropertyChanged("GroupingLevel1SubExtraDesc2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupingLevel1SubExtraDesc3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string GroupingLevel1SubExtraDesc3
		{
			get
			{
				return this._GroupingLevel1SubExtraDesc3;
			}
			set
			{
				if ((this._GroupingLevel1SubExtraDesc3 != value))
				{
					this.SendPropertyChanging();
					this._GroupingLevel1SubExtraDesc3 = value;
					this.SendPropertyChanged("GroupingLevel1SubExtraDesc3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupingLevel2", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool GroupingLevel2
		{
			get
			{
				return this._GroupingLevel2;
			}
			set
			{
				if ((this._GroupingLevel2 != value))
				{
					this.SendPropertyChanging();
					this._GroupingLevel2 = value;
					this.SendPropertyChanged("GroupingLevel2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupingLevel3", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool GroupingLevel3
		{
			get
			{
				return this._GroupingLevel3;
			}
			set
			{
				if ((this._GroupingLevel3 != value))
				{
					this.SendPropertyChanging();
					this._GroupingLevel3 = value;
					this.SendPropertyChanged("GroupingLevel3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InDispute", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool InDispute
		{
			get
			{
				return this._InDispute;
			}
			set
			{
				if ((this._InDispute != value))
				{
					this.SendPropertyChanging();
					this._InDispute = value;
					this.SendPropertyChanged("InDispute");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> InvoiceDate
		{
			get
			{
				return this._InvoiceDate;
			}
			set
			{
				if ((this._InvoiceDate != value))
				{
					this.SendPropertyChanging();
					this._InvoiceDate = value;
					this.SendPropertyChanged("InvoiceDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceFrequencyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> InvoiceFrequencyId
		{
			get
			{
				return this._InvoiceFrequencyId;
			}
			set
			{
				if ((this._InvoiceFrequencyId != value))
				{
					this.SendPropertyChanging();
					this._InvoiceFrequencyId = value;
					this.SendPropertyChanged("InvoiceFrequencyId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrackerId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int TrackerId
		{
			get
			{
				return this._TrackerId;
			}
			set
			{
				if ((this._TrackerId != value))
				{
					// The guard applies to this non-nullable key too. Once InvoiceRunTracker is
					// loaded or assigned, changing TrackerId on its own throws.
					if (this._InvoiceRunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TrackerId = value;
					this.SendPropertyChanged("TrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsAuthorized", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsAuthorized
		{
			get
			{
				return this._IsAuthorized;
			}
			set
			{
				if ((this._IsAuthorized != value))
				{
					this.SendPropertyChanging();
					this._IsAuthorized = value;
					this.SendPropertyChanged("IsAuthorized");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsAuthorizedRejected", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsAuthorizedRejected
		{
			get
			{
				return this._IsAuthorizedRejected;
			}
			set
			{
				if ((this._IsAuthorizedRejected != value))
				{
					this.SendPropertyChanging();
					this._IsAuthorizedRejected = value;
					this.SendPropertyChanged("IsAuthorizedRejected");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsEmailed", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsEmailed
		{
			get
			{
				return this._IsEmailed;
			}
			set
			{
				if ((this._IsEmailed != value))
				{
					this.SendPropertyChanging();
					this._IsEmailed = value;
					this.SendPropertyChanged("IsEmailed");
				}
			}
		}
		
		/// <summary>
		/// The only nullable flag on the entity, so it has three states. Changing it from null to
		/// false counts as a change and raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsPosted", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> IsPosted
		{
			get
			{
				return this._IsPosted;
			}
			set
			{
				if ((this._IsPosted != value))
				{
					this.SendPropertyChanging();
					this._IsPosted = value;
					this.SendPropertyChanged("IsPosted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsPrinted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsPrinted
		{
			get
			{
				return this._IsPrinted;
			}
			set
			{
				if ((this._IsPrinted != value))
				{
					this.SendPropertyChanging();
					this._IsPrinted = value;
					this.SendPropertyChanged("IsPrinted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsSetForEmail", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsSetForEmail
		{
			get
			{
				return this._IsSetForEmail;
			}
			set
			{
				if ((this._IsSetForEmail != value))
				{
					this.SendPropertyChanging();
					this._IsSetForEmail = value;
					this.SendPropertyChanged("IsSetForEmail");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginalDocumentId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OriginalDocumentId
		{
			get
			{
				return this._OriginalDocumentId;
			}
			set
			{
				if ((this._OriginalDocumentId != value))
				{
					this.SendPropertyChanging();
					this._OriginalDocumentId = value;
					this.SendPropertyChanged("OriginalDocumentId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutputGrouping", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OutputGrouping
		{
			get
			{
				return this._OutputGrouping;
			}
			set
			{
				if ((this._OutputGrouping != value))
				{
					this.SendPropertyChanging();
					this._OutputGrouping = value;
					this.SendPropertyChanged("OutputGrouping");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutputGroupingTrade", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OutputGroupingTrade
		{
			get
			{
				return this._OutputGroupingTrade;
			}
			set
			{
				if ((this._OutputGroupingTrade != value))
				{
					this.SendPropertyChanging();
					this._OutputGroupingTrade = value;
					this.SendPropertyChanged("OutputGroupingTrade");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalCreated", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PortalCreated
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Prefix", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Prefix
		{
			get
			{
				return this._Prefix;
			}
			set
			{
				if ((this._Prefix != value))
				{
					this.SendPropertyChanging();
					this._Prefix = value;
					this.SendPropertyChanged("Prefix");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurchaseDocId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PurchaseDocId
		{
			get
			{
				return this._PurchaseDocId;
			}
			set
			{
				if ((this._PurchaseDocId != value))
				{
					this.SendPropertyChanging();
					this._PurchaseDocId = value;
					this.SendPropertyChanged("PurchaseDocId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurchaseRunTrackerId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PurchaseRunTrackerId
		{
			get
			{
				return this._PurchaseRunTrackerId;
			}
			set
			{
				if ((this._PurchaseRunTrackerId != value))
				{
					// Guards the long tracker key the same way as the other foreign keys.
					if (this._PurchaseRunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PurchaseRunTrackerId = value;
					this.SendPropertyChanged("PurchaseRunTrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurchaseSupplierCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PurchaseSupplierCode
		{
			get
			{
				return this._PurchaseSupplierCode;
			}
			set
			{
				if ((this._PurchaseSupplierCode != value))
				{
					this.SendPropertyChanging();
					this._PurchaseSupplierCode = value;
					this.SendPropertyChanged("PurchaseSupplierCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurchaseSupplierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PurchaseSupplierId
		{
			get
			{
				return this._PurchaseSupplierId;
			}
			set
			{
				if ((this._PurchaseSupplierId != value))
				{
					this.SendPropertyChanging();
					this._PurchaseSupplierId = value;
					this.SendPropertyChanged("PurchaseSupplierId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelfBillCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SelfBillCode
		{
			get
			{
				return this._SelfBillCode;
			}
			set
			{
				if ((this._SelfBillCode != value))
				{
					this.SendPropertyChanging();
					this._SelfBillCode = value;
					this.SendPropertyChanged("SelfBillCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelfBillDocId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SelfBillDocId
		{
			get
			{
				return this._SelfBillDocId;
			}
			set
			{
				if ((this._SelfBillDocId != value))
				{
					this.SendPropertyChanging();
					this._SelfBillDocId = value;
					this.SendPropertyChanged("SelfBillDocId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelfBillId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SelfBillId
		{
			get
			{
				return this._SelfBillId;
			}
			set
			{
				if ((this._SelfBillId != value))
				{
					this.SendPropertyChanging();
					this._SelfBillId = value;
					this.SendPropertyChanged("SelfBillId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelfBillTrackerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SelfBillTrackerId
		{
			get
			{
				return this._SelfBillTrackerId;
			}
			set
			{
				if ((this._SelfBillTrackerId != value))
				{
					// Guarded like the other foreign keys. SelfBillId and SelfBillDocId beside it
					// have no association and no guard.
					if (this._SelfBillRunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SelfBillTrackerId = value;
					this.SendPropertyChanged("SelfBillTrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyContractNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ThirdPartyContractNo
		{
			get
			{
				return this._ThirdPartyContractNo;
			}
			set
			{
				if ((this._ThirdPartyContractNo != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyContractNo = value;
					this.SendPropertyChanged("ThirdPartyContractNo");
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
		
		/// <summary>
		/// Decimal(18,2) keeps two decimal places in the database. Decimal equality compares
		/// values, so replacing 10.50m with 10.5m raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalGross", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TotalGross
		{
			get
			{
				return this._TotalGross;
			}
			set
			{
				if ((this._TotalGross != value))
				{
					this.SendPropertyChanging();
					this._TotalGross = value;
					this.SendPropertyChanged("TotalGross");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalNett", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TotalNett
		{
			get
			{
				return this._TotalNett;
			}
			set
			{
				if ((this._TotalNett != value))
				{
					this.SendPropertyChanging();
					this._TotalNett = value;
					this.SendPropertyChanged("TotalNett");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalVat", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TotalVat
		{
			get
			{
				return this._TotalVat;
			}
			set
			{
				if ((this._TotalVat != value))
				{
					this.SendPropertyChanging();
					this._TotalVat = value;
					this.SendPropertyChanged("TotalVat");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserMessage", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string UserMessage
		{
			get
			{
				return this._UserMessage;
			}
			set
			{
				if ((this._UserMessage != value))
				{
					this.SendPropertyChanging();
					this._UserMessage = value;
					this.SendPropertyChanged("UserMessage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VatCode
		{
			get
			{
				return this._VatCode;
			}
			set
			{
				if ((this._VatCode != value))
				{
					this.SendPropertyChanging();
					this._VatCode = value;
					this.SendPropertyChanged("VatCode");
				}
			}
		}
		
		/// <summary>
		/// Uses the same Decimal(18,2) type as the totals, so a rate with more than two decimal
		/// places cannot be kept exactly by the column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatRate", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> VatRate
		{
			get
			{
				return this._VatRate;
			}
			set
			{
				if ((this._VatRate != value))
				{
					this.SendPropertyChanging();
					this._VatRate = value;
					this.SendPropertyChanged("VatRate");
				}
			}
		}
		
		/// <summary>
		/// One-to-many link: LINQ to SQL fills this set with InvoiceItem rows whose InvoiceId
		/// equals this Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Invoice_InvoiceItem", Storage="_InvoiceItems", ThisKey="Id", OtherKey="InvoiceId")]
		public EntitySet<InvoiceItem> InvoiceItems
		{
			get
			{
				return this._InvoiceItems;
			}
			set
			{
				// Assign loads the given items into the existing set rather than replacing the
				// field. The attach and detach callbacks set up in the constructor therefore keep
				// running for the new contents.
				this._InvoiceItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Invoice_TransactionItem", Storage="_TransactionItems", ThisKey="Id", OtherKey="InvoiceId")]
		public EntitySet<TransactionItem> TransactionItems
		{
			get
			{
				return this._TransactionItems;
			}
			set
			{
				// Same Assign pattern, so transaction items keep their attach and detach
				// callbacks.
				this._TransactionItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Many-to-one link on AccountId. IsForeignKey marks this side as the one holding the key
		/// column.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Invoice", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				// An unchanged reference returns without events, like the column setters.
				if ((this._Account.Entity != value))
				{
					this.SendPropertyChanging();
					// The entity is stored first and the key field is then written directly. This
					// bypasses the AccountId setter, whose guard would now throw because the
					// reference has just been assigned.
					this._Account.Entity = value;
					if ((value != null))
					{
						// Takes the parent's current key: an Account whose Id is 7 leaves
						// _AccountId at 7.
						this._AccountId = value.Id;
					}
					else
					{
						// Clearing the Account also sets the key to null, so the row will be saved
						// with no account.
						this._AccountId = default(System.Nullable<int>);
					}
					// The change is announced under the name Account only. Listeners watching
					// AccountId get no separate notice for the key written above.
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="CreditReason_Invoice_CreditReason1", Storage="_CreditReason1", ThisKey="CreditReasonId", OtherKey="Id", IsForeignKey=true)]
		public CreditReason CreditReason1
		{
			get
			{
				return this._CreditReason1.Entity;
			}
			set
			{
				if ((this._CreditReason1.Entity != value))
				{
					this.SendPropertyChanging();
					// Same order as Account: the CreditReason entity is stored first, then
					// _CreditReasonId is written directly so the CreditReasonId guard is not hit.
					this._CreditReason1.Entity = value;
					if ((value != null))
					{
						this._CreditReasonId = value.Id;
					}
					else
					{
						// With no credit reason object, the key is set to null.
						this._CreditReasonId = default(Nullable<int>);
					}
					this.SendPropertyChanged("CreditReason1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="InvoiceRunTracker_Invoice", Storage="_InvoiceRunTracker", ThisKey="TrackerId", OtherKey="Id", IsForeignKey=true)]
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
					// Stores the tracker object before its key, for the same reason as Account.
					this._InvoiceRunTracker.Entity = value;
					if ((value != null))
					{
						// Takes the tracker's int Id into the non-nullable key.
						this._TrackerId = value.Id;
					}
					else
					{
						// With no tracker, the NOT NULL key falls back to 0 rather than null, so a
						// cleared tracker leaves TrackerId at 0.
						this._TrackerId = default(int);
					}
					this.SendPropertyChanged("InvoiceRunTracker");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Invoice_LedgerActivity", Storage="_LedgerActivities", ThisKey="Id", OtherKey="InvoiceId")]
		public EntitySet<LedgerActivity> LedgerActivities
		{
			get
			{
				return this._LedgerActivities;
			}
			set
			{
				// Assign again, so ledger activities keep their attach and detach callbacks.
				this._LedgerActivities.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PurchaseRunTracker_Invoice", Storage="_PurchaseRunTracker", ThisKey="PurchaseRunTrackerId", OtherKey="Id", IsForeignKey=true)]
		public PurchaseRunTracker PurchaseRunTracker
		{
			get
			{
				return this._PurchaseRunTracker.Entity;
			}
			set
			{
				if ((this._PurchaseRunTracker.Entity != value))
				{
					this.SendPropertyChanging();
					// Stores the purchase tracker object first, then writes its long key field
					// directly.
					this._PurchaseRunTracker.Entity = value;
					if ((value != null))
					{
						this._PurchaseRunTrackerId = value.Id;
					}
					else
					{
						// Clearing the purchase tracker sets its nullable long key to null.
						this._PurchaseRunTrackerId = default(Nullable<long>);
					}
					this.SendPropertyChanged("PurchaseRunTracker");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SelfBillRunTracker_Invoice", Storage="_SelfBillRunTracker", ThisKey="SelfBillTrackerId", OtherKey="Id", IsForeignKey=true)]
		public SelfBillRunTracker SelfBillRunTracker
		{
			get
			{
				return this._SelfBillRunTracker.Entity;
			}
			set
			{
				if ((this._SelfBillRunTracker.Entity != value))
				{
					this.SendPropertyChanging();
					// Stores the self-bill tracker object first, then writes _SelfBillTrackerId
					// directly to avoid its setter's guard.
					this._SelfBillRunTracker.Entity = value;
					if ((value != null))
					{
						this._SelfBillTrackerId = value.Id;
					}
					else
					{
						// Clearing the self-bill tracker sets its key to null.
						this._SelfBillTrackerId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("SelfBillRunTracker");
				}
			}
		}
		
		/// <summary>
		/// Raised with the shared empty-name arguments before any column or reference is written,
		/// and also before a child is attached or detached.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when no handler is subscribed. It is virtual, so a subclass can extend or
		/// replace the notification.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Passes the same static argument object on every call, so a setter allocates
				// nothing for this event.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds a new argument object on each call, naming the property that changed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the InvoiceItems set when an item is added. It announces a change on this
		/// invoice, then sets the item's Invoice property to this invoice.
		/// </summary>
		private void attach_InvoiceItems(InvoiceItem entity)
		{
			this.SendPropertyChanging();
			entity.Invoice = this;
		}
		
		/// <summary>
		/// Called when an item leaves the InvoiceItems set. It announces the change, then sets the
		/// item's Invoice to null.
		/// </summary>
		private void detach_InvoiceItems(InvoiceItem entity)
		{
			this.SendPropertyChanging();
			entity.Invoice = null;
		}
		
		/// <summary>
		/// Attach callback of TransactionItems: announces a change, then points the transaction
		/// item's Invoice at this invoice.
		/// </summary>
		private void attach_TransactionItems(TransactionItem entity)
		{
			this.SendPropertyChanging();
			entity.Invoice = this;
		}
		
		/// <summary>
		/// Detach callback of TransactionItems: announces a change, then clears the transaction
		/// item's Invoice.
		/// </summary>
		private void detach_TransactionItems(TransactionItem entity)
		{
			this.SendPropertyChanging();
			entity.Invoice = null;
		}
		
		/// <summary>
		/// Attach callback of LedgerActivities: announces a change, then points the ledger
		/// activity's Invoice at this invoice.
		/// </summary>
		private void attach_LedgerActivities(LedgerActivity entity)
		{
			this.SendPropertyChanging();
			entity.Invoice = this;
		}
		
		/// <summary>
		/// Detach callback of LedgerActivities: announces a change, then sets the ledger activity's
		/// Invoice to null.
		/// </summary>
		private void detach_LedgerActivities(LedgerActivity entity)
		{
			this.SendPropertyChanging();
			entity.Invoice = null;
		}
	}
}
