/*
 * Maps one row of dbo.Posting to an object that LINQ to SQL can load, track and write back. Every
 * column setter raises PropertyChanging before storing and PropertyChanged after, and only when
 * the value really differs. The DataContext uses those notifications to learn which entities need
 * saving. The entity also keeps two relationships in step from both ends: its items through an
 * EntitySet whose attach and detach callbacks set each item's back reference, and its company
 * through an EntityRef whose setter updates Company.Postings and the CompanyId key together.
 */
#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Posting")]
	public class Posting : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance serves every changing notification, so nothing is allocated per
		/// change. Because it carries an empty property name, PropertyChanging listeners learn that
		/// this entity is about to change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Type;
		
		private System.Nullable<System.DateTime> _DateRun;
		
		private System.Nullable<System.DateTime> _DateUpTo;
		
		private string _User;
		
		private bool _Sent;
		
		private string _SentUrl;
		
		private System.Nullable<long> _ItemCount;
		
		private bool _Deleted;
		
		private System.Nullable<char> _PostRunType;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _Notes;
		
		private System.Nullable<int> _CompanyId;
		
		private EntitySet<PostingItem> _PostingItems;
		
		private EntityRef<Company> _Company;

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		public Posting()
		{
			// The two callbacks run whenever an item enters or leaves the set, whether from Add,
			// Remove or Assign. The company reference starts empty, with no loaded or assigned
			// value, so CompanyId may be set freely until Company is loaded or assigned.
			this._PostingItems = new EntitySet<PostingItem>(new Action<PostingItem>(this.attach_PostingItems), new Action<PostingItem>(this.detach_PostingItems));
			this._Company = default(EntityRef<Company>);
		}
		
		/// <summary>
		/// The database assigns the identity, and AutoSync.OnInsert copies it back into _Id after
		/// the insert is submitted. Every column in this class has UpdateCheck.Never, so updates
		/// and deletes find the row by this key alone.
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
				// Setting a value equal to the current one raises no events, so the DataContext
				// does not see the entity as changed.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="NVarChar(20)", UpdateCheck=UpdateCheck.Never)]
		public string Type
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateRun", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> DateRun
		{
			get
			{
				return this._DateRun;
			}
			set
			{
				if ((this._DateRun != value))
				{
					this.SendPropertyChanging();
					this._DateRun = value;
					this.SendPropertyChanged("DateRun");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateUpTo", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> DateUpTo
		{
			get
			{
				return this._DateUpTo;
			}
			set
			{
				if ((this._DateUpTo != value))
				{
					this.SendPropertyChanging();
					this._DateUpTo = value;
					this.SendPropertyChanged("DateUpTo");
				}
			}
		}
		
		/// <summary>
		/// The column name is bracketed because User is a reserved word in T-SQL, and the generated
		/// SQL would not parse without the brackets.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[User]", Storage="_User", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string User
		{
			get
			{
				return this._User;
			}
			set
			{
				if ((this._User != value))
				{
					this.SendPropertyChanging();
					this._User = value;
					this.SendPropertyChanged("User");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SentUrl", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SentUrl
		{
			get
			{
				return this._SentUrl;
			}
			set
			{
				if ((this._SentUrl != value))
				{
					this.SendPropertyChanging();
					this._SentUrl = value;
					this.SendPropertyChanged("SentUrl");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ItemCount", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> ItemCount
		{
			get
			{
				return this._ItemCount;
			}
			set
			{
				if ((this._ItemCount != value))
				{
					this.SendPropertyChanging();
					this._ItemCount = value;
					this.SendPropertyChanged("ItemCount");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostRunType", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> PostRunType
		{
			get
			{
				return this._PostRunType;
			}
			set
			{
				if ((this._PostRunType != value))
				{
					this.SendPropertyChanging();
					this._PostRunType = value;
					this.SendPropertyChanged("PostRunType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string Notes
		{
			get
			{
				return this._Notes;
			}
			set
			{
				if ((this._Notes != value))
				{
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CompanyId
		{
			get
			{
				return this._CompanyId;
			}
			set
			{
				// Once Company has been loaded or assigned, changing the key directly would leave
				// it pointing at a different row than the reference. The setter therefore throws
				// in that case. For example, with Company already set to the company with Id 5,
				// setting CompanyId = 9 throws. Assigning the Company property instead rewrites
				// the key.
				if ((this._CompanyId != value))
				{
					if (this._Company.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
				}
			}
		}
		
		/// <summary>
		/// The one-to-many link is matched on this.Id = PostingItem.PostingId. Items added here get
		/// their Posting reference, and through it their key, from attach_PostingItems.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Posting_PostingItem", Storage="_PostingItems", ThisKey="Id", OtherKey="PostingId")]
		public EntitySet<PostingItem> PostingItems
		{
			get
			{
				return this._PostingItems;
			}
			set
			{
				// Assign replaces the contents rather than the set object. The constructor's
				// attach and detach callbacks stay wired, and they run for the items that come and
				// go.
				this._PostingItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_Posting", Storage="_Company", ThisKey="CompanyId", OtherKey="Id", IsForeignKey=true)]
		public Company Company
		{
			get
			{
				return this._Company.Entity;
			}
			set
			{
				Company previousValue = this._Company.Entity;
				// The second test lets the first assignment go through even when the value equals
				// the current unloaded entity, such as null. That marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._Company.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old company's collection is told. If
						// that removal calls back into this setter with null, previousValue is
						// then null and the reference counts as assigned, so the nested call
						// changes nothing.
						this._Company.Entity = null;
						previousValue.Postings.Remove(this);
					}
					this._Company.Entity = value;
					if ((value != null))
					{
						value.Postings.Add(this);
						// The key is written to the field directly, because going through the
						// CompanyId setter would throw now that the reference is assigned. No
						// "CompanyId" change event is raised. Moving from company 5 to company 9
						// leaves _CompanyId = 9 and announces only "Company".
						this._CompanyId = value.Id;
					}
					else
					{
						this._CompanyId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Company");
				}
			}
		}
		
		/// <summary>
		/// The method is virtual so that a derived class can hook or replace the notification. Each
		/// setter calls it before its field is written.
		/// </summary>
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
		
		/// <summary>
		/// Setting the item's Posting makes the item's side of the association agree with this set.
		/// The changing notification marks this posting as modified as well.
		/// </summary>
		private void attach_PostingItems(PostingItem entity)
		{
			this.SendPropertyChanging();
			entity.Posting = this;
		}
		
		private void detach_PostingItems(PostingItem entity)
		{
			this.SendPropertyChanging();
			entity.Posting = null;
		}
	}
}
#pragma warning restore 1591
