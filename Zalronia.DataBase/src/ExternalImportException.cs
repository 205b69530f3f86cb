/*
 * Maps rows of dbo.ExternalImportException to change-tracked objects. Each row records a Message
 * with an optional SiteId, SiteName, TicketNo and ImportStatus, plus a ThirdPartySystemVersion and
 * creation details. Only Id and ThirdPartySystemVersion map to NOT NULL columns and use plain
 * value types; every other number or date is nullable, so a NULL column survives the round trip.
 * There are no associations, so SiteId is kept as a bare integer. Every setter follows the same
 * pattern: compare, raise PropertyChanging, write the field, then raise PropertyChanged.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ExternalImportException")]
	public partial class ExternalImportException : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all instances; the empty property name means PropertyChanging never identifies
		/// the column.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Message;
		
		/// <summary>
		/// Nullable because the Int column allows NULL, so a new instance starts with no site.
		/// </summary>
		private System.Nullable<int> _SiteId;
		
		/// <summary>
		/// A plain int, so a new instance holds 0, and that 0 is written on insert unless the
		/// property is set.
		/// </summary>
		private int _ThirdPartySystemVersion;
		
		private System.Nullable<long> _TicketNo;
		
		private System.Nullable<int> _ImportStatus;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _SiteName;
		
		public ExternalImportException()
		{
		}
		
		/// <summary>
		/// Generated by the database on insert and read back through AutoSync; never compared
		/// during updates.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Message", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Message
		{
			get
			{
				return this._Message;
			}
			set
			{
				if ((this._Message != value))
				{
					this.SendPropertyChanging();
					this._Message = value;
					this.SendPropertyChanged("Message");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SiteId
		{
			get
			{
				return this._SiteId;
			}
			set
			{
				// Moving from null to a site id, or back, counts as a change; null to null does
				// not.
				if ((this._SiteId != value))
				{
					this.SendPropertyChanging();
					this._SiteId = value;
					this.SendPropertyChanged("SiteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartySystemVersion", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int ThirdPartySystemVersion
		{
			get
			{
				return this._ThirdPartySystemVersion;
			}
			set
			{
				if ((this._ThirdPartySystemVersion != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartySystemVersion = value;
					this.SendPropertyChanged("ThirdPartySystemVersion");
				}
			}
		}
		
		/// <summary>
		/// Typed long to match the BigInt column, so a value such as 5,000,000,000 fits here
		/// although it would overflow an int.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketNo", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> TicketNo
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImportStatus", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ImportStatus
		{
			get
			{
				return this._ImportStatus;
			}
			set
			{
				// Null and 0 are different Nullable values, so changing ImportStatus from null to
				// 0 raises both events.
				if ((this._ImportStatus != value))
				{
					this.SendPropertyChanging();
					this._ImportStatus = value;
					this.SendPropertyChanged("ImportStatus");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SiteName
		{
			get
			{
				return this._SiteName;
			}
			set
			{
				if ((this._SiteName != value))
				{
					this.SendPropertyChanging();
					this._SiteName = value;
					this.SendPropertyChanged("SiteName");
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
		/// Each call builds new arguments naming the column that changed.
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
