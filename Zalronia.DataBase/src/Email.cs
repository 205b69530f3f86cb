/*
 * Maps rows of dbo.Email to objects for LINQ to SQL. The columns are mostly text for addresses,
 * subject, body and failure text, plus a sent flag, a sent time, a numeric Type and optional keys
 * to an invoice, a material job and a skip job. Only MaterialJobId and SkipJobId are paired with
 * EntityRef references; InvoiceId is a bare column with no object behind it. Each setter acts only
 * when the value differs, raising PropertyChanging, writing the field, then raising
 * PropertyChanged. Association setters write their keys directly, and the key setters refuse
 * changes once the matching reference is loaded or assigned.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Email")]
	public partial class Email : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One argument object is reused for every PropertyChanging raised by any Email, so the
		/// event never names the property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _BCC;
		
		private string _CC;
		
		private string _EmailTo;
		
		private string _FailedMessage;
		
		private string _FromAddress;
		
		private System.Nullable<long> _InvoiceId;
		
		private string _LookupId;
		
		private System.Nullable<long> _MaterialJobId;
		
		private string _Message;
		
		private bool _Sent;
		
		private System.DateTime _SentTimestamp;
		
		private System.Nullable<long> _SkipJobId;
		
		private string _Subject;
		
		private int _Type;
		
		private string _UserSent;
		
		private EntityRef<MaterialJob> _MaterialJob;
		
		private EntityRef<SkipJob> _SkipJob;
		
		public Email()
		{
			// Both references start empty and unloaded, which leaves MaterialJobId and SkipJobId
			// settable until a job is attached or loaded.
			this._MaterialJob = default(EntityRef<MaterialJob>);
			this._SkipJob = default(EntityRef<SkipJob>);
		}
		
		/// <summary>
		/// Identity key filled by the database on insert and read back through AutoSync, so a new
		/// Email holds 0 here until it is submitted.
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
		/// BCC, CC and EmailTo are NVarChar(MAX) strings that nothing here parses or checks. String
		/// != compares contents, so assigning an equal string raises no events, while null and an
		/// empty string count as different.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BCC", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BCC
		{
			get
			{
				return this._BCC;
			}
			set
			{
				if ((this._BCC != value))
				{
					this.SendPropertyChanging();
					this._BCC = value;
					this.SendPropertyChanged("BCC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CC", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CC
		{
			get
			{
				return this._CC;
			}
			set
			{
				if ((this._CC != value))
				{
					this.SendPropertyChanging();
					this._CC = value;
					this.SendPropertyChanged("CC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailTo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailTo
		{
			get
			{
				return this._EmailTo;
			}
			set
			{
				if ((this._EmailTo != value))
				{
					this.SendPropertyChanging();
					this._EmailTo = value;
					this.SendPropertyChanged("EmailTo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FailedMessage", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FailedMessage
		{
			get
			{
				return this._FailedMessage;
			}
			set
			{
				if ((this._FailedMessage != value))
				{
					this.SendPropertyChanging();
					this._FailedMessage = value;
					this.SendPropertyChanged("FailedMessage");
				}
			}
		}
		
		/// <summary>
		/// FromAddress, LookupId and UserSent are declared NVarChar(250), but no setter checks
		/// length, so a longer string reaches the database unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromAddress", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string FromAddress
		{
			get
			{
				return this._FromAddress;
			}
			set
			{
				if ((this._FromAddress != value))
				{
					this.SendPropertyChanging();
					this._FromAddress = value;
					this.SendPropertyChanged("FromAddress");
				}
			}
		}
		
		/// <summary>
		/// A bigint column with no association attribute. Setting it never throws, and nothing
		/// loads an invoice object from it.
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
					this.SendPropertyChanging();
					this._InvoiceId = value;
					this.SendPropertyChanged("InvoiceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LookupId", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string LookupId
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialJobId
		{
			get
			{
				return this._MaterialJobId;
			}
			set
			{
				if ((this._MaterialJobId != value))
				{
					// Guarded like the other key columns. Once MaterialJob is loaded or assigned,
					// any different value throws ForeignKeyReferenceAlreadyHasValueException,
					// because the raw key could otherwise name a different job from the one held.
					if (this._MaterialJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MaterialJobId = value;
					this.SendPropertyChanged("MaterialJobId");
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
		
		/// <summary>
		/// Sent and SentTimestamp are separate columns, and neither setter touches the other, so
		/// marking an email sent does not record a time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Sent", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Sent
		{
			get
			{
				return this._Sent;
			}
			set
			{
				if ((this._Sent != value))
				{
					this.SendPropertyChanging();
					this._Sent = value;
					this.SendPropertyChanged("Sent");
				}
			}
		}
		
		/// <summary>
		/// Not nullable, so a new Email reads DateTime.MinValue here until a time is assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SentTimestamp", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime SentTimestamp
		{
			get
			{
				return this._SentTimestamp;
			}
			set
			{
				if ((this._SentTimestamp != value))
				{
					this.SendPropertyChanging();
					this._SentTimestamp = value;
					this.SendPropertyChanged("SentTimestamp");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipJobId
		{
			get
			{
				return this._SkipJobId;
			}
			set
			{
				if ((this._SkipJobId != value))
				{
					if (this._SkipJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SkipJobId = value;
					this.SendPropertyChanged("SkipJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Subject", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Subject
		{
			get
			{
				return this._Subject;
			}
			set
			{
				if ((this._Subject != value))
				{
					this.SendPropertyChanging();
					this._Subject = value;
					this.SendPropertyChanged("Subject");
				}
			}
		}
		
		/// <summary>
		/// Stored as a plain int; this class gives its values no meaning beyond the number.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserSent", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string UserSent
		{
			get
			{
				return this._UserSent;
			}
			set
			{
				if ((this._UserSent != value))
				{
					this.SendPropertyChanging();
					this._UserSent = value;
					this.SendPropertyChanged("UserSent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_Email", Storage="_MaterialJob", ThisKey="MaterialJobId", OtherKey="Id", IsForeignKey=true)]
		public MaterialJob MaterialJob
		{
			get
			{
				return this._MaterialJob.Entity;
			}
			set
			{
				MaterialJob previousValue = this._MaterialJob.Entity;
				// Runs for a different job, or for any value while the reference is still unloaded
				// and unassigned. For example, assigning null to MaterialJob on a fresh Email
				// marks the reference assigned and sets _MaterialJobId to null.
				if (((previousValue != value) 
							|| (this._MaterialJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// No collection on the job is updated, here or below; only this object's
						// reference and key change.
						this._MaterialJob.Entity = null;
					}
					this._MaterialJob.Entity = value;
					if ((value != null))
					{
						// The key goes straight into the field, because the MaterialJobId setter
						// would throw now that the reference has just been assigned.
						this._MaterialJobId = value.Id;
					}
					else
					{
						this._MaterialJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("MaterialJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_Email", Storage="_SkipJob", ThisKey="SkipJobId", OtherKey="Id", IsForeignKey=true)]
		public SkipJob SkipJob
		{
			get
			{
				return this._SkipJob.Entity;
			}
			set
			{
				SkipJob previousValue = this._SkipJob.Entity;
				// Same flow as MaterialJob: act when the job differs or the reference is
				// untouched, update only this side, and copy the job's Id, or null, into
				// _SkipJobId.
				if (((previousValue != value) 
							|| (this._SkipJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipJob.Entity = null;
					}
					this._SkipJob.Entity = value;
					if ((value != null))
					{
						this._SkipJobId = value.Id;
					}
					else
					{
						this._SkipJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipJob");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before the field changes so a listener can note the old state. Without a
		/// subscriber, nothing happens.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Passes the exact name given by the setter, for example "SkipJob" for the association
		/// rather than "SkipJobId".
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
