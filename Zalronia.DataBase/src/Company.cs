/*
 * Maps one row of the dbo.Company table to an object that LINQ to SQL can load, track and save,
 * and links it to the row's Outlet, Posting, Supplier and RoundTemplate children. Each scalar
 * property keeps its value in a private field, and the mapping writes that field directly when it
 * loads a row. The public setters raise PropertyChanging before a real change and PropertyChanged
 * after it, which lets a DataContext copy the old values and find edits at submit time. The four
 * child collections are EntitySet instances built in the constructor. Their attach and detach
 * callbacks keep each child's Company reference in step with the set it belongs to.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Company")]
	public partial class Company : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Every PropertyChanging call reuses this one shared argument object, which carries an
		/// empty property name, so a change allocates nothing. As a result, a listener cannot tell
		/// from PropertyChanging which property is about to change; only the PropertyChanged that
		/// follows carries the name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Primary key storage. It is zero on a new object until an insert is submitted, and then
		/// the database-generated identity is copied back into it (see the Id mapping).
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// Holds the Outlet rows whose CompanyId equals this Id. It is created once in the
		/// constructor and never replaced, because the Outlets setter copies items into it rather
		/// than swapping the object.
		/// </summary>
		private EntitySet<Outlet> _Outlets;
		
		/// <summary>
		/// Posting children, built and kept the same way as _Outlets.
		/// </summary>
		private EntitySet<Posting> _Postings;
		
		/// <summary>
		/// Supplier children, built and kept the same way as _Outlets.
		/// </summary>
		private EntitySet<Supplier> _Suppliers;
		
		/// <summary>
		/// RoundTemplate children, built and kept the same way as _Outlets.
		/// </summary>
		private EntitySet<RoundTemplate> _RoundTemplates;
		
		private string _AccountCodeAutoPreFixOut;
		
		private string _AddressLine1;
		
		private string _AddressLine2;
		
		private string _AddressLine3;
		
		private string _AddressLine4;
		
		private string _AddressPostcode;
		
		private string _AlternativeTelephone;
		
		/// <summary>
		/// Bool fields like this one map to NOT NULL bit columns. A new Company therefore starts
		/// with false here and inserts 0 unless a setter runs first.
		/// </summary>
		private bool _AttachImagesToTicket;
		
		private bool _AttachTicketsToEmailInvoice;
		
		private bool _AttachTicketsToInvoice;
		
		private string _BankCode;
		
		private string _CompanyCode;
		
		private string _CompanyName;
		
		private bool _CreditControlEnableExternal;
		
		private string _CreditControlPassword;
		
		private string _CreditControlPath1;
		
		private string _CreditControlPath2;
		
		private string _CreditControlPath3;
		
		private string _CreditControlPath4;
		
		private string _CreditControlPath5;
		
		private string _CreditControlPath6;
		
		private string _CreditControlPath7;
		
		private string _CreditControlPath8;
		
		private string _CreditControlPath9;
		
		private string _CreditControlSDORegisterKey;
		
		private string _CreditControlSDORegisterSerial;
		
		/// <summary>
		/// Nullable int fields map to nullable Int columns. Null is saved as NULL and is a
		/// different value from 0.
		/// </summary>
		private System.Nullable<int> _CreditControlSystem;
		
		/// <summary>
		/// Null saves as NULL. A real value must lie inside the SQL datetime range, 1753 to 9999,
		/// or saving fails.
		/// </summary>
		private System.Nullable<System.DateTime> _CreditControlTokenExpires;
		
		private string _CreditControlUsername;
		
		private string _CreditControlVersion;
		
		private string _CreditControlWhere;
		
		private string _CreditLedgerFilename;
		
		private System.Nullable<int> _CurrencyId;
		
		private bool _Deleted;
		
		private string _Email;
		
		private string _ExternalReference1;
		
		private string _ExternalReference2;
		
		private string _ExternalReference3;
		
		private string _ExternalReference4;
		
		private string _Fax;
		
		private System.Nullable<int> _ImageCompanyLogoId;
		
		private System.Nullable<int> _ImageDocImageId;
		
		private System.Nullable<int> _ImageInvoiceFooterId;
		
		private System.Nullable<int> _ImageInvoiceHeaderId;
		
		private System.Nullable<int> _ImageInvoiceSubFooterImageId;
		
		private System.Nullable<int> _ImageRollPrinterHeaderId;
		
		private System.Nullable<int> _ImageSignatureImageId;
		
		private System.Nullable<int> _ImageTicketImageId;
		
		private System.Nullable<int> _ImageWasteReportImageId;
		
		private System.Nullable<int> _ImageWeighbridgeSignatureId;
		
		private string _InvoiceEmail_AttachImages_Skip;
		
		private string _InvoiceFooterMessage;
		
		private string _InvoiceNo;
		
		/// <summary>
		/// This is the only non-nullable DateTime. A new Company holds DateTime.MinValue (year 1)
		/// here, which is before the SQL datetime lower bound of 1753, so callers must set it
		/// before inserting the row.
		/// </summary>
		private System.DateTime _LastModified;
		
		private string _LastModifiedBy;
		
		private string _LicenseNo;
		
		private System.Nullable<int> _PaymentService;
		
		private string _PermitNo;
		
		private bool _PostingHaulageOnSeperateLineSage;
		
		private bool _PostingIncludeDeptNoSage;
		
		private string _PostingLedgerFilename;
		
		private string _PostingNotes;
		
		private bool _PostingSetSalesInvoiceNotesField;
		
		private bool _PostingSetSalesInvoiceNotesFieldAsAddress;
		
		private bool _PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash;
		
		private bool _PostingSetSalesInvoiceNotesFieldAsProductDescription;
		
		private bool _PostingSetSalesInvoiceNotesFieldAsTicketNumber;
		
		private System.Nullable<System.DateTime> _PostingStartDate;
		
		private string _PostingUnanalyzedCode;
		
		private string _PreFixCode;
		
		private string _PreFixCodeForSupplier;
		
		private bool _PreFixCodeToAccount;
		
		private bool _PreFixCodeToSupplier;
		
		private string _PurchaseLedgerFilename;
		
		private string _PurchaseNo;
		
		private string _RegistrationNo;
		
		private bool _SagePostSaType;
		
		private string _SelfBillNo;
		
		private string _Telephone;
		
		private bool _ThirdPartyFinance_AllAccountsEnabled;
		
		private string _ThirdPartyFinance_DefaultContractNo;
		
		private System.Nullable<System.DateTime> _ThirdPartyFinance_StartDate;
		
		private System.Nullable<int> _ThirdPartyFinance_Type;
		
		private System.Nullable<int> _ThirdPartyFinance_XmlPostingTemplateId;
		
		private bool _UseSuppliers;
		
		private string _VatReg;
		
		private string _WasteCarrierNo;
		
		private System.Nullable<System.DateTime> _WasteCarrierNoExpiry;
		
		private string _Website;
		
		private string _WeighbridgeCashAccountNo;
		
		private string _WeighbridgeInternalAccountNo;
		
		private string _EmailClientDomain;
		
		private bool _EmailEnableSSL;
		
		private string _EmailFromAddress;
		
		private string _EmailFromDisplayName;
		
		private string _EmailInvoiceBCCAddress;
		
		private string _EmailInvoiceFromAddress;
		
		private string _EmailNoReplyAddress;
		
		private bool _EmailOptionsEnabled;
		
		private string _EmailPassword;
		
		private string _EmailServer;
		
		private string _EmailUsername;
		
		private string _InvoiceReference1;
		
		private string _InvoiceReference2;
		
		private string _InvoiceReference3;
		
		private string _InvoiceReference4;
		
		private string _WeighbridgeTicketBody;
		
		private string _WeighbridgeTicketSubject;
		
		/// <summary>
		/// Prepares the four child collections. Scalar fields keep their CLR defaults: null
		/// strings, false bools, null nullables and a zero Id. LINQ to SQL also runs this
		/// constructor when it builds an entity from a row, and it fills the fields through their
		/// Storage names afterwards.
		/// </summary>
		public Company()
		{
			// The two delegates run whenever an Outlet is added to or removed from this set,
			// including through Assign. They are what move the child's Company reference, so
			// without them a child would keep pointing at its previous company.
			this._Outlets = new EntitySet<Outlet>(new Action<Outlet>(this.attach_Outlets), new Action<Outlet>(this.detach_Outlets));
			// The same wiring for Posting rows, routed to attach_Postings and detach_Postings.
			this._Postings = new EntitySet<Posting>(new Action<Posting>(this.attach_Postings), new Action<Posting>(this.detach_Postings));
			// The same wiring for Supplier rows. The set stays empty until it is filled, or until
			// it is first enumerated while the entity is attached to a DataContext that allows
			// deferred loading.
			this._Suppliers = new EntitySet<Supplier>(new Action<Supplier>(this.attach_Suppliers), new Action<Supplier>(this.detach_Suppliers));
			// The same wiring for RoundTemplate rows. The order of these four lines does not
			// matter, because each set is independent of the others.
			this._RoundTemplates = new EntitySet<RoundTemplate>(new Action<RoundTemplate>(this.attach_RoundTemplates), new Action<RoundTemplate>(this.detach_RoundTemplates));
		}
		
		/// <summary>
		/// The database identity generates this key. IsDbGenerated keeps Id out of the INSERT
		/// column list, and AutoSync.OnInsert reads the new value back after the insert, so a new
		/// Company that held 0 holds, say, 42 after SubmitChanges. LINQ to SQL rejects a change to
		/// the key of an entity it already tracks.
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
				// Each setter compares before it notifies, so assigning the value already held
				// raises nothing and leaves the entity unmarked. For Id, assigning 0 to a new
				// object is therefore a no-op.
				if ((this._Id != value))
				{
					// This is raised before the field changes so that a listening DataContext can
					// copy the original values first. If the next line ran first, the tracker
					// would take the new value as the original and miss the edit.
					this.SendPropertyChanging();
					this._Id = value;
					// The literal must match the property name exactly. Renaming the property
					// without changing this string would send listeners a name that no longer
					// exists.
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// No Name is given, so the column name is taken from the property name, and renaming this
		/// property also renames the column it binds to. The column is NVarChar(MAX), allows null
		/// and has no length limit in the mapping.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountCodeAutoPreFixOut", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountCodeAutoPreFixOut
		{
			get
			{
				return this._AccountCodeAutoPreFixOut;
			}
			set
			{
				// For strings, != compares contents using ordinal, case-sensitive rules. Changing
				// "ab" to "AB" raises both events, while assigning an equal string built elsewhere
				// raises neither.
				if ((this._AccountCodeAutoPreFixOut != value))
				{
					this.SendPropertyChanging();
					this._AccountCodeAutoPreFixOut = value;
					this.SendPropertyChanged("AccountCodeAutoPreFixOut");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never keeps this column out of the WHERE clause of generated UPDATE
		/// statements. As a result, two contexts editing the same row are not detected as being in
		/// conflict over this column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressLine1
		{
			get
			{
				return this._AddressLine1;
			}
			set
			{
				// Null and the empty string differ under this comparison. Replacing null with ""
				// counts as a change and is saved as an empty string, not NULL.
				if ((this._AddressLine1 != value))
				{
					this.SendPropertyChanging();
					this._AddressLine1 = value;
					this.SendPropertyChanged("AddressLine1");
				}
			}
		}
		
		/// <summary>
		/// This is a separate column like the other address lines; nothing in the class joins or
		/// checks them together.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressLine2
		{
			get
			{
				return this._AddressLine2;
			}
			set
			{
				if ((this._AddressLine2 != value))
				{
					this.SendPropertyChanging();
					this._AddressLine2 = value;
					this.SendPropertyChanged("AddressLine2");
				}
			}
		}
		
		/// <summary>
		/// Storage names the field that LINQ to SQL writes when it loads rows, so loading bypasses
		/// this setter and raises no events. Renaming the field requires changing Storage as well.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressLine3
		{
			get
			{
				return this._AddressLine3;
			}
			set
			{
				if ((this._AddressLine3 != value))
				{
					this.SendPropertyChanging();
					this._AddressLine3 = value;
					this.SendPropertyChanged("AddressLine3");
				}
			}
		}
		
		/// <summary>
		/// If a value is changed and then set back to what was loaded, both events still fire each
		/// time. The tracker decides at submit whether the column differs from the copy it took at
		/// the first change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressLine4
		{
			get
			{
				return this._AddressLine4;
			}
			set
			{
				if ((this._AddressLine4 != value))
				{
					this.SendPropertyChanging();
					this._AddressLine4 = value;
					this.SendPropertyChanged("AddressLine4");
				}
			}
		}
		
		/// <summary>
		/// The setter accepts any string or null; it makes no format check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressPostcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressPostcode
		{
			get
			{
				return this._AddressPostcode;
			}
			set
			{
				if ((this._AddressPostcode != value))
				{
					this.SendPropertyChanging();
					this._AddressPostcode = value;
					this.SendPropertyChanged("AddressPostcode");
				}
			}
		}
		
		/// <summary>
		/// An independent column from Telephone; the class provides no fallback from one to the
		/// other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AlternativeTelephone", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AlternativeTelephone
		{
			get
			{
				return this._AlternativeTelephone;
			}
			set
			{
				if ((this._AlternativeTelephone != value))
				{
					this.SendPropertyChanging();
					this._AlternativeTelephone = value;
					this.SendPropertyChanged("AlternativeTelephone");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a plain bool, so there is no unset state: the value is false on a
		/// new object and false after loading a 0 bit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AttachImagesToTicket", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AttachImagesToTicket
		{
			get
			{
				return this._AttachImagesToTicket;
			}
			set
			{
				// For bools the comparison means only a flip raises events. Setting true twice in
				// a row raises them once.
				if ((this._AttachImagesToTicket != value))
				{
					this.SendPropertyChanging();
					this._AttachImagesToTicket = value;
					this.SendPropertyChanged("AttachImagesToTicket");
				}
			}
		}
		
		/// <summary>
		/// Independent of AttachTicketsToInvoice; setting one never alters the other in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AttachTicketsToEmailInvoice", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AttachTicketsToEmailInvoice
		{
			get
			{
				return this._AttachTicketsToEmailInvoice;
			}
			set
			{
				if ((this._AttachTicketsToEmailInvoice != value))
				{
					this.SendPropertyChanging();
					this._AttachTicketsToEmailInvoice = value;
					this.SendPropertyChanged("AttachTicketsToEmailInvoice");
				}
			}
		}
		
		/// <summary>
		/// Stored as 1 or 0. The column cannot hold NULL, so code cannot tell "never chosen" apart
		/// from false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AttachTicketsToInvoice", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AttachTicketsToInvoice
		{
			get
			{
				return this._AttachTicketsToInvoice;
			}
			set
			{
				if ((this._AttachTicketsToInvoice != value))
				{
					this.SendPropertyChanging();
					this._AttachTicketsToInvoice = value;
					this.SendPropertyChanged("AttachTicketsToInvoice");
				}
			}
		}
		
		/// <summary>
		/// A string field starts as null on a new Company and is inserted as NULL if it is left
		/// untouched.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BankCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BankCode
		{
			get
			{
				return this._BankCode;
			}
			set
			{
				if ((this._BankCode != value))
				{
					this.SendPropertyChanging();
					this._BankCode = value;
					this.SendPropertyChanged("BankCode");
				}
			}
		}
		
		/// <summary>
		/// The mapping does not mark this column unique; only Id is the key. As far as this class
		/// is concerned, two rows may share the same code.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CompanyCode
		{
			get
			{
				return this._CompanyCode;
			}
			set
			{
				if ((this._CompanyCode != value))
				{
					this.SendPropertyChanging();
					this._CompanyCode = value;
					this.SendPropertyChanged("CompanyCode");
				}
			}
		}
		
		/// <summary>
		/// Raises PropertyChanged with "CompanyName", which a bound view can use to refresh just
		/// this value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CompanyName
		{
			get
			{
				return this._CompanyName;
			}
			set
			{
				if ((this._CompanyName != value))
				{
					this.SendPropertyChanging();
					this._CompanyName = value;
					this.SendPropertyChanged("CompanyName");
				}
			}
		}
		
		/// <summary>
		/// Toggling this raises PropertyChanging with the shared empty-name arguments, then
		/// PropertyChanged naming this property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlEnableExternal", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreditControlEnableExternal
		{
			get
			{
				return this._CreditControlEnableExternal;
			}
			set
			{
				if ((this._CreditControlEnableExternal != value))
				{
					this.SendPropertyChanging();
					this._CreditControlEnableExternal = value;
					this.SendPropertyChanged("CreditControlEnableExternal");
				}
			}
		}
		
		/// <summary>
		/// Kept and saved exactly as given; neither accessor transforms the value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlPassword", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlPassword
		{
			get
			{
				return this._CreditControlPassword;
			}
			set
			{
				if ((this._CreditControlPassword != value))
				{
					this.SendPropertyChanging();
					this._CreditControlPassword = value;
					this.SendPropertyChanged("CreditControlPassword");
				}
			}
		}
		
		/// <summary>
		/// The nine numbered path properties are nine separate columns. Changing one raises events
		/// naming only that one; for example, setting CreditControlPath3 sends
		/// "CreditControlPath3".
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlPath1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlPath1
		{
			get
			{
				return this._CreditControlPath1;
			}
			set
			{
				if ((this._CreditControlPath1 != value))
				{
					this.SendPropertyChanging();
					this._CreditControlPath1 = value;
					this.SendPropertyChanged("CreditControlPath1");
				}
			}
		}
		
		/// <summary>
		/// As an NVarChar column, it keeps characters outside ASCII intact when saved and reloaded.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlPath2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlPath2
		{
			get
			{
				return this._CreditControlPath2;
			}
			set
			{
				if ((this._CreditControlPath2 != value))
				{
					this.SendPropertyChanging();
					this._CreditControlPath2 = value;
					this.SendPropertyChanged("CreditControlPath2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlPath3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlPath3
		{
			get
			{
				return this._CreditControlPath3;
			}
			set
			{
				if ((this._CreditControlPath3 != value))
				{
					this.SendPropertyChanging();
					this._CreditControlPath3 = value;
					this.SendPropertyChanged("CreditControlPath3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlPath4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlPath4
		{
			get
			{
				return this._CreditControlPath4;
			}
			set
			{
				if ((this._CreditControlPath4 != value))
				{
					this.SendPropertyChanging();
					this._CreditControlPath4 = value;
					this.SendPropertyChanged("CreditControlPath4");
				}
			}
		}
		
		/// <summary>
		/// Clearing an earlier numbered slot leaves it null; nothing here shifts the later slots
		/// down to fill the gap.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlPath5", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlPath5
		{
			get
			{
				return this._CreditControlPath5;
			}
			set
			{
				if ((this._CreditControlPath5 != value))
				{
					this.SendPropertyChanging();
					this._CreditControlPath5 = value;
					this.SendPropertyChanged("CreditControlPath5");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlPath6", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlPath6
		{
			get
			{
				return this._CreditControlPath6;
			}
			set
			{
				if ((this._CreditControlPath6 != value))
				{
					this.SendPropertyChanging();
					this._CreditControlPath6 = value;
					this.SendPropertyChanged("CreditControlPath6");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlPath7", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlPath7
		{
			get
			{
				return this._CreditControlPath7;
			}
			set
			{
				if ((this._CreditControlPath7 != value))
				{
					this.SendPropertyChanging();
					this._CreditControlPath7 = value;
					this.SendPropertyChanged("CreditControlPath7");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlPath8", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlPath8
		{
			get
			{
				return this._CreditControlPath8;
			}
			set
			{
				if ((this._CreditControlPath8 != value))
				{
					this.SendPropertyChanging();
					this._CreditControlPath8 = value;
					this.SendPropertyChanged("CreditControlPath8");
				}
			}
		}
		
		/// <summary>
		/// This is the last of the numbered path columns. A tenth path would need its own field,
		/// property and database column, because the mapping is per member.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlPath9", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlPath9
		{
			get
			{
				return this._CreditControlPath9;
			}
			set
			{
				if ((this._CreditControlPath9 != value))
				{
					this.SendPropertyChanging();
					this._CreditControlPath9 = value;
					this.SendPropertyChanged("CreditControlPath9");
				}
			}
		}
		
		/// <summary>
		/// The class only stores this value and notifies about changes to it; it does nothing else
		/// with the value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlSDORegisterKey", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlSDORegisterKey
		{
			get
			{
				return this._CreditControlSDORegisterKey;
			}
			set
			{
				if ((this._CreditControlSDORegisterKey != value))
				{
					this.SendPropertyChanging();
					this._CreditControlSDORegisterKey = value;
					this.SendPropertyChanged("CreditControlSDORegisterKey");
				}
			}
		}
		
		/// <summary>
		/// No rule here links this to the register key above; each may be null on its own.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlSDORegisterSerial", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlSDORegisterSerial
		{
			get
			{
				return this._CreditControlSDORegisterSerial;
			}
			set
			{
				if ((this._CreditControlSDORegisterSerial != value))
				{
					this.SendPropertyChanging();
					this._CreditControlSDORegisterSerial = value;
					this.SendPropertyChanged("CreditControlSDORegisterSerial");
				}
			}
		}
		
		/// <summary>
		/// Null and 0 are different values here. Changing null to 0 raises both events and saves 0,
		/// not NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlSystem", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CreditControlSystem
		{
			get
			{
				return this._CreditControlSystem;
			}
			set
			{
				// The lifted != on int? treats two nulls as equal and treats null versus any
				// number as unequal. So null to null raises nothing, while null to 3 raises both
				// events.
				if ((this._CreditControlSystem != value))
				{
					this.SendPropertyChanging();
					this._CreditControlSystem = value;
					this.SendPropertyChanged("CreditControlSystem");
				}
			}
		}
		
		/// <summary>
		/// SQL datetime rounds to roughly a three-hundredth of a second. A value such as
		/// 12:00:00.001 reads back as 12:00:00.000 after a save and reload.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlTokenExpires", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CreditControlTokenExpires
		{
			get
			{
				return this._CreditControlTokenExpires;
			}
			set
			{
				// DateTime comparison looks only at ticks and ignores Kind. Replacing a local time
				// with a UTC time of the same ticks therefore raises no events and is not saved.
				if ((this._CreditControlTokenExpires != value))
				{
					this.SendPropertyChanging();
					this._CreditControlTokenExpires = value;
					this.SendPropertyChanged("CreditControlTokenExpires");
				}
			}
		}
		
		/// <summary>
		/// A nullable string column. Passing null clears it to NULL at the next submit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlUsername", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlUsername
		{
			get
			{
				return this._CreditControlUsername;
			}
			set
			{
				if ((this._CreditControlUsername != value))
				{
					this.SendPropertyChanging();
					this._CreditControlUsername = value;
					this.SendPropertyChanged("CreditControlUsername");
				}
			}
		}
		
		/// <summary>
		/// Stored as free text; the class parses nothing from it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlVersion", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlVersion
		{
			get
			{
				return this._CreditControlVersion;
			}
			set
			{
				if ((this._CreditControlVersion != value))
				{
					this.SendPropertyChanging();
					this._CreditControlVersion = value;
					this.SendPropertyChanged("CreditControlVersion");
				}
			}
		}
		
		/// <summary>
		/// The getter returns the raw stored string; it parses or evaluates nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditControlWhere", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditControlWhere
		{
			get
			{
				return this._CreditControlWhere;
			}
			set
			{
				if ((this._CreditControlWhere != value))
				{
					this.SendPropertyChanging();
					this._CreditControlWhere = value;
					this.SendPropertyChanged("CreditControlWhere");
				}
			}
		}
		
		/// <summary>
		/// Stored as free text; nothing here checks that the name refers to an existing file.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditLedgerFilename", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditLedgerFilename
		{
			get
			{
				return this._CreditLedgerFilename;
			}
			set
			{
				if ((this._CreditLedgerFilename != value))
				{
					this.SendPropertyChanging();
					this._CreditLedgerFilename = value;
					this.SendPropertyChanged("CreditLedgerFilename");
				}
			}
		}
		
		/// <summary>
		/// Holds only an id. No association is declared for it in this class, so there is no
		/// navigation property and no check that a matching row exists.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CurrencyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CurrencyId
		{
			get
			{
				return this._CurrencyId;
			}
			set
			{
				if ((this._CurrencyId != value))
				{
					this.SendPropertyChanging();
					this._CurrencyId = value;
					this.SendPropertyChanged("CurrencyId");
				}
			}
		}
		
		/// <summary>
		/// This is only a stored bit. Setting it to true produces an UPDATE at submit, not a
		/// DELETE, and nothing in this class filters queries on it.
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
		/// The setter makes no address format check; any string or null is accepted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Email", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Email
		{
			get
			{
				return this._Email;
			}
			set
			{
				if ((this._Email != value))
				{
					this.SendPropertyChanging();
					this._Email = value;
					this.SendPropertyChanged("Email");
				}
			}
		}
		
		/// <summary>
		/// The four numbered external references are independent columns. Filling one does not
		/// require or affect the others.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalReference1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalReference1
		{
			get
			{
				return this._ExternalReference1;
			}
			set
			{
				if ((this._ExternalReference1 != value))
				{
					this.SendPropertyChanging();
					this._ExternalReference1 = value;
					this.SendPropertyChanged("ExternalReference1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalReference2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalReference2
		{
			get
			{
				return this._ExternalReference2;
			}
			set
			{
				if ((this._ExternalReference2 != value))
				{
					this.SendPropertyChanging();
					this._ExternalReference2 = value;
					this.SendPropertyChanged("ExternalReference2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalReference3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalReference3
		{
			get
			{
				return this._ExternalReference3;
			}
			set
			{
				if ((this._ExternalReference3 != value))
				{
					this.SendPropertyChanging();
					this._ExternalReference3 = value;
					this.SendPropertyChanged("ExternalReference3");
				}
			}
		}
		
		/// <summary>
		/// The last of the four references, mapped like the others.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalReference4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalReference4
		{
			get
			{
				return this._ExternalReference4;
			}
			set
			{
				if ((this._ExternalReference4 != value))
				{
					this.SendPropertyChanging();
					this._ExternalReference4 = value;
					this.SendPropertyChanged("ExternalReference4");
				}
			}
		}
		
		/// <summary>
		/// Free text column, null until it is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Fax", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Fax
		{
			get
			{
				return this._Fax;
			}
			set
			{
				if ((this._Fax != value))
				{
					this.SendPropertyChanging();
					this._Fax = value;
					this.SendPropertyChanged("Fax");
				}
			}
		}
		
		/// <summary>
		/// The image ids are plain nullable ints with no association in this class. An id that
		/// matches no row is not caught here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageCompanyLogoId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImageCompanyLogoId
		{
			get
			{
				return this._ImageCompanyLogoId;
			}
			set
			{
				if ((this._ImageCompanyLogoId != value))
				{
					this.SendPropertyChanging();
					this._ImageCompanyLogoId = value;
					this.SendPropertyChanged("ImageCompanyLogoId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageDocImageId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImageDocImageId
		{
			get
			{
				return this._ImageDocImageId;
			}
			set
			{
				if ((this._ImageDocImageId != value))
				{
					this.SendPropertyChanging();
					this._ImageDocImageId = value;
					this.SendPropertyChanged("ImageDocImageId");
				}
			}
		}
		
		/// <summary>
		/// Independent of ImageInvoiceHeaderId. Setting both to the same id is allowed, since no
		/// rule in this class prevents it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageInvoiceFooterId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImageInvoiceFooterId
		{
			get
			{
				return this._ImageInvoiceFooterId;
			}
			set
			{
				if ((this._ImageInvoiceFooterId != value))
				{
					this.SendPropertyChanging();
					this._ImageInvoiceFooterId = value;
					this.SendPropertyChanged("ImageInvoiceFooterId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageInvoiceHeaderId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImageInvoiceHeaderId
		{
			get
			{
				return this._ImageInvoiceHeaderId;
			}
			set
			{
				if ((this._ImageInvoiceHeaderId != value))
				{
					this.SendPropertyChanging();
					this._ImageInvoiceHeaderId = value;
					this.SendPropertyChanged("ImageInvoiceHeaderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageInvoiceSubFooterImageId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImageInvoiceSubFooterImageId
		{
			get
			{
				return this._ImageInvoiceSubFooterImageId;
			}
			set
			{
				if ((this._ImageInvoiceSubFooterImageId != value))
				{
					this.SendPropertyChanging();
					this._ImageInvoiceSubFooterImageId = value;
					this.SendPropertyChanged("ImageInvoiceSubFooterImageId");
				}
			}
		}
		
		/// <summary>
		/// Null means no id is stored. Callers must check HasValue before reading Value, or an
		/// exception is thrown.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageRollPrinterHeaderId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImageRollPrinterHeaderId
		{
			get
			{
				return this._ImageRollPrinterHeaderId;
			}
			set
			{
				if ((this._ImageRollPrinterHeaderId != value))
				{
					this.SendPropertyChanging();
					this._ImageRollPrinterHeaderId = value;
					this.SendPropertyChanged("ImageRollPrinterHeaderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageSignatureImageId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImageSignatureImageId
		{
			get
			{
				return this._ImageSignatureImageId;
			}
			set
			{
				if ((this._ImageSignatureImageId != value))
				{
					this.SendPropertyChanging();
					this._ImageSignatureImageId = value;
					this.SendPropertyChanged("ImageSignatureImageId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageTicketImageId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImageTicketImageId
		{
			get
			{
				return this._ImageTicketImageId;
			}
			set
			{
				if ((this._ImageTicketImageId != value))
				{
					this.SendPropertyChanging();
					this._ImageTicketImageId = value;
					this.SendPropertyChanged("ImageTicketImageId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageWasteReportImageId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImageWasteReportImageId
		{
			get
			{
				return this._ImageWasteReportImageId;
			}
			set
			{
				if ((this._ImageWasteReportImageId != value))
				{
					this.SendPropertyChanging();
					this._ImageWasteReportImageId = value;
					this.SendPropertyChanged("ImageWasteReportImageId");
				}
			}
		}
		
		/// <summary>
		/// The last of the image id columns, mapped and notified like the others.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageWeighbridgeSignatureId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImageWeighbridgeSignatureId
		{
			get
			{
				return this._ImageWeighbridgeSignatureId;
			}
			set
			{
				if ((this._ImageWeighbridgeSignatureId != value))
				{
					this.SendPropertyChanging();
					this._ImageWeighbridgeSignatureId = value;
					this.SendPropertyChanged("ImageWeighbridgeSignatureId");
				}
			}
		}
		
		/// <summary>
		/// Stored as one string; the class does not split or interpret its contents.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceEmail_AttachImages_Skip", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceEmail_AttachImages_Skip
		{
			get
			{
				return this._InvoiceEmail_AttachImages_Skip;
			}
			set
			{
				if ((this._InvoiceEmail_AttachImages_Skip != value))
				{
					this.SendPropertyChanging();
					this._InvoiceEmail_AttachImages_Skip = value;
					this.SendPropertyChanged("InvoiceEmail_AttachImages_Skip");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) lets long, multi-line text be stored without truncation by the mapping.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceFooterMessage", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceFooterMessage
		{
			get
			{
				return this._InvoiceFooterMessage;
			}
			set
			{
				if ((this._InvoiceFooterMessage != value))
				{
					this.SendPropertyChanging();
					this._InvoiceFooterMessage = value;
					this.SendPropertyChanged("InvoiceFooterMessage");
				}
			}
		}
		
		/// <summary>
		/// Stored as text, not as a number, so any incrementing or ordering is up to callers. In
		/// string order, "9" sorts after "10".
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceNo
		{
			get
			{
				return this._InvoiceNo;
			}
			set
			{
				if ((this._InvoiceNo != value))
				{
					this.SendPropertyChanging();
					this._InvoiceNo = value;
					this.SendPropertyChanged("InvoiceNo");
				}
			}
		}
		
		/// <summary>
		/// The class never stamps this value automatically on change; callers that want it current
		/// must assign it themselves.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime LastModified
		{
			get
			{
				return this._LastModified;
			}
			set
			{
				// Assigning DateTime.Now twice in quick succession usually gives different ticks,
				// so each assignment raises both events.
				if ((this._LastModified != value))
				{
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
				}
			}
		}
		
		/// <summary>
		/// Like LastModified, it is never filled in automatically by the setters here.
		/// </summary>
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
		/// Free text column; no format is enforced.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenseNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LicenseNo
		{
			get
			{
				return this._LicenseNo;
			}
			set
			{
				if ((this._LicenseNo != value))
				{
					this.SendPropertyChanging();
					this._LicenseNo = value;
					this.SendPropertyChanged("LicenseNo");
				}
			}
		}
		
		/// <summary>
		/// A nullable number. Nothing in this class maps particular values to meanings or rejects
		/// any int.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentService", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PaymentService
		{
			get
			{
				return this._PaymentService;
			}
			set
			{
				if ((this._PaymentService != value))
				{
					this.SendPropertyChanging();
					this._PaymentService = value;
					this.SendPropertyChanged("PaymentService");
				}
			}
		}
		
		/// <summary>
		/// Free text column, null on a new Company.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PermitNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PermitNo
		{
			get
			{
				return this._PermitNo;
			}
			set
			{
				if ((this._PermitNo != value))
				{
					this.SendPropertyChanging();
					this._PermitNo = value;
					this.SendPropertyChanged("PermitNo");
				}
			}
		}
		
		/// <summary>
		/// Bit column, false by default; the class only stores and notifies.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostingHaulageOnSeperateLineSage", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PostingHaulageOnSeperateLineSage
		{
			get
			{
				return this._PostingHaulageOnSeperateLineSage;
			}
			set
			{
				if ((this._PostingHaulageOnSeperateLineSage != value))
				{
					this.SendPropertyChanging();
					this._PostingHaulageOnSeperateLineSage = value;
					this.SendPropertyChanged("PostingHaulageOnSeperateLineSage");
				}
			}
		}
		
		/// <summary>
		/// An independent flag; nothing here ties it to any other posting setting.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostingIncludeDeptNoSage", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PostingIncludeDeptNoSage
		{
			get
			{
				return this._PostingIncludeDeptNoSage;
			}
			set
			{
				if ((this._PostingIncludeDeptNoSage != value))
				{
					this.SendPropertyChanging();
					this._PostingIncludeDeptNoSage = value;
					this.SendPropertyChanged("PostingIncludeDeptNoSage");
				}
			}
		}
		
		/// <summary>
		/// Stored as given, with no path or existence check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostingLedgerFilename", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PostingLedgerFilename
		{
			get
			{
				return this._PostingLedgerFilename;
			}
			set
			{
				if ((this._PostingLedgerFilename != value))
				{
					this.SendPropertyChanging();
					this._PostingLedgerFilename = value;
					this.SendPropertyChanged("PostingLedgerFilename");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) text; any length is accepted by the mapping.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostingNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PostingNotes
		{
			get
			{
				return this._PostingNotes;
			}
			set
			{
				if ((this._PostingNotes != value))
				{
					this.SendPropertyChanging();
					this._PostingNotes = value;
					this.SendPropertyChanged("PostingNotes");
				}
			}
		}
		
		/// <summary>
		/// The class allows any combination of these five related flags to be true at the same
		/// time; no setter clears the others.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostingSetSalesInvoiceNotesField", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PostingSetSalesInvoiceNotesField
		{
			get
			{
				return this._PostingSetSalesInvoiceNotesField;
			}
			set
			{
				if ((this._PostingSetSalesInvoiceNotesField != value))
				{
					this.SendPropertyChanging();
					this._PostingSetSalesInvoiceNotesField = value;
					this.SendPropertyChanged("PostingSetSalesInvoiceNotesField");
				}
			}
		}
		
		/// <summary>
		/// Setting this to true does not turn on PostingSetSalesInvoiceNotesField; each flag
		/// changes only its own column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostingSetSalesInvoiceNotesFieldAsAddress", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PostingSetSalesInvoiceNotesFieldAsAddress
		{
			get
			{
				return this._PostingSetSalesInvoiceNotesFieldAsAddress;
			}
			set
			{
				if ((this._PostingSetSalesInvoiceNotesFieldAsAddress != value))
				{
					this.SendPropertyChanging();
					this._PostingSetSalesInvoiceNotesFieldAsAddress = value;
					this.SendPropertyChanged("PostingSetSalesInvoiceNotesFieldAsAddress");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash
		{
			get
			{
				return this._PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash;
			}
			set
			{
				if ((this._PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash != value))
				{
					this.SendPropertyChanging();
					this._PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash = value;
					this.SendPropertyChanged("PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostingSetSalesInvoiceNotesFieldAsProductDescription", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PostingSetSalesInvoiceNotesFieldAsProductDescription
		{
			get
			{
				return this._PostingSetSalesInvoiceNotesFieldAsProductDescription;
			}
			set
			{
				if ((this._PostingSetSalesInvoiceNotesFieldAsProductDescription != value))
				{
					this.SendPropertyChanging();
					this._PostingSetSalesInvoiceNotesFieldAsProductDescription = value;
					this.SendPropertyChanged("PostingSetSalesInvoiceNotesFieldAsProductDescription");
				}
			}
		}
		
		/// <summary>
		/// The last of the five note flags, stored as its own bit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostingSetSalesInvoiceNotesFieldAsTicketNumber", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PostingSetSalesInvoiceNotesFieldAsTicketNumber
		{
			get
			{
				return this._PostingSetSalesInvoiceNotesFieldAsTicketNumber;
			}
			set
			{
				if ((this._PostingSetSalesInvoiceNotesFieldAsTicketNumber != value))
				{
					this.SendPropertyChanging();
					this._PostingSetSalesInvoiceNotesFieldAsTicketNumber = value;
					this.SendPropertyChanged("PostingSetSalesInvoiceNotesFieldAsTicketNumber");
				}
			}
		}
		
		/// <summary>
		/// Null saves as NULL. A set value must fall inside 1753 to 9999 to be saved.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostingStartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> PostingStartDate
		{
			get
			{
				return this._PostingStartDate;
			}
			set
			{
				if ((this._PostingStartDate != value))
				{
					this.SendPropertyChanging();
					this._PostingStartDate = value;
					this.SendPropertyChanged("PostingStartDate");
				}
			}
		}
		
		/// <summary>
		/// Stored as given; no lookup against other tables happens here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostingUnanalyzedCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PostingUnanalyzedCode
		{
			get
			{
				return this._PostingUnanalyzedCode;
			}
			set
			{
				if ((this._PostingUnanalyzedCode != value))
				{
					this.SendPropertyChanging();
					this._PostingUnanalyzedCode = value;
					this.SendPropertyChanged("PostingUnanalyzedCode");
				}
			}
		}
		
		/// <summary>
		/// The class only stores this string and PreFixCodeToAccount; it never applies the prefix
		/// to anything itself.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreFixCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PreFixCode
		{
			get
			{
				return this._PreFixCode;
			}
			set
			{
				if ((this._PreFixCode != value))
				{
					this.SendPropertyChanging();
					this._PreFixCode = value;
					this.SendPropertyChanged("PreFixCode");
				}
			}
		}
		
		/// <summary>
		/// Separate from PreFixCode, so the two prefixes may differ or either may be null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreFixCodeForSupplier", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PreFixCodeForSupplier
		{
			get
			{
				return this._PreFixCodeForSupplier;
			}
			set
			{
				if ((this._PreFixCodeForSupplier != value))
				{
					this.SendPropertyChanging();
					this._PreFixCodeForSupplier = value;
					this.SendPropertyChanged("PreFixCodeForSupplier");
				}
			}
		}
		
		/// <summary>
		/// Independent of PreFixCode being null. A true flag with a null prefix is accepted here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreFixCodeToAccount", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PreFixCodeToAccount
		{
			get
			{
				return this._PreFixCodeToAccount;
			}
			set
			{
				if ((this._PreFixCodeToAccount != value))
				{
					this.SendPropertyChanging();
					this._PreFixCodeToAccount = value;
					this.SendPropertyChanged("PreFixCodeToAccount");
				}
			}
		}
		
		/// <summary>
		/// Paired by name with PreFixCodeForSupplier, but stored and changed independently of it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreFixCodeToSupplier", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PreFixCodeToSupplier
		{
			get
			{
				return this._PreFixCodeToSupplier;
			}
			set
			{
				if ((this._PreFixCodeToSupplier != value))
				{
					this.SendPropertyChanging();
					this._PreFixCodeToSupplier = value;
					this.SendPropertyChanged("PreFixCodeToSupplier");
				}
			}
		}
		
		/// <summary>
		/// Stored as free text with no file check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurchaseLedgerFilename", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PurchaseLedgerFilename
		{
			get
			{
				return this._PurchaseLedgerFilename;
			}
			set
			{
				if ((this._PurchaseLedgerFilename != value))
				{
					this.SendPropertyChanging();
					this._PurchaseLedgerFilename = value;
					this.SendPropertyChanged("PurchaseLedgerFilename");
				}
			}
		}
		
		/// <summary>
		/// Text like InvoiceNo, so numeric order is not preserved if callers sort on it as a
		/// string.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurchaseNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PurchaseNo
		{
			get
			{
				return this._PurchaseNo;
			}
			set
			{
				if ((this._PurchaseNo != value))
				{
					this.SendPropertyChanging();
					this._PurchaseNo = value;
					this.SendPropertyChanged("PurchaseNo");
				}
			}
		}
		
		/// <summary>
		/// Free text column; no format is enforced.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RegistrationNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RegistrationNo
		{
			get
			{
				return this._RegistrationNo;
			}
			set
			{
				if ((this._RegistrationNo != value))
				{
					this.SendPropertyChanging();
					this._RegistrationNo = value;
					this.SendPropertyChanged("RegistrationNo");
				}
			}
		}
		
		/// <summary>
		/// Bit column, false by default; the class only stores and notifies.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SagePostSaType", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SagePostSaType
		{
			get
			{
				return this._SagePostSaType;
			}
			set
			{
				if ((this._SagePostSaType != value))
				{
					this.SendPropertyChanging();
					this._SagePostSaType = value;
					this.SendPropertyChanged("SagePostSaType");
				}
			}
		}
		
		/// <summary>
		/// Text column; any increment is left to callers.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelfBillNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SelfBillNo
		{
			get
			{
				return this._SelfBillNo;
			}
			set
			{
				if ((this._SelfBillNo != value))
				{
					this.SendPropertyChanging();
					this._SelfBillNo = value;
					this.SendPropertyChanged("SelfBillNo");
				}
			}
		}
		
		/// <summary>
		/// Free text; digits, spaces and symbols are all kept as entered.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Telephone", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Telephone
		{
			get
			{
				return this._Telephone;
			}
			set
			{
				if ((this._Telephone != value))
				{
					this.SendPropertyChanging();
					this._Telephone = value;
					this.SendPropertyChanged("Telephone");
				}
			}
		}
		
		/// <summary>
		/// A flag, false by default, changed only through its own setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyFinance_AllAccountsEnabled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ThirdPartyFinance_AllAccountsEnabled
		{
			get
			{
				return this._ThirdPartyFinance_AllAccountsEnabled;
			}
			set
			{
				if ((this._ThirdPartyFinance_AllAccountsEnabled != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyFinance_AllAccountsEnabled = value;
					this.SendPropertyChanged("ThirdPartyFinance_AllAccountsEnabled");
				}
			}
		}
		
		/// <summary>
		/// Stored as given. Null and empty are different values when saved.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyFinance_DefaultContractNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ThirdPartyFinance_DefaultContractNo
		{
			get
			{
				return this._ThirdPartyFinance_DefaultContractNo;
			}
			set
			{
				if ((this._ThirdPartyFinance_DefaultContractNo != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyFinance_DefaultContractNo = value;
					this.SendPropertyChanged("ThirdPartyFinance_DefaultContractNo");
				}
			}
		}
		
		/// <summary>
		/// Null means no start date is stored. Lifted comparisons such as StartDate &lt;=
		/// DateTime.Today evaluate to false when it is null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyFinance_StartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ThirdPartyFinance_StartDate
		{
			get
			{
				return this._ThirdPartyFinance_StartDate;
			}
			set
			{
				if ((this._ThirdPartyFinance_StartDate != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyFinance_StartDate = value;
					this.SendPropertyChanged("ThirdPartyFinance_StartDate");
				}
			}
		}
		
		/// <summary>
		/// A nullable int. The class attaches no meaning to particular numbers.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyFinance_Type", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ThirdPartyFinance_Type
		{
			get
			{
				return this._ThirdPartyFinance_Type;
			}
			set
			{
				if ((this._ThirdPartyFinance_Type != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyFinance_Type = value;
					this.SendPropertyChanged("ThirdPartyFinance_Type");
				}
			}
		}
		
		/// <summary>
		/// An id with no association mapped in this class, so no navigation property and no
		/// existence check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyFinance_XmlPostingTemplateId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ThirdPartyFinance_XmlPostingTemplateId
		{
			get
			{
				return this._ThirdPartyFinance_XmlPostingTemplateId;
			}
			set
			{
				if ((this._ThirdPartyFinance_XmlPostingTemplateId != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyFinance_XmlPostingTemplateId = value;
					this.SendPropertyChanged("ThirdPartyFinance_XmlPostingTemplateId");
				}
			}
		}
		
		/// <summary>
		/// Only a flag. The Suppliers collection works whether this is true or false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UseSuppliers", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UseSuppliers
		{
			get
			{
				return this._UseSuppliers;
			}
			set
			{
				if ((this._UseSuppliers != value))
				{
					this.SendPropertyChanging();
					this._UseSuppliers = value;
					this.SendPropertyChanged("UseSuppliers");
				}
			}
		}
		
		/// <summary>
		/// Free text with no format check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatReg", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VatReg
		{
			get
			{
				return this._VatReg;
			}
			set
			{
				if ((this._VatReg != value))
				{
					this.SendPropertyChanging();
					this._VatReg = value;
					this.SendPropertyChanged("VatReg");
				}
			}
		}
		
		/// <summary>
		/// Free text, independent of WasteCarrierNoExpiry; either can be set without the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteCarrierNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WasteCarrierNo
		{
			get
			{
				return this._WasteCarrierNo;
			}
			set
			{
				if ((this._WasteCarrierNo != value))
				{
					this.SendPropertyChanging();
					this._WasteCarrierNo = value;
					this.SendPropertyChanged("WasteCarrierNo");
				}
			}
		}
		
		/// <summary>
		/// Null means no expiry is stored. Comparing it with DateTime.Today using &lt; yields false
		/// when it is null, so a null expiry never compares as past.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteCarrierNoExpiry", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> WasteCarrierNoExpiry
		{
			get
			{
				return this._WasteCarrierNoExpiry;
			}
			set
			{
				if ((this._WasteCarrierNoExpiry != value))
				{
					this.SendPropertyChanging();
					this._WasteCarrierNoExpiry = value;
					this.SendPropertyChanged("WasteCarrierNoExpiry");
				}
			}
		}
		
		/// <summary>
		/// Stored as given; the class does not parse or validate it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Website", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Website
		{
			get
			{
				return this._Website;
			}
			set
			{
				if ((this._Website != value))
				{
					this.SendPropertyChanging();
					this._Website = value;
					this.SendPropertyChanged("Website");
				}
			}
		}
		
		/// <summary>
		/// Stored as text; no check here that it matches an existing account.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeCashAccountNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WeighbridgeCashAccountNo
		{
			get
			{
				return this._WeighbridgeCashAccountNo;
			}
			set
			{
				if ((this._WeighbridgeCashAccountNo != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeCashAccountNo = value;
					this.SendPropertyChanged("WeighbridgeCashAccountNo");
				}
			}
		}
		
		/// <summary>
		/// Independent of WeighbridgeCashAccountNo; the two may even hold the same value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeInternalAccountNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WeighbridgeInternalAccountNo
		{
			get
			{
				return this._WeighbridgeInternalAccountNo;
			}
			set
			{
				if ((this._WeighbridgeInternalAccountNo != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeInternalAccountNo = value;
					this.SendPropertyChanged("WeighbridgeInternalAccountNo");
				}
			}
		}
		
		/// <summary>
		/// Free text, null until set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailClientDomain", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailClientDomain
		{
			get
			{
				return this._EmailClientDomain;
			}
			set
			{
				if ((this._EmailClientDomain != value))
				{
					this.SendPropertyChanging();
					this._EmailClientDomain = value;
					this.SendPropertyChanged("EmailClientDomain");
				}
			}
		}
		
		/// <summary>
		/// Bit column, false on a new Company until set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailEnableSSL", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EmailEnableSSL
		{
			get
			{
				return this._EmailEnableSSL;
			}
			set
			{
				if ((this._EmailEnableSSL != value))
				{
					this.SendPropertyChanging();
					this._EmailEnableSSL = value;
					this.SendPropertyChanged("EmailEnableSSL");
				}
			}
		}
		
		/// <summary>
		/// Stored as given, without address validation.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailFromAddress", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailFromAddress
		{
			get
			{
				return this._EmailFromAddress;
			}
			set
			{
				if ((this._EmailFromAddress != value))
				{
					this.SendPropertyChanging();
					this._EmailFromAddress = value;
					this.SendPropertyChanged("EmailFromAddress");
				}
			}
		}
		
		/// <summary>
		/// Free text used as a display string; any characters are kept.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailFromDisplayName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailFromDisplayName
		{
			get
			{
				return this._EmailFromDisplayName;
			}
			set
			{
				if ((this._EmailFromDisplayName != value))
				{
					this.SendPropertyChanging();
					this._EmailFromDisplayName = value;
					this.SendPropertyChanged("EmailFromDisplayName");
				}
			}
		}
		
		/// <summary>
		/// One string column. If it holds several addresses, they are not split here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailInvoiceBCCAddress", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailInvoiceBCCAddress
		{
			get
			{
				return this._EmailInvoiceBCCAddress;
			}
			set
			{
				if ((this._EmailInvoiceBCCAddress != value))
				{
					this.SendPropertyChanging();
					this._EmailInvoiceBCCAddress = value;
					this.SendPropertyChanged("EmailInvoiceBCCAddress");
				}
			}
		}
		
		/// <summary>
		/// Separate from EmailFromAddress, so the two can differ or either can be null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailInvoiceFromAddress", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailInvoiceFromAddress
		{
			get
			{
				return this._EmailInvoiceFromAddress;
			}
			set
			{
				if ((this._EmailInvoiceFromAddress != value))
				{
					this.SendPropertyChanging();
					this._EmailInvoiceFromAddress = value;
					this.SendPropertyChanged("EmailInvoiceFromAddress");
				}
			}
		}
		
		/// <summary>
		/// Free text column with no format check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailNoReplyAddress", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailNoReplyAddress
		{
			get
			{
				return this._EmailNoReplyAddress;
			}
			set
			{
				if ((this._EmailNoReplyAddress != value))
				{
					this.SendPropertyChanging();
					this._EmailNoReplyAddress = value;
					this.SendPropertyChanged("EmailNoReplyAddress");
				}
			}
		}
		
		/// <summary>
		/// A flag stored in its own bit. Turning it off does not clear any of the other email
		/// columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailOptionsEnabled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EmailOptionsEnabled
		{
			get
			{
				return this._EmailOptionsEnabled;
			}
			set
			{
				if ((this._EmailOptionsEnabled != value))
				{
					this.SendPropertyChanging();
					this._EmailOptionsEnabled = value;
					this.SendPropertyChanged("EmailOptionsEnabled");
				}
			}
		}
		
		/// <summary>
		/// Kept and saved exactly as given; neither accessor alters it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailPassword", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailPassword
		{
			get
			{
				return this._EmailPassword;
			}
			set
			{
				if ((this._EmailPassword != value))
				{
					this.SendPropertyChanging();
					this._EmailPassword = value;
					this.SendPropertyChanged("EmailPassword");
				}
			}
		}
		
		/// <summary>
		/// Stored as given; no host or port parsing happens here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailServer", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailServer
		{
			get
			{
				return this._EmailServer;
			}
			set
			{
				if ((this._EmailServer != value))
				{
					this.SendPropertyChanging();
					this._EmailServer = value;
					this.SendPropertyChanged("EmailServer");
				}
			}
		}
		
		/// <summary>
		/// Free text, null until set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailUsername", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailUsername
		{
			get
			{
				return this._EmailUsername;
			}
			set
			{
				if ((this._EmailUsername != value))
				{
					this.SendPropertyChanging();
					this._EmailUsername = value;
					this.SendPropertyChanged("EmailUsername");
				}
			}
		}
		
		/// <summary>
		/// The four numbered invoice references are separate columns, each changed and notified on
		/// its own.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceReference1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceReference1
		{
			get
			{
				return this._InvoiceReference1;
			}
			set
			{
				if ((this._InvoiceReference1 != value))
				{
					this.SendPropertyChanging();
					this._InvoiceReference1 = value;
					this.SendPropertyChanged("InvoiceReference1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceReference2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceReference2
		{
			get
			{
				return this._InvoiceReference2;
			}
			set
			{
				if ((this._InvoiceReference2 != value))
				{
					this.SendPropertyChanging();
					this._InvoiceReference2 = value;
					this.SendPropertyChanged("InvoiceReference2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceReference3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceReference3
		{
			get
			{
				return this._InvoiceReference3;
			}
			set
			{
				if ((this._InvoiceReference3 != value))
				{
					this.SendPropertyChanging();
					this._InvoiceReference3 = value;
					this.SendPropertyChanged("InvoiceReference3");
				}
			}
		}
		
		/// <summary>
		/// The last of the invoice references, mapped like the others.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceReference4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceReference4
		{
			get
			{
				return this._InvoiceReference4;
			}
			set
			{
				if ((this._InvoiceReference4 != value))
				{
					this.SendPropertyChanging();
					this._InvoiceReference4 = value;
					this.SendPropertyChanged("InvoiceReference4");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) holds long text without the mapping truncating it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeTicketBody", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WeighbridgeTicketBody
		{
			get
			{
				return this._WeighbridgeTicketBody;
			}
			set
			{
				if ((this._WeighbridgeTicketBody != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeTicketBody = value;
					this.SendPropertyChanged("WeighbridgeTicketBody");
				}
			}
		}
		
		/// <summary>
		/// Stored as given, independent of WeighbridgeTicketBody.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeTicketSubject", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WeighbridgeTicketSubject
		{
			get
			{
				return this._WeighbridgeTicketSubject;
			}
			set
			{
				if ((this._WeighbridgeTicketSubject != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeTicketSubject = value;
					this.SendPropertyChanged("WeighbridgeTicketSubject");
				}
			}
		}
		
		/// <summary>
		/// The one-to-many parent end: each Outlet whose CompanyId equals this Id belongs here. The
		/// association name must match the one on the child side for LINQ to SQL to pair the two
		/// ends.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_Outlet", Storage="_Outlets", ThisKey="Id", OtherKey="CompanyId")]
		public EntitySet<Outlet> Outlets
		{
			get
			{
				return this._Outlets;
			}
			set
			{
				// Assign makes the set hold exactly the given items. Items dropped go through
				// detach_Outlets, new ones go through attach_Outlets, and the set object itself is
				// kept.
				this._Outlets.Assign(value);
			}
		}
		
		/// <summary>
		/// Links Posting rows by CompanyId in the same way as Outlets.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_Posting", Storage="_Postings", ThisKey="Id", OtherKey="CompanyId")]
		public EntitySet<Posting> Postings
		{
			get
			{
				return this._Postings;
			}
			set
			{
				// Replaces the contents through the attach and detach callbacks rather than
				// swapping the field.
				this._Postings.Assign(value);
			}
		}
		
		/// <summary>
		/// Links Supplier rows by CompanyId in the same way as Outlets.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_Supplier", Storage="_Suppliers", ThisKey="Id", OtherKey="CompanyId")]
		public EntitySet<Supplier> Suppliers
		{
			get
			{
				return this._Suppliers;
			}
			set
			{
				// Replaces the contents through attach_Suppliers and detach_Suppliers.
				this._Suppliers.Assign(value);
			}
		}
		
		/// <summary>
		/// Links RoundTemplate rows by CompanyId in the same way as Outlets.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_RoundTemplate", Storage="_RoundTemplates", ThisKey="Id", OtherKey="CompanyId")]
		public EntitySet<RoundTemplate> RoundTemplates
		{
			get
			{
				return this._RoundTemplates;
			}
			set
			{
				// Replaces the contents through attach_RoundTemplates and detach_RoundTemplates.
				this._RoundTemplates.Assign(value);
			}
		}
		
		/// <summary>
		/// A DataContext subscribes to this to learn that the entity is about to change. Every
		/// raise carries an empty property name.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a value has changed, with the property's name.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before every scalar change and every child attach or detach. It is virtual so a
		/// derived class can add behaviour, and an override that skips the raise would hide edits
		/// from the tracker.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Reuses the shared empty-name arguments, so no allocation happens per call.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called only after a field has been written, so handlers that read the property see the
		/// new value.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new argument object is made per call because each one carries a different
				// property name, unlike the shared changing arguments.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by _Outlets when an Outlet joins the set. Raising PropertyChanging first lets the
		/// tracker note this company before the child's back reference moves.
		/// </summary>
		private void attach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			// Points the child's Company at this company, so the child side agrees with the set.
			entity.Company = this;
		}
		
		/// <summary>
		/// Called by _Outlets when an Outlet leaves the set.
		/// </summary>
		private void detach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			// The child's Company becomes null, so from this side it no longer belongs to any
			// company.
			entity.Company = null;
		}
		
		/// <summary>
		/// Called when a Posting joins _Postings; it notifies before moving the child's reference.
		/// </summary>
		private void attach_Postings(Posting entity)
		{
			this.SendPropertyChanging();
			entity.Company = this;
		}
		
		/// <summary>
		/// Called when a Posting leaves _Postings; the child's Company is set to null.
		/// </summary>
		private void detach_Postings(Posting entity)
		{
			this.SendPropertyChanging();
			entity.Company = null;
		}
		
		/// <summary>
		/// Called when a Supplier joins _Suppliers; the order is the same as attach_Outlets.
		/// </summary>
		private void attach_Suppliers(Supplier entity)
		{
			this.SendPropertyChanging();
			entity.Company = this;
		}
		
		/// <summary>
		/// Called when a Supplier leaves _Suppliers; the child's Company is set to null.
		/// </summary>
		private void detach_Suppliers(Supplier entity)
		{
			this.SendPropertyChanging();
			entity.Company = null;
		}
		
		/// <summary>
		/// Called when a RoundTemplate joins _RoundTemplates; it notifies, then points the child at
		/// this company.
		/// </summary>
		private void attach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Company = this;
		}
		
		/// <summary>
		/// Called when a RoundTemplate leaves _RoundTemplates; the child's Company is set to null.
		/// </summary>
		private void detach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Company = null;
		}
	}
}
