/*
 * Maps rows of dbo.EmailOpenRate to LINQ to SQL objects that have no associations. The columns are
 * an identity key, a required Created time and IsMobile flag, and free text for browser, version,
 * user agent and an invoice reference. Every property follows the same pattern: compare the new
 * value, raise PropertyChanging, store the field, then raise PropertyChanged. An assignment that
 * does not change the value reports nothing.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.EmailOpenRate")]
	public partial class EmailOpenRate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared across instances and carries no property name, so PropertyChanging listeners
		/// cannot tell which column is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Browser;
		
		private System.DateTime _Created;
		
		private string _InvoiceId;
		
		private bool _IsMobile;
		
		private string _UserAgent;
		
		private string _Version;
		
		/// <summary>
		/// Empty because there are no EntityRef fields to set up; every field keeps its type
		/// default until assigned.
		/// </summary>
		public EmailOpenRate()
		{
		}
		
		/// <summary>
		/// Filled by the database on insert and copied back by AutoSync. UpdateCheck.Never keeps it
		/// out of the conflict comparison on update.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Browser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Browser
		{
			get
			{
				return this._Browser;
			}
			set
			{
				if ((this._Browser != value))
				{
					this.SendPropertyChanging();
					this._Browser = value;
					this.SendPropertyChanged("Browser");
				}
			}
		}
		
		/// <summary>
		/// Not nullable, so a new object reads DateTime.MinValue here until a time is assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime Created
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
		/// Held as NVarChar(MAX) text, unlike the bigint InvoiceId on Email. Nothing here converts
		/// between the two or checks the format.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceId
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
		
		/// <summary>
		/// A Bit NOT NULL column maps to a plain bool, so a new object starts false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsMobile", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsMobile
		{
			get
			{
				return this._IsMobile;
			}
			set
			{
				if ((this._IsMobile != value))
				{
					this.SendPropertyChanging();
					this._IsMobile = value;
					this.SendPropertyChanged("IsMobile");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserAgent", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string UserAgent
		{
			get
			{
				return this._UserAgent;
			}
			set
			{
				if ((this._UserAgent != value))
				{
					this.SendPropertyChanging();
					this._UserAgent = value;
					this.SendPropertyChanged("UserAgent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Version", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Version
		{
			get
			{
				return this._Version;
			}
			set
			{
				if ((this._Version != value))
				{
					this.SendPropertyChanging();
					this._Version = value;
					this.SendPropertyChanged("Version");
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
		
		/// <summary>
		/// Creates a new argument per call naming the changed property, unlike the shared
		/// PropertyChanging argument.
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
