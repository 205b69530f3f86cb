/*
 * Maps rows of dbo.SalesRep through LINQ to SQL and exposes the rep's trade contracts and quotes
 * as one-to-many collections. Scalar setters ignore an unchanged value; otherwise they raise
 * PropertyChanging, store the field and raise PropertyChanged naming the property. The two
 * EntitySet fields are built in the constructor with attach and detach callbacks, which keep each
 * child's SalesRep reference pointing at the rep whose collection holds it. Every column is marked
 * UpdateCheck.Never, so submitted updates are not conditioned on original values.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SalesRep")]
	public partial class SalesRep : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty name serves every PropertyChanging call, so those
		/// handlers cannot tell which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Holds the trade contracts whose SalesRepId equals this rep's Id.
		/// </summary>
		private EntitySet<TradeContract> _TradeContracts;
		
		/// <summary>
		/// Holds the quotes whose SalesRepId equals this rep's Id.
		/// </summary>
		private EntitySet<Quote> _Quotes;
		
		private string _Code;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedUser;
		
		private string _Name;
		
		private string _Mobile;
		
		private string _Telephone;
		
		private System.Nullable<int> _EmailId;
		
		private string _Email;
		
		public SalesRep()
		{
			// The callbacks must be wired before any child is added. Without them, adding a
			// contract or quote here would not set its SalesRep back-reference.
			this._TradeContracts = new EntitySet<TradeContract>(new Action<TradeContract>(this.attach_TradeContracts), new Action<TradeContract>(this.detach_TradeContracts));
			this._Quotes = new EntitySet<Quote>(new Action<Quote>(this.attach_Quotes), new Action<Quote>(this.detach_Quotes));
		}
		
		/// <summary>
		/// Identity key generated by the database and read back on insert; it reads 0 until the rep
		/// is submitted.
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
		/// Matches TradeContract.SalesRepId against this Id. The setter keeps the same EntitySet
		/// object and uses Assign to swap its contents, which runs detach for removed contracts and
		/// attach for added ones.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SalesRep_TradeContract", Storage="_TradeContracts", ThisKey="Id", OtherKey="SalesRepId")]
		public EntitySet<TradeContract> TradeContracts
		{
			get
			{
				return this._TradeContracts;
			}
			set
			{
				this._TradeContracts.Assign(value);
			}
		}
		
		/// <summary>
		/// Same pattern as TradeContracts, matching Quote.SalesRepId against this Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SalesRep_Quote", Storage="_Quotes", ThisKey="Id", OtherKey="SalesRepId")]
		public EntitySet<Quote> Quotes
		{
			get
			{
				return this._Quotes;
			}
			set
			{
				this._Quotes.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL held in a plain bool, so a new rep is written as false unless set.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedUser
		{
			get
			{
				return this._LastModifiedUser;
			}
			set
			{
				if ((this._LastModifiedUser != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedUser = value;
					this.SendPropertyChanged("LastModifiedUser");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Mobile", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Mobile
		{
			get
			{
				return this._Mobile;
			}
			set
			{
				if ((this._Mobile != value))
				{
					this.SendPropertyChanging();
					this._Mobile = value;
					this.SendPropertyChanged("Mobile");
				}
			}
		}
		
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
		/// Stored beside the Email text column with no association mapped, so the two values are
		/// set independently.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EmailId
		{
			get
			{
				return this._EmailId;
			}
			set
			{
				if ((this._EmailId != value))
				{
					this.SendPropertyChanging();
					this._EmailId = value;
					this.SendPropertyChanged("EmailId");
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
				if ((this._Email != value))
				{
					this.SendPropertyChanging();
					this._Email = value;
					this.SendPropertyChanged("Email");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before a field changes, and also from the attach and detach callbacks below.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after a scalar field changes, naming the property; the collection callbacks do
		/// not raise it.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a contract is added to TradeContracts. It raises PropertyChanging on this rep,
		/// then points the contract's SalesRep at this rep so both sides agree.
		/// </summary>
		private void attach_TradeContracts(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.SalesRep = this;
		}
		
		/// <summary>
		/// Runs when a contract is removed from TradeContracts, clearing its SalesRep to null.
		/// </summary>
		private void detach_TradeContracts(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.SalesRep = null;
		}
		
		/// <summary>
		/// Runs when a quote is added to Quotes. It raises PropertyChanging on this rep, then sets
		/// the quote's SalesRep to this rep.
		/// </summary>
		private void attach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.SalesRep = this;
		}
		
		/// <summary>
		/// Runs when a quote is removed from Quotes, clearing its SalesRep to null.
		/// </summary>
		private void detach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.SalesRep = null;
		}
	}
}
