/*
 * Maps a row of dbo.LedgerActivity to an object LINQ to SQL can track, with optional links to an
 * account, an invoice and a payment and nullable decimal amounts. Column setters write their field
 * only when the value differs, with PropertyChanging before the write and PropertyChanged after
 * it. Each of AccountId, InvoiceId and PaymentId is paired with an EntityRef. While the reference
 * is unloaded and unassigned the key can be set directly; afterwards it must be changed by
 * assigning the Account, Invoice or Payment object, whose setter rewrites the key. These object
 * setters update no collection on the other entity.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.LedgerActivity")]
	public partial class LedgerActivity : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared across all instances and passed with every PropertyChanging event; its property
		/// name is empty.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _AccountId;
		
		/// <summary>
		/// Deferred reference to the Account whose Id matches AccountId; it counts as neither
		/// loaded nor assigned until Account is first read or written.
		/// </summary>
		private EntityRef<Account> _Account;
		
		/// <summary>
		/// Int NOT NULL with no association object, so nothing guards it, and a new object stores 0
		/// if it is never set.
		/// </summary>
		private int _AssociatedLedgerActivityId;
		
		/// <summary>
		/// Credit, Debit, Oustanding and Value are Decimal(18,2) columns held as nullable decimals,
		/// so null stores NULL rather than 0.
		/// </summary>
		private System.Nullable<decimal> _Credit;
		
		private System.Nullable<System.DateTime> _Date;
		
		private System.Nullable<decimal> _Debit;
		
		private bool _Deleted;
		
		private System.Nullable<long> _InvoiceId;
		
		/// <summary>
		/// Deferred reference to the Invoice matched by InvoiceId; it gates the InvoiceId setter
		/// the same way _Account gates AccountId.
		/// </summary>
		private EntityRef<Invoice> _Invoice;
		
		/// <summary>
		/// NOT NULL, so a new object must have this set before insert, since the default
		/// DateTime.MinValue falls outside the SQL DateTime range.
		/// </summary>
		private System.DateTime _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _LedgerActivityTypeId;
		
		private string _Notes;
		
		private System.Nullable<decimal> _Oustanding;
		
		private System.Nullable<long> _PaymentId;
		
		/// <summary>
		/// Deferred reference to the Payment matched by PaymentId; it gates the PaymentId setter.
		/// </summary>
		private EntityRef<Payment> _Payment;
		
		private string _Reference;
		
		private System.Nullable<decimal> _Value;
		
		private bool _Highlight;
		
		public LedgerActivity()
		{
			// All three references start empty, which is what allows the matching key setters to
			// run without throwing until an object is read or assigned.
			this._Account = default(EntityRef<Account>);
			this._Invoice = default(EntityRef<Invoice>);
			this._Payment = default(EntityRef<Payment>);
		}
		
		/// <summary>
		/// Database identity value, copied back into _Id after insert; it reads 0 before that.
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
					// Example: after Account is assigned an account with Id 12, setting AccountId
					// to 15 throws ForeignKeyReferenceAlreadyHasValueException. To move the row,
					// assign a different Account object instead.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AssociatedLedgerActivityId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int AssociatedLedgerActivityId
		{
			get
			{
				return this._AssociatedLedgerActivityId;
			}
			set
			{
				if ((this._AssociatedLedgerActivityId != value))
				{
					this.SendPropertyChanging();
					this._AssociatedLedgerActivityId = value;
					this.SendPropertyChanged("AssociatedLedgerActivityId");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) holds at most 18 digits, two of them after the point.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Credit", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Credit
		{
			get
			{
				return this._Credit;
			}
			set
			{
				// Decimal equality ignores trailing zeros, so changing 5.0 to 5.00 counts as no
				// change and raises no events.
				if ((this._Credit != value))
				{
					this.SendPropertyChanging();
					this._Credit = value;
					this.SendPropertyChanged("Credit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Date", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Debit", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Debit
		{
			get
			{
				return this._Debit;
			}
			set
			{
				if ((this._Debit != value))
				{
					this.SendPropertyChanging();
					this._Debit = value;
					this.SendPropertyChanged("Debit");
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
		
		/// <summary>
		/// BigInt column, so the key is a nullable long here, while AccountId is a nullable int.
		/// </summary>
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
					// Same rule as AccountId: once Invoice has been read or assigned, this key can
					// only change by assigning the Invoice object.
					if (this._Invoice.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._InvoiceId = value;
					this.SendPropertyChanged("InvoiceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime LastModified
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LedgerActivityTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LedgerActivityTypeId
		{
			get
			{
				return this._LedgerActivityTypeId;
			}
			set
			{
				if ((this._LedgerActivityTypeId != value))
				{
					this.SendPropertyChanging();
					this._LedgerActivityTypeId = value;
					this.SendPropertyChanged("LedgerActivityTypeId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Oustanding", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Oustanding
		{
			get
			{
				return this._Oustanding;
			}
			set
			{
				if ((this._Oustanding != value))
				{
					this.SendPropertyChanging();
					this._Oustanding = value;
					this.SendPropertyChanged("Oustanding");
				}
			}
		}
		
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
					// Same rule as AccountId: once Payment has been read or assigned, this key can
					// only change by assigning the Payment object.
					if (this._Payment.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PaymentId = value;
					this.SendPropertyChanged("PaymentId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this.SendPropertyChanging();
					this._Value = value;
					this.SendPropertyChanged("Value");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, so a new object stores false unless this is set.
		/// </summary>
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
		/// Joins AccountId on this row to Id on Account; IsForeignKey marks this row as the side
		/// holding the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_LedgerActivity", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				// Reading Entity here may first load the current Account. The setter runs only
				// when the new object differs, so assigning the same account again does nothing,
				// and no collection on Account is touched either way.
				if ((this._Account.Entity != value))
				{
					this.SendPropertyChanging();
					this._Account.Entity = value;
					if ((value != null))
					{
						// Written to the field, not through AccountId, whose guard would now
						// throw. For example, assigning an account with Id 12 makes AccountId read
						// 12, but only an Account change event is raised.
						this._AccountId = value.Id;
					}
					else
					{
						// Assigning null clears the key too, so the row is saved with no account.
						this._AccountId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Invoice_LedgerActivity", Storage="_Invoice", ThisKey="InvoiceId", OtherKey="Id", IsForeignKey=true)]
		public Invoice Invoice
		{
			get
			{
				return this._Invoice.Entity;
			}
			set
			{
				if ((this._Invoice.Entity != value))
				{
					this.SendPropertyChanging();
					this._Invoice.Entity = value;
					if ((value != null))
					{
						// Same as Account: the key is copied from the assigned invoice directly
						// into the field, bypassing the guarded InvoiceId setter.
						this._InvoiceId = value.Id;
					}
					else
					{
						// Removing the invoice sets the key to null.
						this._InvoiceId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("Invoice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Payment_LedgerActivity", Storage="_Payment", ThisKey="PaymentId", OtherKey="Id", IsForeignKey=true)]
		public Payment Payment
		{
			get
			{
				return this._Payment.Entity;
			}
			set
			{
				if ((this._Payment.Entity != value))
				{
					this.SendPropertyChanging();
					this._Payment.Entity = value;
					if ((value != null))
					{
						// The key is copied from the assigned payment into the field, bypassing
						// the guarded PaymentId setter; assigning null sets it to null below.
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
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
				// Raised after the field is written, so handlers that read the property see the
				// new value.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
