/*
 * Maps rows of dbo.AdobeSignAgreement for LINQ to SQL as a plain record with no links to other
 * entities: a string AgreementId, two nullable timestamps, two required ints, a creation time and
 * user, a soft-delete flag and two optional 64-bit ids. Every setter compares the new value with
 * the stored one and, only when they differ, raises PropertyChanging, writes the field and raises
 * PropertyChanged with the property name. An attached DataContext therefore sees each real edit
 * and nothing else.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.AdobeSignAgreement")]
	public partial class AdobeSignAgreement : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty name serves every PropertyChanging, so no
		/// allocation happens per edit and listeners are not told which property changed.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// AgreementId is free NVarChar(MAX) text and is separate from the integer primary key Id.
		/// </summary>
		private string _AgreementId;
		
		private System.Nullable<System.DateTime> _AgreementLastPolled;
		
		/// <summary>
		/// A plain int with no range check in this type; a new object holds 0, and that is what
		/// gets inserted if it is never set.
		/// </summary>
		private int _AgreementLastStatus;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		/// <summary>
		/// Both ids are nullable BigInt, so null is stored as SQL NULL and any long value is
		/// accepted without checks.
		/// </summary>
		private System.Nullable<long> _LookupId;
		
		private System.Nullable<long> _MailQueId;
		
		private System.Nullable<System.DateTime> _Signed;
		
		private int _Type;
		
		public AdobeSignAgreement()
		{
		}
		
		/// <summary>
		/// Id is the identity column; the database generates it on insert and AutoSync.OnInsert
		/// copies it back, so it reads 0 before the first insert.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AgreementId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AgreementId
		{
			get
			{
				return this._AgreementId;
			}
			set
			{
				if ((this._AgreementId != value))
				{
					this.SendPropertyChanging();
					this._AgreementId = value;
					this.SendPropertyChanged("AgreementId");
				}
			}
		}
		
		/// <summary>
		/// Nullable: null stores SQL NULL, and setting null when the field is already null counts
		/// as no change and raises nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AgreementLastPolled", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> AgreementLastPolled
		{
			get
			{
				return this._AgreementLastPolled;
			}
			set
			{
				if ((this._AgreementLastPolled != value))
				{
					this.SendPropertyChanging();
					this._AgreementLastPolled = value;
					this.SendPropertyChanged("AgreementLastPolled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AgreementLastStatus", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int AgreementLastStatus
		{
			get
			{
				return this._AgreementLastStatus;
			}
			set
			{
				if ((this._AgreementLastStatus != value))
				{
					this.SendPropertyChanging();
					this._AgreementLastStatus = value;
					this.SendPropertyChanged("AgreementLastStatus");
				}
			}
		}
		
		/// <summary>
		/// Created is a non-nullable DateTime on a NOT NULL column, so a new object holds
		/// DateTime.MinValue, which the SQL datetime type cannot store; it has to be set before the
		/// row is inserted.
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
		
		/// <summary>
		/// Deleted is a NOT NULL bit that starts false; setting it only changes the column value,
		/// and nothing in this type removes the row.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LookupId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> LookupId
		{
			get
			{
				return this._LookupId;
			}
			set
			{
				if ((this._LookupId != value))
				{
					this.SendPropertyChanging();
					this._LookupId = value;
					this.SendPropertyChanged("LookupId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MailQueId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MailQueId
		{
			get
			{
				return this._MailQueId;
			}
			set
			{
				if ((this._MailQueId != value))
				{
					this.SendPropertyChanging();
					this._MailQueId = value;
					this.SendPropertyChanged("MailQueId");
				}
			}
		}
		
		/// <summary>
		/// Signed is nullable, so a row can exist with no value here; setting it to the same
		/// instant again raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Signed", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Signed
		{
			get
			{
				return this._Signed;
			}
			set
			{
				if ((this._Signed != value))
				{
					this.SendPropertyChanging();
					this._Signed = value;
					this.SendPropertyChanged("Signed");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never on every column, Type included, leaves the primary key as the only
		/// condition on an update, so concurrent changes are not detected and the last write wins.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Type
		{
			get
			{
				return this._Type;
			}
			set
			{
				if ((this._Type != value))
				{
					this.SendPropertyChanging();
					this._Type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before each field write so a listener can record the original state before the
		/// value changes.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called after the write with the property name, so listeners can read the new value.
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
