/*
 * Maps dbo.PostingItem rows and links each one to an optional Posting through PostingId. The
 * Posting property and the PostingId column describe the same foreign key. Assigning Posting keeps
 * PostingId and Posting.PostingItems in step, while writing PostingId directly is refused once a
 * Posting is loaded or assigned. Other columns are simple change-notifying fields.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PostingItem")]
	public partial class PostingItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Holds the foreign key value, and is null when the item belongs to no Posting.
		/// </summary>
		private System.Nullable<int> _PostingId;
		
		/// <summary>
		/// Lazily holds the related Posting; HasLoadedOrAssignedValue reports whether it was
		/// fetched or set, which the key setter checks.
		/// </summary>
		private EntityRef<Posting> _Posting;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<long> _InvoiceId;
		
		public PostingItem()
		{
			// Starts the reference empty, so HasLoadedOrAssignedValue is false and PostingId may
			// still be set directly.
			this._Posting = default(EntityRef<Posting>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PostingId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PostingId
		{
			get
			{
				return this._PostingId;
			}
			set
			{
				if ((this._PostingId != value))
				{
					// Once the Posting object is present, changing only the key would leave the
					// two out of step, so the setter throws
					// ForeignKeyReferenceAlreadyHasValueException instead.
					if (this._Posting.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PostingId = value;
					this.SendPropertyChanged("PostingId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Posting_PostingItem", Storage="_Posting", ThisKey="PostingId", OtherKey="Id", IsForeignKey=true)]
		public Posting Posting
		{
			get
			{
				return this._Posting.Entity;
			}
			set
			{
				Posting previousValue = this._Posting.Entity;
				// Also runs when the value is unchanged but nothing was loaded yet, so assigning
				// null to an unloaded reference still clears the key and marks it assigned.
				if (((previousValue != value) 
							|| (this._Posting.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove so that any callback from that
						// collection sees this item already detached.
						this._Posting.Entity = null;
						previousValue.PostingItems.Remove(this);
					}
					this._Posting.Entity = value;
					if ((value != null))
					{
						// Example: assigning a Posting with Id 7 adds this item to its
						// PostingItems and sets _PostingId to 7; a Posting not yet inserted gives
						// its current Id, typically 0.
						value.PostingItems.Add(this);
						this._PostingId = value.Id;
					}
					else
					{
						// Writes the field directly, bypassing the PostingId setter, whose guard
						// would throw here.
						this._PostingId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Posting");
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
		
		/// <summary>
		/// InvoiceId is a bare BigInt column; no association is declared, so no object is loaded or
		/// checked for it.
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
