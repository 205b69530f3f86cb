/*
 * Maps dbo.PriceUpdateExclusionList rows. Each row can reference an Account and an Address through
 * nullable foreign keys and carries a Deleted flag. Every key is exposed twice: as the raw
 * AccountId or AddressId column and as the Account or Address entity behind it. The entity setters
 * copy the related object's Id into the key field. The key setters throw once the entity side has
 * been loaded or assigned, so the two views cannot disagree. These entity setters change only this
 * side and add this row to no collection on Account or Address.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PriceUpdateExclusionList")]
	public partial class PriceUpdateExclusionList : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One reused argument for every changing notice, carrying an empty property name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<int> _AddressId;
		
		private bool _Deleted;
		
		private EntityRef<Account> _Account;
		
		private EntityRef<Address> _Address;
		
		public PriceUpdateExclusionList()
		{
			// A default EntityRef starts with nothing loaded or assigned, which is what allows
			// AccountId and AddressId to be written directly on a fresh object.
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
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
		/// Nullable int key behind the Account reference; null means the row names no account.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				// Example: once Account has been loaded or assigned, writing AccountId = 12 throws
				// ForeignKeyReferenceAlreadyHasValueException. Writing the value already held
				// fails the inequality test and does nothing.
				if ((this._AccountId != value))
				{
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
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
					// Same guard for the address side: while _Address has a loaded or assigned
					// value, the key can only change through the Address property.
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
		/// Bit NOT NULL column, so the stored value is true or false and a new object starts at
		/// false.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_PriceUpdateExclusionList", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				// The second test lets an assignment run even when the value matches, provided the
				// reference was never loaded or assigned. For example, Account = null on a fresh
				// row still writes a null key and marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Account.Entity = null;
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						// The related Id is read at this moment, so an Account that has not been
						// inserted yet contributes its current Id, which is 0.
						this._AccountId = value.Id;
					}
					else
					{
						// default(Nullable<int>) is null, so clearing Account makes the AccountId
						// column NULL on save.
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_PriceUpdateExclusionList", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				if (((previousValue != value) 
							|| (this._Address.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Address.Entity = null;
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						// Copies the address Id into AddressId; an Address with Id 7 leaves
						// AddressId at 7.
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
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
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
