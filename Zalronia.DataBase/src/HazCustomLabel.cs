/*
 * Maps a row of dbo.HazCustomLabel, a wide record of free-text label content: Title and
 * Description, UnNumber and its description, ShippingName, PackingGroupCode, three HazImageCode
 * slots, a HazardCodes string, a disposal outlet code and description, a TicketNo, an optional
 * Date and Qty, an EHSRequired flag, a Deleted flag and audit fields. None of the text values is
 * linked to another mapped table, so codes are stored exactly as entered with no lookup or
 * validation. Every property follows one pattern: the setter ignores an unchanged value and
 * otherwise raises PropertyChanging, stores the value and raises PropertyChanged, so a DataContext
 * can record original values and send only changed labels to the database.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazCustomLabel")]
	public partial class HazCustomLabel : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One empty-name argument is shared by all instances for PropertyChanging, so handlers
		/// cannot tell from it which of the many label fields is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// _Date is nullable and separate from Created and LastModified; null means no date was
		/// given, and a new label starts with null.
		/// </summary>
		private System.Nullable<System.DateTime> _Date;
		
		private bool _Deleted;
		
		private string _Description;
		
		private string _DisposalOutletCode;
		
		private string _DisposalOutletDescription;
		
		/// <summary>
		/// EHSRequired is a non-nullable bool mapped to Bit NOT NULL, so a new label starts as
		/// false until set.
		/// </summary>
		private bool _EHSRequired;
		
		/// <summary>
		/// The three HazImageCode fields are independent slots; nothing requires them to be filled
		/// in order, so HazImageCode3 may hold a value while HazImageCode1 is null.
		/// </summary>
		private string _HazImageCode1;
		
		private string _HazImageCode2;
		
		private string _HazImageCode3;
		
		/// <summary>
		/// HazardCodes keeps all codes in a single string; any splitting or joining of several
		/// codes is left to the code that reads and writes this property.
		/// </summary>
		private string _HazardCodes;
		
		private System.DateTime _LastModified;
		
		private string _LastModifiedBy;
		
		private string _PackingGroupCode;
		
		/// <summary>
		/// Qty is a nullable int with no range check, so null, zero and negative quantities are all
		/// stored as given.
		/// </summary>
		private System.Nullable<int> _Qty;
		
		private string _ShippingName;
		
		private string _TicketNo;
		
		private string _Title;
		
		/// <summary>
		/// UnNumber is held as text rather than as an int, so leading zeros and any non-digit
		/// characters are kept exactly as entered.
		/// </summary>
		private string _UnNumber;
		
		/// <summary>
		/// UnNumberDescription is stored independently and is not derived from UnNumber, so the two
		/// can disagree if only one is updated.
		/// </summary>
		private string _UnNumberDescription;
		
		public HazCustomLabel()
		{
		}
		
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
		/// Created is a non-nullable DateTime mapped to a NOT NULL column; a new label holds
		/// default(DateTime) until the caller sets it.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Date", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				// On a nullable DateTime, != treats null and a date as different and two nulls as
				// equal, so clearing an already empty Date raises no events.
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisposalOutletCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DisposalOutletCode
		{
			get
			{
				return this._DisposalOutletCode;
			}
			set
			{
				if ((this._DisposalOutletCode != value))
				{
					this.SendPropertyChanging();
					this._DisposalOutletCode = value;
					this.SendPropertyChanged("DisposalOutletCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisposalOutletDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DisposalOutletDescription
		{
			get
			{
				return this._DisposalOutletDescription;
			}
			set
			{
				if ((this._DisposalOutletDescription != value))
				{
					this.SendPropertyChanging();
					this._DisposalOutletDescription = value;
					this.SendPropertyChanged("DisposalOutletDescription");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EHSRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EHSRequired
		{
			get
			{
				return this._EHSRequired;
			}
			set
			{
				// Assigning the flag its current value raises nothing; only a real flip from false
				// to true or back notifies listeners.
				if ((this._EHSRequired != value))
				{
					this.SendPropertyChanging();
					this._EHSRequired = value;
					this.SendPropertyChanged("EHSRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazImageCode1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HazImageCode1
		{
			get
			{
				return this._HazImageCode1;
			}
			set
			{
				if ((this._HazImageCode1 != value))
				{
					this.SendPropertyChanging();
					this._HazImageCode1 = value;
					this.SendPropertyChanged("HazImageCode1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazImageCode2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HazImageCode2
		{
			get
			{
				return this._HazImageCode2;
			}
			set
			{
				if ((this._HazImageCode2 != value))
				{
					this.SendPropertyChanging();
					this._HazImageCode2 = value;
					this.SendPropertyChanged("HazImageCode2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazImageCode3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HazImageCode3
		{
			get
			{
				return this._HazImageCode3;
			}
			set
			{
				if ((this._HazImageCode3 != value))
				{
					this.SendPropertyChanging();
					this._HazImageCode3 = value;
					this.SendPropertyChanged("HazImageCode3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazardCodes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HazardCodes
		{
			get
			{
				return this._HazardCodes;
			}
			set
			{
				if ((this._HazardCodes != value))
				{
					this.SendPropertyChanging();
					this._HazardCodes = value;
					this.SendPropertyChanged("HazardCodes");
				}
			}
		}
		
		/// <summary>
		/// No setter here updates LastModified or LastModifiedBy, so editing any label field leaves
		/// them unchanged unless the caller sets them too.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PackingGroupCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PackingGroupCode
		{
			get
			{
				return this._PackingGroupCode;
			}
			set
			{
				if ((this._PackingGroupCode != value))
				{
					this.SendPropertyChanging();
					this._PackingGroupCode = value;
					this.SendPropertyChanged("PackingGroupCode");
				}
			}
		}
		
		/// <summary>
		/// Comparing nullable ints, a change from 0 to null counts as a change and raises both
		/// events, because null is not equal to 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Qty", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Qty
		{
			get
			{
				return this._Qty;
			}
			set
			{
				if ((this._Qty != value))
				{
					this.SendPropertyChanging();
					this._Qty = value;
					this.SendPropertyChanged("Qty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShippingName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ShippingName
		{
			get
			{
				return this._ShippingName;
			}
			set
			{
				if ((this._ShippingName != value))
				{
					this.SendPropertyChanging();
					this._ShippingName = value;
					this.SendPropertyChanged("ShippingName");
				}
			}
		}
		
		/// <summary>
		/// TicketNo is free text; this class neither generates it nor prevents two labels from
		/// sharing the same value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TicketNo
		{
			get
			{
				return this._TicketNo;
			}
			set
			{
				if ((this._TicketNo != value))
				{
					this.SendPropertyChanging();
					this._TicketNo = value;
					this.SendPropertyChanged("TicketNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Title", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				if ((this._Title != value))
				{
					this.SendPropertyChanging();
					this._Title = value;
					this.SendPropertyChanged("Title");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnNumber", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string UnNumber
		{
			get
			{
				return this._UnNumber;
			}
			set
			{
				if ((this._UnNumber != value))
				{
					this.SendPropertyChanging();
					this._UnNumber = value;
					this.SendPropertyChanged("UnNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnNumberDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string UnNumberDescription
		{
			get
			{
				return this._UnNumberDescription;
			}
			set
			{
				if ((this._UnNumberDescription != value))
				{
					this.SendPropertyChanging();
					this._UnNumberDescription = value;
					this.SendPropertyChanged("UnNumberDescription");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called by every setter before writing its field; the null check avoids raising the event
		/// when no handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called after the field is written, with the property's name so handlers can refresh just
		/// that field.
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
