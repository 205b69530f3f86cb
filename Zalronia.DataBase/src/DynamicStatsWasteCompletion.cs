/*
 * Maps a flat dbo.DynamicStatsWasteCompletion row with no associations. It holds account and
 * address identifiers and names, order and ticket references, the ordered and completed waste type
 * codes, creation stamps, two optional emailed timestamps and a soft-delete flag. Because there
 * are no EntityRef fields, every setter follows one pattern: compare with the stored value, and
 * only if it differs raise PropertyChanging, store, and raise PropertyChanged with the property
 * name.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DynamicStatsWasteCompletion")]
	public partial class DynamicStatsWasteCompletion : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared args with an empty property name, used for every PropertyChanging raised by any
		/// instance.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _EmailedClientUser;
		
		private System.Nullable<int> _AccId;
		
		private System.Nullable<int> _AddressId;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _EmailedZalroniaUser;
		
		private string _OrderId;
		
		private string _TicketNo;
		
		private System.DateTime _Created;
		
		private string _AccCode;
		
		private string _AccName;
		
		private string _AddressNo;
		
		private string _AddressName;
		
		private string _AddressPostcode;
		
		private string _CreatedBy;
		
		private string _OrderedWasteTypeCode;
		
		private string _OrderedWasteTypeDesc;
		
		private string _CompletedWasteTypeCode;
		
		/// <summary>
		/// Nothing to set up: with no EntityRef fields, every field starts at its type default, so
		/// Deleted is false, the nullable and string fields are null, and Created is
		/// DateTime.MinValue, which lies outside the range of the SQL datetime type, so Created
		/// needs a value before the row is inserted.
		/// </summary>
		public DynamicStatsWasteCompletion()
		{
		}
		
		/// <summary>
		/// Identity key assigned by the database on insert and copied back onto the object
		/// afterwards (AutoSync.OnInsert).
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
		/// Null means no email time has been recorded; the DateTime? comparison treats null and a
		/// value as different, so the first assignment of a time always notifies.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailedClientUser", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> EmailedClientUser
		{
			get
			{
				return this._EmailedClientUser;
			}
			set
			{
				if ((this._EmailedClientUser != value))
				{
					this.SendPropertyChanging();
					this._EmailedClientUser = value;
					this.SendPropertyChanged("EmailedClientUser");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccId
		{
			get
			{
				return this._AccId;
			}
			set
			{
				// Lifted comparison on int?: null to 12 counts as a change, null to null does not,
				// so reassigning the same value raises no events.
				if ((this._AccId != value))
				{
					this.SendPropertyChanging();
					this._AccId = value;
					this.SendPropertyChanged("AccId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		/// <summary>
		/// Soft-delete flag in a non-null bit column; setting it changes only the flag, and the row
		/// stays in the table.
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
		/// A nullable timestamp separate from EmailedClientUser; the two are set independently and
		/// neither setter touches the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailedZalroniaUser", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> EmailedZalroniaUser
		{
			get
			{
				return this._EmailedZalroniaUser;
			}
			set
			{
				if ((this._EmailedZalroniaUser != value))
				{
					this.SendPropertyChanging();
					this._EmailedZalroniaUser = value;
					this.SendPropertyChanged("EmailedZalroniaUser");
				}
			}
		}
		
		/// <summary>
		/// OrderId is kept as text (nvarchar(max)), not a number, so the != below is an ordinal
		/// string comparison: 'A1' and 'a1' are different values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderId
		{
			get
			{
				return this._OrderId;
			}
			set
			{
				if ((this._OrderId != value))
				{
					this.SendPropertyChanging();
					this._OrderId = value;
					this.SendPropertyChanged("OrderId");
				}
			}
		}
		
		/// <summary>
		/// TicketNo is text like OrderId and may be null; null to an empty string counts as a
		/// change because != treats them as different.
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
		
		/// <summary>
		/// Required column; see the constructor note on its default value.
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
		/// AccCode and AccName are stored text, independent of AccId: setting one does not update
		/// the others.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccCode
		{
			get
			{
				return this._AccCode;
			}
			set
			{
				if ((this._AccCode != value))
				{
					this.SendPropertyChanging();
					this._AccCode = value;
					this.SendPropertyChanged("AccCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccName
		{
			get
			{
				return this._AccName;
			}
			set
			{
				if ((this._AccName != value))
				{
					this.SendPropertyChanging();
					this._AccName = value;
					this.SendPropertyChanged("AccName");
				}
			}
		}
		
		/// <summary>
		/// AddressNo, AddressName and AddressPostcode are separate free-text values, kept apart
		/// from AddressId in the same way as the account columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressNo
		{
			get
			{
				return this._AddressNo;
			}
			set
			{
				if ((this._AddressNo != value))
				{
					this.SendPropertyChanging();
					this._AddressNo = value;
					this.SendPropertyChanged("AddressNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressName
		{
			get
			{
				return this._AddressName;
			}
			set
			{
				if ((this._AddressName != value))
				{
					this.SendPropertyChanging();
					this._AddressName = value;
					this.SendPropertyChanged("AddressName");
				}
			}
		}
		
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
		/// CreatedBy is nullable text, unlike Created, which is required.
		/// </summary>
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
		/// Ordered and completed waste types are stored side by side: OrderedWasteTypeCode with its
		/// description, CompletedWasteTypeCode as a code only.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedWasteTypeCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderedWasteTypeCode
		{
			get
			{
				return this._OrderedWasteTypeCode;
			}
			set
			{
				if ((this._OrderedWasteTypeCode != value))
				{
					this.SendPropertyChanging();
					this._OrderedWasteTypeCode = value;
					this.SendPropertyChanged("OrderedWasteTypeCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedWasteTypeDesc", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderedWasteTypeDesc
		{
			get
			{
				return this._OrderedWasteTypeDesc;
			}
			set
			{
				if ((this._OrderedWasteTypeDesc != value))
				{
					this.SendPropertyChanging();
					this._OrderedWasteTypeDesc = value;
					this.SendPropertyChanged("OrderedWasteTypeDesc");
				}
			}
		}
		
		/// <summary>
		/// Holds only the completed code; the row stores no completed description, unlike the
		/// ordered waste type.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedWasteTypeCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CompletedWasteTypeCode
		{
			get
			{
				return this._CompletedWasteTypeCode;
			}
			set
			{
				if ((this._CompletedWasteTypeCode != value))
				{
					this.SendPropertyChanging();
					this._CompletedWasteTypeCode = value;
					this.SendPropertyChanged("CompletedWasteTypeCode");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before every field write so a tracker can copy the object's state while it still
		/// holds the old value.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new args on each call and carries the exact property name, unlike the shared
		/// args used for PropertyChanging.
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
