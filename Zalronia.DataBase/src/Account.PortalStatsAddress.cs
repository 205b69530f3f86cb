/*
 * Maps one row of dbo.PortalStatsAddress to an object that LINQ to SQL can load, track and write
 * back, with each column in a private field behind a property and two EntityRef fields for the
 * linked Address and PortalStatsAccount rows. Each setter does nothing when the new value equals
 * the old one. Otherwise it raises PropertyChanging, writes the field and raises PropertyChanged
 * with the property name. The scalar keys PortalStatsAccountId and AddressId refuse new values
 * once their matching reference is loaded or assigned, while the reference setters replace only
 * the referenced object.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Zalronia.Core;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PortalStatsAddress")]
	public class PortalStatsAddress : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging
		/// call, so listeners learn that the object is about to change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private long _PortalStatsAccountId;
		
		private int _AddressId;
		
		private string _AddressNo;
		
		private string _AddressName;
		
		private int _TransactionCount;
		
		private int _TransactionItemCount;
		
		private int _TransactionItemComponentCount;
		
		private bool _Deleted;
		
		private EntityRef<Address> _Address;
		
		private EntityRef<PortalStatsAccount> _PortalStatsAccounts;
		
		public PortalStatsAddress()
		{
			// Default EntityRef values carry no loaded or assigned entity, so the AddressId and
			// PortalStatsAccountId setters can change the keys until a reference is loaded or set.
			this._Address = default(EntityRef<Address>);
			this._PortalStatsAccounts = default(EntityRef<PortalStatsAccount>);
		}
		
		/// <summary>
		/// Id is not marked as generated by the database, so the caller supplies it before
		/// inserting. UpdateCheck.Never, here and on every column, keeps the column out of LINQ to
		/// SQL's optimistic concurrency check on update.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="bigint NOT NULL", IsPrimaryKey=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalStatsAccountId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public long PortalStatsAccountId
		{
			get
			{
				return this._PortalStatsAccountId;
			}
			set
			{
				if ((this._PortalStatsAccountId != value))
				{
					// Once PortalStatsAccounts holds a loaded or assigned entity, a different key
					// value throws ForeignKeyReferenceAlreadyHasValueException, so the key cannot
					// move away from the referenced object. Assigning the same value stops at the
					// equality test and does nothing.
					if (this._PortalStatsAccounts.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PortalStatsAccountId = value;
					this.SendPropertyChanged("PortalStatsAccountId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public int AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					// Same guard as for PortalStatsAccountId, tied to the Address reference.
					if (this._Address.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		/// <summary>
		/// AddressNo and AddressName are mapped with CanBeNull=false but start as null, so they
		/// need values before the row is inserted. String != compares text, so assigning an equal
		/// string raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressNo", DbType="nvarchar(MAX)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressName", DbType="nvarchar(MAX)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionCount", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public int TransactionCount
		{
			get
			{
				return this._TransactionCount;
			}
			set
			{
				if ((this._TransactionCount != value))
				{
					this.SendPropertyChanging();
					this._TransactionCount = value;
					this.SendPropertyChanged("TransactionCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionItemCount", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public int TransactionItemCount
		{
			get
			{
				return this._TransactionItemCount;
			}
			set
			{
				if ((this._TransactionItemCount != value))
				{
					this.SendPropertyChanging();
					this._TransactionItemCount = value;
					this.SendPropertyChanged("TransactionItemCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionItemComponentCount", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public int TransactionItemComponentCount
		{
			get
			{
				return this._TransactionItemComponentCount;
			}
			set
			{
				if ((this._TransactionItemComponentCount != value))
				{
					this.SendPropertyChanging();
					this._TransactionItemComponentCount = value;
					this.SendPropertyChanged("TransactionItemComponentCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="bit DEFAULT 0", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_PortalStatsAddress", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				// This only swaps the referenced entity and raises the events. AddressId keeps its
				// old value and no collection on Address is touched.
				if ((this._Address.Entity != value))
				{
					this.SendPropertyChanging();
					this._Address.Entity = value;
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PortalStatsAccount_PortalStatsAddress", Storage="_PortalStatsAccounts", ThisKey="PortalStatsAccountId", OtherKey="Id", IsForeignKey=true)]
		public PortalStatsAccount PortalStatsAccounts
		{
			get
			{
				return this._PortalStatsAccounts.Entity;
			}
			set
			{
				// As with Address, PortalStatsAccountId is not rewritten when the reference
				// changes.
				if ((this._PortalStatsAccounts.Entity != value))
				{
					this.SendPropertyChanging();
					this._PortalStatsAccounts.Entity = value;
					this.SendPropertyChanged("PortalStatsAccounts");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before each field write so a listener can capture the object's state before the
		/// change. It is virtual so a subclass can change how the notice is sent.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds fresh arguments carrying the name the setter passed, e.g. "AddressNo", after the
		/// field already holds the new value.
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
#pragma warning restore 1591
