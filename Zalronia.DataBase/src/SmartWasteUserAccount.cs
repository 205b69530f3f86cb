/*
 * Maps a dbo.SmartWasteUserAccount row that joins one Account to one SmartWasteUser through two
 * nullable foreign keys, with audit columns and a Deleted flag. Each key lives in an id field and
 * an EntityRef. Assigning the entity copies its Id into the field, while writing the id directly
 * is refused once the reference is loaded or assigned. SmartWasteUser's collection callbacks call
 * the SmartWasteUser setter here, so that setter is where the key is filled when an account is
 * added to a user's set.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SmartWasteUserAccount")]
	public partial class SmartWasteUserAccount : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _AccountId;
		
		private EntityRef<Account> _Account;
		
		private System.Nullable<int> _SmartWasteUserId;
		
		private EntityRef<SmartWasteUser> _SmartWasteUser;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// Starting with no loader and no value keeps HasLoadedOrAssignedValue false, so a new
		/// account can have AccountId and SmartWasteUserId set directly before any entity is
		/// attached.
		/// </summary>
		public SmartWasteUserAccount()
		{
			this._Account = default(EntityRef<Account>);
			this._SmartWasteUser = default(EntityRef<SmartWasteUser>);
		}
		
		/// <summary>
		/// This identity column's value comes back from the database on insert; before then it is
		/// 0.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Deleted
		{
			get
			{
				return this._Deleted;
			}
			set
			{
				// Equal values skip both events, so the entity is not reported as changed.
				if ((this._Deleted != value))
				{
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
				}
			}
		}
		
		/// <summary>
		/// This column is nullable, so an unset value is saved as NULL rather than a default date.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastModified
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				// A lifted comparison: null against null is equal and returns early, while null
				// against 4 is a change.
				if ((this._AccountId != value))
				{
					// Writing the key while Account holds an entity would split the id from the
					// reference, so this throws ForeignKeyReferenceAlreadyHasValueException; to
					// change the link, assign Account instead.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteUserId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SmartWasteUserId
		{
			get
			{
				return this._SmartWasteUserId;
			}
			set
			{
				if ((this._SmartWasteUserId != value))
				{
					// The guard also applies after SmartWasteUser has been set by the user's
					// collection callback. An account added to a user's set can only be moved by
					// assigning SmartWasteUser.
					if (this._SmartWasteUser.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SmartWasteUserId = value;
					this.SendPropertyChanged("SmartWasteUserId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_SmartWasteUserAccount", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				// The comparison is by reference: assigning the same Account object again does
				// nothing, while a distinct object with an equal Id still raises both events.
				if ((this._Account.Entity != value))
				{
					this.SendPropertyChanging();
					this._Account.Entity = value;
					if ((value != null))
					{
						// For example, an Account with Id 5 sets AccountId to 5. The key is a copy
						// taken now and does not follow later changes to that Account's Id.
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SmartWasteUser_SmartWasteUserAccount", Storage="_SmartWasteUser", ThisKey="SmartWasteUserId", OtherKey="Id", IsForeignKey=true)]
		public SmartWasteUser SmartWasteUser
		{
			get
			{
				return this._SmartWasteUser.Entity;
			}
			set
			{
				if ((this._SmartWasteUser.Entity != value))
				{
					// This setter is also reached from SmartWasteUser's attach and detach
					// callbacks, with that user or with null respectively.
					this.SendPropertyChanging();
					this._SmartWasteUser.Entity = value;
					if ((value != null))
					{
						this._SmartWasteUserId = value.Id;
					}
					else
					{
						// On null the key is set to no value, so the account is saved without a
						// user.
						this._SmartWasteUserId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("SmartWasteUser");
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// One shared empty-named args object serves every changing notification from every
				// instance.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Listeners receive the exact property name passed by the setter, such as
				// "SmartWasteUser" or "AccountId".
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
