/*
 * Maps a row of dbo.LetterOption to an object a DataContext can track: an identity key, a run of
 * boolean flags, three integer settings and an optional CompanyId. Every property follows one
 * pattern: compare with the stored field, and only on a difference raise PropertyChanging, write,
 * then raise PropertyChanged with the property name. The class has no associations, so no setter
 * depends on a loaded reference and none can throw. All columns use UpdateCheck.Never, so a saved
 * change is matched to its row by Id alone.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.LetterOption")]
	public partial class LetterOption : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One instance shared by every LetterOption and every PropertyChanging event; its property
		/// name is empty.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// The Bit NOT NULL flags map to non-nullable bools, so each is false on a new object and
		/// is stored as false unless set.
		/// </summary>
		private bool _AccountsOnStop;
		
		private bool _AccountsOverCreditLimit;
		
		private bool _ActiveAccounts;
		
		/// <summary>
		/// AddressType, MaterialMonths and SkipMonths are Int NOT NULL. A new object stores 0 for
		/// any left unset, and nothing here limits their range.
		/// </summary>
		private int _AddressType;
		
		private bool _BrokerAccounts;
		
		private bool _CashAccounts;
		
		/// <summary>
		/// The only nullable column in this class. It is tied to no association, so any value,
		/// including null, can be set at any time.
		/// </summary>
		private System.Nullable<int> _CompanyId;
		
		private bool _Deleted;
		
		private bool _Live;
		
		private int _MaterialMonths;
		
		private bool _NonCashAccounts;
		
		private bool _OnlyREIContacts;
		
		private bool _SitesWithNoOrders;
		
		private int _SkipMonths;
		
		public LetterOption()
		{
		}
		
		/// <summary>
		/// Database identity key; AutoSync.OnInsert copies the assigned value back, so it reads 0
		/// until the insert is submitted.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountsOnStop", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AccountsOnStop
		{
			get
			{
				return this._AccountsOnStop;
			}
			set
			{
				// Same guard as every setter: setting true over true raises no events and leaves
				// the entity unmodified.
				if ((this._AccountsOnStop != value))
				{
					// The changing notification must precede the write so a tracking DataContext
					// can record the original value.
					this.SendPropertyChanging();
					this._AccountsOnStop = value;
					this.SendPropertyChanged("AccountsOnStop");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountsOverCreditLimit", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AccountsOverCreditLimit
		{
			get
			{
				return this._AccountsOverCreditLimit;
			}
			set
			{
				if ((this._AccountsOverCreditLimit != value))
				{
					this.SendPropertyChanging();
					this._AccountsOverCreditLimit = value;
					this.SendPropertyChanged("AccountsOverCreditLimit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActiveAccounts", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ActiveAccounts
		{
			get
			{
				return this._ActiveAccounts;
			}
			set
			{
				if ((this._ActiveAccounts != value))
				{
					this.SendPropertyChanging();
					this._ActiveAccounts = value;
					this.SendPropertyChanged("ActiveAccounts");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressType", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int AddressType
		{
			get
			{
				return this._AddressType;
			}
			set
			{
				// Any int is accepted and stored; no check ties it to a defined set of values.
				if ((this._AddressType != value))
				{
					this.SendPropertyChanging();
					this._AddressType = value;
					this.SendPropertyChanged("AddressType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BrokerAccounts", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool BrokerAccounts
		{
			get
			{
				return this._BrokerAccounts;
			}
			set
			{
				if ((this._BrokerAccounts != value))
				{
					this.SendPropertyChanging();
					this._BrokerAccounts = value;
					this.SendPropertyChanged("BrokerAccounts");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashAccounts", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CashAccounts
		{
			get
			{
				return this._CashAccounts;
			}
			set
			{
				if ((this._CashAccounts != value))
				{
					this.SendPropertyChanging();
					this._CashAccounts = value;
					this.SendPropertyChanged("CashAccounts");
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
				// Lifted comparison: null to null raises nothing, while null to 7 or 7 to null
				// raises both events.
				if ((this._CompanyId != value))
				{
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Live", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Live
		{
			get
			{
				return this._Live;
			}
			set
			{
				if ((this._Live != value))
				{
					this.SendPropertyChanging();
					this._Live = value;
					this.SendPropertyChanged("Live");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialMonths", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int MaterialMonths
		{
			get
			{
				return this._MaterialMonths;
			}
			set
			{
				// Zero and negative counts pass through unchanged; nothing here validates them.
				if ((this._MaterialMonths != value))
				{
					this.SendPropertyChanging();
					this._MaterialMonths = value;
					this.SendPropertyChanged("MaterialMonths");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NonCashAccounts", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool NonCashAccounts
		{
			get
			{
				return this._NonCashAccounts;
			}
			set
			{
				if ((this._NonCashAccounts != value))
				{
					this.SendPropertyChanging();
					this._NonCashAccounts = value;
					this.SendPropertyChanged("NonCashAccounts");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnlyREIContacts", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool OnlyREIContacts
		{
			get
			{
				return this._OnlyREIContacts;
			}
			set
			{
				if ((this._OnlyREIContacts != value))
				{
					this.SendPropertyChanging();
					this._OnlyREIContacts = value;
					this.SendPropertyChanged("OnlyREIContacts");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SitesWithNoOrders", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SitesWithNoOrders
		{
			get
			{
				return this._SitesWithNoOrders;
			}
			set
			{
				if ((this._SitesWithNoOrders != value))
				{
					this.SendPropertyChanging();
					this._SitesWithNoOrders = value;
					this.SendPropertyChanged("SitesWithNoOrders");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipMonths", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int SkipMonths
		{
			get
			{
				return this._SkipMonths;
			}
			set
			{
				// Like MaterialMonths, any int is stored as given, and only a different value
				// raises events.
				if ((this._SkipMonths != value))
				{
					this.SendPropertyChanging();
					this._SkipMonths = value;
					this.SendPropertyChanged("SkipMonths");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Passes the shared args, so handlers receive an empty property name rather than
				// the one about to change.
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
