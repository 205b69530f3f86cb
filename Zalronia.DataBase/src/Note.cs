/*
 * Maps a row of dbo.Note for LINQ to SQL using the same notify-on-change pattern: setters compare,
 * raise PropertyChanging, store, then raise PropertyChanged with the property name. A note can
 * point at a Payment through a nullable bigint key and at a ScheduleLeg through a nullable int
 * key. Each key has a matching entity reference, and setting the reference writes the key. Deleted
 * is a non-null bit flag and HazardousNote a nullable one. The reference setters change only this
 * object and touch no collection on Payment or ScheduleLeg.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Note")]
	public partial class Note : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single args object with an empty name is reused for the changing notifications of
		/// every Note and every property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Nullable long to match the BigInt column. The Payment setter fills it from Payment.Id.
		/// </summary>
		private System.Nullable<long> _PaymentId;
		
		/// <summary>
		/// Stays unloaded and unassigned until read through a loading context or set through
		/// Payment. Only in that state may PaymentId be written directly.
		/// </summary>
		private EntityRef<Payment> _Payment;
		
		private System.Nullable<int> _ScheduleLegId;
		
		private EntityRef<ScheduleLeg> _ScheduleLeg;
		
		private bool _Deleted;
		
		private string _Name;
		
		private System.Nullable<bool> _HazardousNote;
		
		public Note()
		{
			// Both references start empty, so both raw keys can be written until a reference is
			// loaded or assigned.
			this._Payment = default(EntityRef<Payment>);
			this._ScheduleLeg = default(EntityRef<ScheduleLeg>);
		}
		
		/// <summary>
		/// The database generates the identity, and AutoSync.OnInsert copies it back into _Id after
		/// insert.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PaymentId
		{
			get
			{
				return this._PaymentId;
			}
			set
			{
				if ((this._PaymentId != value))
				{
					// After Payment has been loaded or assigned, writing the raw key throws
					// ForeignKeyReferenceAlreadyHasValueException, because key and reference could
					// then disagree. Assign Payment instead.
					if (this._Payment.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PaymentId = value;
					this.SendPropertyChanged("PaymentId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleLegId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ScheduleLegId
		{
			get
			{
				return this._ScheduleLegId;
			}
			set
			{
				if ((this._ScheduleLegId != value))
				{
					// Same rule as PaymentId: once ScheduleLeg is loaded or assigned, its key may
					// change only through the ScheduleLeg setter.
					if (this._ScheduleLeg.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ScheduleLegId = value;
					this.SendPropertyChanged("ScheduleLegId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Payment_Note", Storage="_Payment", ThisKey="PaymentId", OtherKey="Id", IsForeignKey=true)]
		public Payment Payment
		{
			get
			{
				return this._Payment.Entity;
			}
			set
			{
				// Only the entity is compared. If it already equals value, including both null,
				// nothing is raised and PaymentId keeps whatever it held.
				if ((this._Payment.Entity != value))
				{
					this.SendPropertyChanging();
					this._Payment.Entity = value;
					if ((value != null))
					{
						// The key follows the assigned entity: a Payment with Id 42 gives
						// PaymentId 42, and null clears it.
						this._PaymentId = value.Id;
					}
					else
					{
						this._PaymentId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("Payment");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ScheduleLeg_Note", Storage="_ScheduleLeg", ThisKey="ScheduleLegId", OtherKey="Id", IsForeignKey=true)]
		public ScheduleLeg ScheduleLeg
		{
			get
			{
				return this._ScheduleLeg.Entity;
			}
			set
			{
				// As with Payment, only this side changes. The reference is stored, then the key
				// is copied from ScheduleLeg.Id or cleared to null.
				if ((this._ScheduleLeg.Entity != value))
				{
					this.SendPropertyChanging();
					this._ScheduleLeg.Entity = value;
					if ((value != null))
					{
						this._ScheduleLegId = value.Id;
					}
					else
					{
						this._ScheduleLegId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("ScheduleLeg");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, so a new Note starts with Deleted false, the default for bool.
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
		/// Nullable bit with three states: true, false, or null until assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazardousNote", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> HazardousNote
		{
			get
			{
				return this._HazardousNote;
			}
			set
			{
				if ((this._HazardousNote != value))
				{
					this.SendPropertyChanging();
					this._HazardousNote = value;
					this.SendPropertyChanged("HazardousNote");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when no listener is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds a new args object per call, so listeners can tell which property was written.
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
