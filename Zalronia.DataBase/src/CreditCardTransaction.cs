/*
 * Maps one row of dbo.CreditCardTransaction: a card transaction record with result codes, status
 * text, refund fields, the card and address details used, and links to an Account, a CreditCard
 * and a Payment. Each link is stored twice, as a nullable key column and as an EntityRef
 * reference, and the reference setters write the key fields directly so both agree. The three
 * references behave differently. Payment also updates the Payment's CreditCardTransactions
 * collection. Account and CreditCard only set the reference and key, leaving any collection on the
 * other side to that side's own code. Column setters raise PropertyChanging and PropertyChanged
 * only on a real change.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CreditCardTransaction")]
	public partial class CreditCardTransaction : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty name, reused on every PropertyChanging event of every
		/// transaction.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _AVSCV2Result;
		
		private System.Nullable<int> _AccountId;
		
		/// <summary>
		/// Account reference. AccountId may be written directly only while this has never been
		/// loaded or assigned.
		/// </summary>
		private EntityRef<Account> _Account;
		
		private string _AddressResult;
		
		private string _CV2Result;
		
		private string _City;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _Currency;
		
		private bool _Deleted;
		
		private string _Firstname;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _Line1;
		
		private string _Line2;
		
		private string _Line3;
		
		private System.Nullable<long> _PaymentId;
		
		private bool _PortalCreated;
		
		private System.Nullable<long> _PortalId;
		
		private string _Postcode;
		
		private bool _Refund;
		
		private System.Nullable<int> _RefundAmount;
		
		private string _RefundReason;
		
		private string _SecurityKey;
		
		private string _Status;
		
		private string _StatusDBDetail;
		
		private string _StatusDetail;
		
		private bool _Success;
		
		private string _Surname;
		
		private string _ThreeDSecureStatus;
		
		private string _TxAuthNo;
		
		private string _VPSTxId;
		
		private string _ValidationErrors;
		
		private string _VendorTxCode;
		
		private System.Nullable<int> _CreditCardId;
		
		/// <summary>
		/// Set by this class's CreditCard setter and by the attach and detach callbacks of
		/// CreditCard.CreditCardTransactions.
		/// </summary>
		private EntityRef<CreditCard> _CreditCard;
		
		/// <summary>
		/// Payment reference. Its key is the nullable long PaymentId, which the Payment setter
		/// keeps equal to the referenced Payment's Id.
		/// </summary>
		private EntityRef<Payment> _Payment;
		
		private string _CardEndDate;
		
		private string _CardNumber;
		
		private string _CardStartDate;
		
		private string _CardType;
		
		private string _NameOnCard;
		
		public CreditCardTransaction()
		{
			// All three references start empty with no loader, so each key column may be set
			// directly on a new object until its reference is assigned.
			this._Account = default(EntityRef<Account>);
			this._CreditCard = default(EntityRef<CreditCard>);
			this._Payment = default(EntityRef<Payment>);
		}
		
		/// <summary>
		/// Generated by the database identity on insert and copied back by AutoSync.OnInsert. It is
		/// 0 on a transaction not yet inserted.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AVSCV2Result", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AVSCV2Result
		{
			get
			{
				return this._AVSCV2Result;
			}
			set
			{
				if ((this._AVSCV2Result != value))
				{
					this.SendPropertyChanging();
					this._AVSCV2Result = value;
					this.SendPropertyChanged("AVSCV2Result");
				}
			}
		}
		
		/// <summary>
		/// Nullable, so NULL means no account is linked.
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
					// Example: after Account is set to an account with Id 7, setting AccountId to
					// 8 throws ForeignKeyReferenceAlreadyHasValueException. On a fresh object the
					// same assignment is accepted.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressResult", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressResult
		{
			get
			{
				return this._AddressResult;
			}
			set
			{
				if ((this._AddressResult != value))
				{
					this.SendPropertyChanging();
					this._AddressResult = value;
					this.SendPropertyChanged("AddressResult");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CV2Result", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CV2Result
		{
			get
			{
				return this._CV2Result;
			}
			set
			{
				if ((this._CV2Result != value))
				{
					this.SendPropertyChanging();
					this._CV2Result = value;
					this.SendPropertyChanged("CV2Result");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_City", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string City
		{
			get
			{
				return this._City;
			}
			set
			{
				if ((this._City != value))
				{
					this.SendPropertyChanging();
					this._City = value;
					this.SendPropertyChanged("City");
				}
			}
		}
		
		/// <summary>
		/// Created and LastModified are nullable here, unlike on CreditCard and ContainerMovement,
		/// so unset values are saved as NULL and need no value before insert.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Currency", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Currency
		{
			get
			{
				return this._Currency;
			}
			set
			{
				if ((this._Currency != value))
				{
					this.SendPropertyChanging();
					this._Currency = value;
					this.SendPropertyChanged("Currency");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Firstname", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Firstname
		{
			get
			{
				return this._Firstname;
			}
			set
			{
				if ((this._Firstname != value))
				{
					this.SendPropertyChanging();
					this._Firstname = value;
					this.SendPropertyChanged("Firstname");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Line1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Line1
		{
			get
			{
				return this._Line1;
			}
			set
			{
				if ((this._Line1 != value))
				{
					this.SendPropertyChanging();
					this._Line1 = value;
					this.SendPropertyChanged("Line1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Line2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Line2
		{
			get
			{
				return this._Line2;
			}
			set
			{
				if ((this._Line2 != value))
				{
					this.SendPropertyChanging();
					this._Line2 = value;
					this.SendPropertyChanged("Line2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Line3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Line3
		{
			get
			{
				return this._Line3;
			}
			set
			{
				if ((this._Line3 != value))
				{
					this.SendPropertyChanging();
					this._Line3 = value;
					this.SendPropertyChanged("Line3");
				}
			}
		}
		
		/// <summary>
		/// Maps to BigInt to match the long key. The Payment setter writes the backing field
		/// itself, so in that path no PaymentId event is raised.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PaymentId
		{
			get
			{
				return this._PaymentId;
			}
			set
			{
				if ((this._PaymentId != value))
				{
					this.SendPropertyChanging();
					this._PaymentId = value;
					this.SendPropertyChanged("PaymentId");
				}
			}
		}
		
		/// <summary>
		/// PortalCreated is a NOT NULL bit and PortalId a nullable BigInt; this class does not tie
		/// one to the other.
		/// </summary>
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
		
		/// <summary>
		/// Refund, RefundAmount and RefundReason are independent columns. Nothing here requires an
		/// amount or a reason when Refund is true.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Refund", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Refund
		{
			get
			{
				return this._Refund;
			}
			set
			{
				if ((this._Refund != value))
				{
					this.SendPropertyChanging();
					this._Refund = value;
					this.SendPropertyChanged("Refund");
				}
			}
		}
		
		/// <summary>
		/// A nullable Int, so it holds whole numbers only, and NULL until set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RefundAmount", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RefundAmount
		{
			get
			{
				return this._RefundAmount;
			}
			set
			{
				if ((this._RefundAmount != value))
				{
					this.SendPropertyChanging();
					this._RefundAmount = value;
					this.SendPropertyChanged("RefundAmount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RefundReason", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RefundReason
		{
			get
			{
				return this._RefundReason;
			}
			set
			{
				if ((this._RefundReason != value))
				{
					this.SendPropertyChanging();
					this._RefundReason = value;
					this.SendPropertyChanged("RefundReason");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SecurityKey", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SecurityKey
		{
			get
			{
				return this._SecurityKey;
			}
			set
			{
				if ((this._SecurityKey != value))
				{
					this.SendPropertyChanging();
					this._SecurityKey = value;
					this.SendPropertyChanged("SecurityKey");
				}
			}
		}
		
		/// <summary>
		/// Status here is text, unlike the integer Status on Container. It is compared by contents
		/// like the other strings.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusDBDetail", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string StatusDBDetail
		{
			get
			{
				return this._StatusDBDetail;
			}
			set
			{
				if ((this._StatusDBDetail != value))
				{
					this.SendPropertyChanging();
					this._StatusDBDetail = value;
					this.SendPropertyChanged("StatusDBDetail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusDetail", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string StatusDetail
		{
			get
			{
				return this._StatusDetail;
			}
			set
			{
				if ((this._StatusDetail != value))
				{
					this.SendPropertyChanging();
					this._StatusDetail = value;
					this.SendPropertyChanged("StatusDetail");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL and false on a new object. It is kept separately from the Status text columns,
		/// and nothing here derives one from the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Success", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Success
		{
			get
			{
				return this._Success;
			}
			set
			{
				if ((this._Success != value))
				{
					this.SendPropertyChanging();
					this._Success = value;
					this.SendPropertyChanged("Success");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Surname", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Surname
		{
			get
			{
				return this._Surname;
			}
			set
			{
				if ((this._Surname != value))
				{
					this.SendPropertyChanging();
					this._Surname = value;
					this.SendPropertyChanged("Surname");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThreeDSecureStatus", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ThreeDSecureStatus
		{
			get
			{
				return this._ThreeDSecureStatus;
			}
			set
			{
				if ((this._ThreeDSecureStatus != value))
				{
					this.SendPropertyChanging();
					this._ThreeDSecureStatus = value;
					this.SendPropertyChanged("ThreeDSecureStatus");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TxAuthNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TxAuthNo
		{
			get
			{
				return this._TxAuthNo;
			}
			set
			{
				if ((this._TxAuthNo != value))
				{
					this.SendPropertyChanging();
					this._TxAuthNo = value;
					this.SendPropertyChanged("TxAuthNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VPSTxId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VPSTxId
		{
			get
			{
				return this._VPSTxId;
			}
			set
			{
				if ((this._VPSTxId != value))
				{
					this.SendPropertyChanging();
					this._VPSTxId = value;
					this.SendPropertyChanged("VPSTxId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ValidationErrors", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ValidationErrors
		{
			get
			{
				return this._ValidationErrors;
			}
			set
			{
				if ((this._ValidationErrors != value))
				{
					this.SendPropertyChanging();
					this._ValidationErrors = value;
					this.SendPropertyChanged("ValidationErrors");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VendorTxCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VendorTxCode
		{
			get
			{
				return this._VendorTxCode;
			}
			set
			{
				if ((this._VendorTxCode != value))
				{
					this.SendPropertyChanging();
					this._VendorTxCode = value;
					this.SendPropertyChanged("VendorTxCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditCardId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CreditCardId
		{
			get
			{
				return this._CreditCardId;
			}
			set
			{
				if ((this._CreditCardId != value))
				{
					if (this._CreditCard.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CreditCardId = value;
					this.SendPropertyChanged("CreditCardId");
				}
			}
		}
		
		/// <summary>
		/// ThisKey AccountId matches Account.Id. The setter stores the reference and copies the
		/// key, and never adds or removes this transaction in any collection on Account.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_CreditCardTransaction", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				// Compares with the current reference only, with no HasLoadedOrAssignedValue test.
				// Example: on a new object with AccountId 3 set directly, setting Account to null
				// skips the body, so AccountId stays 3 and the reference stays unassigned.
				if ((this._Account.Entity != value))
				{
					this.SendPropertyChanging();
					this._Account.Entity = value;
					if ((value != null))
					{
						// Written to the field because the AccountId setter would throw now that
						// the reference is assigned. No AccountId change event is raised.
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
		
		/// <summary>
		/// Pairs with CreditCard.CreditCardTransactions. Adding to that collection calls this
		/// setter through its attach callback.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="CreditCard_CreditCardTransaction", Storage="_CreditCard", ThisKey="CreditCardId", OtherKey="Id", IsForeignKey=true)]
		public CreditCard CreditCard
		{
			get
			{
				return this._CreditCard.Entity;
			}
			set
			{
				if ((this._CreditCard.Entity != value))
				{
					this.SendPropertyChanging();
					// Setting a card here does not add this transaction to that card's
					// CreditCardTransactions; only adding to the collection does both.
					this._CreditCard.Entity = value;
					if ((value != null))
					{
						// Example: assigning a card whose Id is 12 sets CreditCardId to 12;
						// assigning null sets it to null.
						this._CreditCardId = value.Id;
					}
					else
					{
						this._CreditCardId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("CreditCard");
				}
			}
		}
		
		/// <summary>
		/// ThisKey PaymentId matches Payment.Id. Unlike the other two references, this setter also
		/// moves the transaction between Payment collections.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Payment_CreditCardTransaction", Storage="_Payment", ThisKey="PaymentId", OtherKey="Id", IsForeignKey=true)]
		public Payment Payment
		{
			get
			{
				return this._Payment.Entity;
			}
			set
			{
				Payment previousValue = this._Payment.Entity;
				// The second test lets the assignment run even when old and new are both null on a
				// reference never loaded, so the reference becomes assigned and PaymentId is
				// cleared to null.
				if (((previousValue != value) 
							|| (this._Payment.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove. If the removal calls back into
						// this setter with null, it finds nothing to change and returns.
						this._Payment.Entity = null;
						previousValue.CreditCardTransactions.Remove(this);
					}
					this._Payment.Entity = value;
					if ((value != null))
					{
						// The reference is set before Add. If a callback on that side assigns this
						// same payment back, previous and new are equal and the reference is
						// already assigned, so the body is skipped.
						value.CreditCardTransactions.Add(this);
						// Example: a payment with Id 40 gives PaymentId 40, and null gives null.
						// No PaymentId event is raised for this write.
						this._PaymentId = value.Id;
					}
					else
					{
						this._PaymentId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("Payment");
				}
			}
		}
		
		/// <summary>
		/// The card details used for this transaction are separate columns on this row, so changing
		/// the linked CreditCard's fields does not change them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CardEndDate", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CardEndDate
		{
			get
			{
				return this._CardEndDate;
			}
			set
			{
				if ((this._CardEndDate != value))
				{
					this.SendPropertyChanging();
					this._CardEndDate = value;
					this.SendPropertyChanged("CardEndDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CardNumber", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CardNumber
		{
			get
			{
				return this._CardNumber;
			}
			set
			{
				if ((this._CardNumber != value))
				{
					this.SendPropertyChanging();
					this._CardNumber = value;
					this.SendPropertyChanged("CardNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CardStartDate", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CardStartDate
		{
			get
			{
				return this._CardStartDate;
			}
			set
			{
				if ((this._CardStartDate != value))
				{
					this.SendPropertyChanging();
					this._CardStartDate = value;
					this.SendPropertyChanged("CardStartDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CardType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CardType
		{
			get
			{
				return this._CardType;
			}
			set
			{
				if ((this._CardType != value))
				{
					this.SendPropertyChanging();
					this._CardType = value;
					this.SendPropertyChanged("CardType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NameOnCard", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NameOnCard
		{
			get
			{
				return this._NameOnCard;
			}
			set
			{
				if ((this._NameOnCard != value))
				{
					this.SendPropertyChanging();
					this._NameOnCard = value;
					this.SendPropertyChanged("NameOnCard");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			// With no handler attached, the setter only writes the field and raises nothing.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new args object per call carries the exact property name passed by the setter,
				// which listeners use to tell which value changed.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
