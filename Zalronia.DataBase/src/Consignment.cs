/*
 * Maps rows of the dbo.Consignment table to objects for LINQ to SQL. Each column is a private
 * field that the DataContext reads and writes through its Storage name, and a public property
 * wraps each field. A setter returns at once when the new value equals the old one. Otherwise it
 * raises PropertyChanging, stores the value, then raises PropertyChanged with the property name.
 * Raising the first event before the store lets the change tracker copy the original value before
 * it is overwritten. The class holds only scalar columns and no links to other entities.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Consignment")]
	public partial class Consignment : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single instance serves every property and every Consignment, so a changing
		/// notification allocates nothing. Because the same object is passed whatever is changing,
		/// a PropertyChanging listener cannot learn from it which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _CompanyName;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private string _EWCCode;
		
		private string _EnquiryNo;
		
		private string _FromAddressLine1;
		
		private string _FromAddressLine2;
		
		private string _FromAddressLine3;
		
		private string _FromAddressLine4;
		
		private string _FromAddressPostCode;
		
		public Consignment()
		{
		}
		
		/// <summary>
		/// The database fills this identity column. IsDbGenerated keeps it out of the INSERT, and
		/// AutoSync.OnInsert reads the new value back into _Id afterwards, so a value set on a new
		/// object before insert is not sent.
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
					// Raised before the field changes so the change tracker can take the entity's
					// original values first. Storing first would let the tracker see only the new
					// value.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never, set on every column here, keeps this column out of the WHERE clause
		/// of UPDATE statements. A row that someone else changed since it was loaded is therefore
		/// overwritten rather than reported as a conflict.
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
				// String != compares contents, so an equal string held in a different object
				// raises no events. Null against null also counts as equal.
				if ((this._CompanyName != value))
				{
					this.SendPropertyChanging();
					this._CompanyName = value;
					this.SendPropertyChanged("CompanyName");
				}
			}
		}
		
		/// <summary>
		/// DateTime NOT NULL maps to a non-nullable DateTime, so a new Consignment holds
		/// default(DateTime) here until Created is set.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EWCCode
		{
			get
			{
				return this._EWCCode;
			}
			set
			{
				if ((this._EWCCode != value))
				{
					this.SendPropertyChanging();
					this._EWCCode = value;
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnquiryNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EnquiryNo
		{
			get
			{
				return this._EnquiryNo;
			}
			set
			{
				if ((this._EnquiryNo != value))
				{
					this.SendPropertyChanging();
					this._EnquiryNo = value;
					this.SendPropertyChanged("EnquiryNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromAddressLine1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FromAddressLine1
		{
			get
			{
				return this._FromAddressLine1;
			}
			set
			{
				if ((this._FromAddressLine1 != value))
				{
					this.SendPropertyChanging();
					this._FromAddressLine1 = value;
					this.SendPropertyChanged("FromAddressLine1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromAddressLine2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FromAddressLine2
		{
			get
			{
				return this._FromAddressLine2;
			}
			set
			{
				if ((this._FromAddressLine2 != value))
				{
					this.SendPropertyChanging();
					this._FromAddressLine2 = value;
					this.SendPropertyChanged("FromAddressLine2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromAddressLine3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FromAddressLine3
		{
			get
			{
				return this._FromAddressLine3;
			}
			set
			{
				if ((this._FromAddressLine3 != value))
				{
					this.SendPropertyChanging();
					this._FromAddressLine3 = value;
					this.SendPropertyChanged("FromAddressLine3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromAddressLine4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FromAddressLine4
		{
			get
			{
				return this._FromAddressLine4;
			}
			set
			{
				if ((this._FromAddressLine4 != value))
				{
					this.SendPropertyChanging();
					this._FromAddressLine4 = value;
					this.SendPropertyChanged("FromAddressLine4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromAddressPostCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FromAddressPostCode
		{
			get
			{
				return this._FromAddressPostCode;
			}
			set
			{
				if ((this._FromAddressPostCode != value))
				{
					this.SendPropertyChanging();
					this._FromAddressPostCode = value;
					this.SendPropertyChanged("FromAddressPostCode");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Every setter calls this before a real change. The null check skips the call when nobody
		/// has subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds a new args object on each call because, unlike the shared changing args, it
		/// carries the name passed by the setter.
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
