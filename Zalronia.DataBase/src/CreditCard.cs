/*
 * Maps one row of dbo.CreditCard. It holds card details, a billing address and contact fields as
 * text, a few NOT NULL flags, and the CreditCardTransaction rows whose CreditCardId equals this
 * Id. The transactions collection is wired to callbacks that set each transaction's CreditCard
 * when it is added and clear it when it is removed, so the transaction's CreditCardId follows
 * membership. Each column setter notifies PropertyChanging before writing and PropertyChanged
 * after, and skips both when the value is unchanged.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CreditCard")]
	public partial class CreditCard : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private int _AccountId;
		
		private bool _Active;
		
		private string _City;
		
		private string _Country;
		
		/// <summary>
		/// Nullable here, unlike LastModified, so a card can be saved with no creation time.
		/// </summary>
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreditCardNumber;
		
		private EntitySet<CreditCardTransaction> _CreditCardTransactions;
		
		private string _CreditCardType;
		
		private bool _Deleted;
		
		private string _Email;
		
		/// <summary>
		/// Start and end dates are stored as free text, so this class does no date parsing,
		/// checking or ordering on them.
		/// </summary>
		private string _EndDate;
		
		private bool _Expired;
		
		private string _IssueNumber;
		
		/// <summary>
		/// The storage field, property and column all use the spelling LastModfiedBy.
		/// </summary>
		private string _LastModfiedBy;
		
		private System.DateTime _LastModified;
		
		private string _Line1;
		
		private string _Line2;
		
		private string _Line3;
		
		private string _Name;
		
		private string _Phone;
		
		private string _Postcode;
		
		private string _StartDate;
		
		private string _Token;
		
		private string _CreatedBy;
		
		public CreditCard()
		{
			// Created here so the collection is never null. The two callbacks keep each
			// transaction's CreditCard in step with membership.
			this._CreditCardTransactions = new EntitySet<CreditCardTransaction>(new Action<CreditCardTransaction>(this.attach_CreditCardTransactions), new Action<CreditCardTransaction>(this.detach_CreditCardTransactions));
		}
		
		/// <summary>
		/// Until the row is inserted, Id is 0; after insert, AutoSync.OnInsert copies back the
		/// identity value.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				if ((this._AccountId != value))
				{
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		/// <summary>
		/// Active, Deleted and Expired are separate NOT NULL bits. This class never derives one
		/// from another, so any rule among them lies with the caller.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Country", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Country
		{
			get
			{
				return this._Country;
			}
			set
			{
				if ((this._Country != value))
				{
					this.SendPropertyChanging();
					this._Country = value;
					this.SendPropertyChanged("Country");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditCardNumber", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditCardNumber
		{
			get
			{
				return this._CreditCardNumber;
			}
			set
			{
				if ((this._CreditCardNumber != value))
				{
					this.SendPropertyChanging();
					this._CreditCardNumber = value;
					this.SendPropertyChanged("CreditCardNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditCardType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreditCardType
		{
			get
			{
				return this._CreditCardType;
			}
			set
			{
				if ((this._CreditCardType != value))
				{
					this.SendPropertyChanging();
					this._CreditCardType = value;
					this.SendPropertyChanged("CreditCardType");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Email", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Email
		{
			get
			{
				return this._Email;
			}
			set
			{
				// Contents are compared, not references, and two nulls count as equal, so clearing
				// an already null Email raises nothing.
				if ((this._Email != value))
				{
					this.SendPropertyChanging();
					this._Email = value;
					this.SendPropertyChanged("Email");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Expired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Expired
		{
			get
			{
				return this._Expired;
			}
			set
			{
				if ((this._Expired != value))
				{
					this.SendPropertyChanging();
					this._Expired = value;
					this.SendPropertyChanged("Expired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IssueNumber", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string IssueNumber
		{
			get
			{
				return this._IssueNumber;
			}
			set
			{
				if ((this._IssueNumber != value))
				{
					this.SendPropertyChanging();
					this._IssueNumber = value;
					this.SendPropertyChanged("IssueNumber");
				}
			}
		}
		
		/// <summary>
		/// The attribute gives no Name, so the column name comes from the property name. Renaming
		/// this property would point it at a different column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModfiedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LastModfiedBy
		{
			get
			{
				return this._LastModfiedBy;
			}
			set
			{
				if ((this._LastModfiedBy != value))
				{
					this.SendPropertyChanging();
					this._LastModfiedBy = value;
					this.SendPropertyChanged("LastModfiedBy");
				}
			}
		}
		
		/// <summary>
		/// LastModified is NOT NULL. An unset value is DateTime.MinValue, outside the SQL Server
		/// datetime range, so it must be set before saving.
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
				if ((this._LastModified != value))
				{
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Phone", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Phone
		{
			get
			{
				return this._Phone;
			}
			set
			{
				if ((this._Phone != value))
				{
					this.SendPropertyChanging();
					this._Phone = value;
					this.SendPropertyChanged("Phone");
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
		
		/// <summary>
		/// Stored and returned exactly as given; no check or transformation happens in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Token", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Token
		{
			get
			{
				return this._Token;
			}
			set
			{
				if ((this._Token != value))
				{
					this.SendPropertyChanging();
					this._Token = value;
					this.SendPropertyChanged("Token");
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
		/// Pairs with the CreditCard reference on CreditCardTransaction through the shared
		/// association name. ThisKey Id matches the transaction's CreditCardId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="CreditCard_CreditCardTransaction", Storage="_CreditCardTransactions", ThisKey="Id", OtherKey="CreditCardId")]
		public EntitySet<CreditCardTransaction> CreditCardTransactions
		{
			get
			{
				return this._CreditCardTransactions;
			}
			set
			{
				// Assign swaps the contents as a whole, firing the detach callback for each
				// removed transaction and the attach callback for each added one.
				this._CreditCardTransactions.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Fired before every column write, and also when the collection attaches or
				// detaches a transaction.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_CreditCardTransactions(CreditCardTransaction entity)
		{
			// Marking the card as changing first lets the tracker record it before the link moves.
			this.SendPropertyChanging();
			// Goes through the transaction's CreditCard setter, which stores this card and copies
			// Id into CreditCardId. Example: adding a transaction to card 12 sets its CreditCardId
			// to 12; for a card not yet inserted, the copied Id is 0.
			entity.CreditCard = this;
		}
		
		private void detach_CreditCardTransactions(CreditCardTransaction entity)
		{
			this.SendPropertyChanging();
			// Clearing the reference sets the transaction's CreditCardId to null through the same
			// setter.
			entity.CreditCard = null;
		}
	}
}
