/*
 * Represents one dbo.HazWasteStream row and its related rows for LINQ to SQL. It holds nullable
 * keys to a QuoteItem, a UNNumber, a HazOrderItem and a Product, each paired with an EntityRef. It
 * also holds child sets of HazComponent, HazStatementLink and HazTypeLink rows that point back
 * through HazWasteStreamId. The constructor wires each set to attach and detach callbacks, so
 * adding or removing a child sets or clears that child's HazWasteStream reference. The QuoteItem
 * and UNNumber setters also update the other side, while HazOrderItem and Product set only this
 * side and the key.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazWasteStream")]
	public partial class HazWasteStream : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Nullable, so the absence of a quote item is stored as null rather than as key 0.
		/// </summary>
		private System.Nullable<int> _QuoteItemId;
		
		private EntityRef<QuoteItem> _QuoteItem;
		
		/// <summary>
		/// Key for the UNNumber association below; the column name differs from the association
		/// name, and ThisKey ties the two together.
		/// </summary>
		private System.Nullable<int> _UNIdentificationNoId;
		
		private EntityRef<UNNumber> _UNNumber;
		
		private EntitySet<HazComponent> _HazComponents;
		
		private EntitySet<HazStatementLink> _HazStatementLinks;
		
		private bool _Deleted;
		
		private System.Nullable<int> _HazOrderItemId;
		
		private EntityRef<HazOrderItem> _HazOrderItem;
		
		private EntitySet<HazTypeLink> _HazTypeLinks;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _OrderItemId;
		
		private System.Nullable<int> _ProductId;
		
		private EntityRef<Product> _Product;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		public HazWasteStream()
		{
			this._QuoteItem = default(EntityRef<QuoteItem>);
			this._UNNumber = default(EntityRef<UNNumber>);
			// Each set is built with callbacks that run when an entity is added or removed. The
			// sets are created with the object, so they are never null, while the EntityRef fields
			// start empty.
			this._HazComponents = new EntitySet<HazComponent>(new Action<HazComponent>(this.attach_HazComponents), new Action<HazComponent>(this.detach_HazComponents));
			this._HazStatementLinks = new EntitySet<HazStatementLink>(new Action<HazStatementLink>(this.attach_HazStatementLinks), new Action<HazStatementLink>(this.detach_HazStatementLinks));
			this._HazOrderItem = default(EntityRef<HazOrderItem>);
			this._HazTypeLinks = new EntitySet<HazTypeLink>(new Action<HazTypeLink>(this.attach_HazTypeLinks), new Action<HazTypeLink>(this.detach_HazTypeLinks));
			this._Product = default(EntityRef<Product>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QuoteItemId
		{
			get
			{
				return this._QuoteItemId;
			}
			set
			{
				if ((this._QuoteItemId != value))
				{
					// Once QuoteItem has been loaded or assigned, the key changes only through
					// that property; a direct write of a different value throws
					// ForeignKeyReferenceAlreadyHasValueException.
					if (this._QuoteItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._QuoteItemId = value;
					this.SendPropertyChanged("QuoteItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UNIdentificationNoId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UNIdentificationNoId
		{
			get
			{
				return this._UNIdentificationNoId;
			}
			set
			{
				if ((this._UNIdentificationNoId != value))
				{
					if (this._UNNumber.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UNIdentificationNoId = value;
					this.SendPropertyChanged("UNIdentificationNoId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazOrderItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HazOrderItemId
		{
			get
			{
				return this._HazOrderItemId;
			}
			set
			{
				if ((this._HazOrderItemId != value))
				{
					if (this._HazOrderItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazOrderItemId = value;
					this.SendPropertyChanged("HazOrderItemId");
				}
			}
		}
		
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
		
		/// <summary>
		/// OrderItemId has no association on this class, so, unlike the other keys, no EntityRef
		/// guards it and it can always be written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OrderItemId
		{
			get
			{
				return this._OrderItemId;
			}
			set
			{
				if ((this._OrderItemId != value))
				{
					this.SendPropertyChanging();
					this._OrderItemId = value;
					this.SendPropertyChanged("OrderItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuoteItem_HazWasteStream", Storage="_QuoteItem", ThisKey="QuoteItemId", OtherKey="Id", IsForeignKey=true)]
		public QuoteItem QuoteItem
		{
			get
			{
				return this._QuoteItem.Entity;
			}
			set
			{
				QuoteItem previousValue = this._QuoteItem.Entity;
				// The body also runs when the value is unchanged if the reference was never loaded
				// or assigned. The first assignment, even of null, therefore marks the reference
				// as set and blocks later direct writes to QuoteItemId.
				if (((previousValue != value) 
							|| (this._QuoteItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// This side is cleared before the old item is touched, so if the old
						// item's setter calls back here with null, the check above finds nothing
						// to change and the calls stop.
						this._QuoteItem.Entity = null;
						previousValue.HazWasteStreams = null;
					}
					this._QuoteItem.Entity = value;
					if ((value != null))
					{
						// On QuoteItem this member takes a single stream, so it is assigned rather
						// than added to. The key is then copied, so a QuoteItem with Id 12 gives
						// QuoteItemId 12.
						value.HazWasteStreams = this;
						this._QuoteItemId = value.Id;
					}
					else
					{
						// Clearing the reference stores null, not 0, because the column allows
						// nulls.
						this._QuoteItemId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("QuoteItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UNNumber_HazWasteStream", Storage="_UNNumber", ThisKey="UNIdentificationNoId", OtherKey="Id", IsForeignKey=true)]
		public UNNumber UNNumber
		{
			get
			{
				return this._UNNumber.Entity;
			}
			set
			{
				UNNumber previousValue = this._UNNumber.Entity;
				if (((previousValue != value) 
							|| (this._UNNumber.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UNNumber.Entity = null;
						// A UNNumber keeps a collection of streams, so moving from one number to
						// another removes this stream from the old set and adds it to the new one.
						previousValue.HazWasteStreams.Remove(this);
					}
					this._UNNumber.Entity = value;
					if ((value != null))
					{
						value.HazWasteStreams.Add(this);
						// The key column is UNIdentificationNoId: assigning a UNNumber with Id 4
						// sets it to 4, and assigning null sets it to null.
						this._UNIdentificationNoId = value.Id;
					}
					else
					{
						this._UNIdentificationNoId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UNNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazWasteStream_HazComponent", Storage="_HazComponents", ThisKey="Id", OtherKey="HazWasteStreamId")]
		public EntitySet<HazComponent> HazComponents
		{
			get
			{
				return this._HazComponents;
			}
			set
			{
				// Assign replaces the set's contents, so removed items pass through the detach
				// callback and new ones through attach, keeping each child's back reference in
				// step.
				this._HazComponents.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazWasteStream_HazStatementLink", Storage="_HazStatementLinks", ThisKey="Id", OtherKey="HazWasteStreamId")]
		public EntitySet<HazStatementLink> HazStatementLinks
		{
			get
			{
				return this._HazStatementLinks;
			}
			set
			{
				this._HazStatementLinks.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazOrderItem_HazWasteStream", Storage="_HazOrderItem", ThisKey="HazOrderItemId", OtherKey="Id", IsForeignKey=true)]
		public HazOrderItem HazOrderItem
		{
			get
			{
				return this._HazOrderItem.Entity;
			}
			set
			{
				// Only this side changes: the HazOrderItem is not told about the stream, and the
				// key follows the object as with QuoteItem.
				if ((this._HazOrderItem.Entity != value))
				{
					this.SendPropertyChanging();
					this._HazOrderItem.Entity = value;
					if ((value != null))
					{
						this._HazOrderItemId = value.Id;
					}
					else
					{
						this._HazOrderItemId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("HazOrderItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazWasteStream_HazTypeLink", Storage="_HazTypeLinks", ThisKey="Id", OtherKey="HazWasteStreamId")]
		public EntitySet<HazTypeLink> HazTypeLinks
		{
			get
			{
				return this._HazTypeLinks;
			}
			set
			{
				this._HazTypeLinks.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_HazWasteStream", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				// The same one-sided update as HazOrderItem: a Product with Id 9 gives ProductId
				// 9, and null clears the key to null.
				if ((this._Product.Entity != value))
				{
					this.SendPropertyChanging();
					this._Product.Entity = value;
					if ((value != null))
					{
						this._ProductId = value.Id;
					}
					else
					{
						this._ProductId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Product");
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
		
		/// <summary>
		/// Used by every setter and by the attach and detach callbacks below, so changes to the
		/// child sets also reach a subscribed tracker.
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
		/// Runs when a component is added to HazComponents; announcing the change first lets a
		/// tracker record this stream before the child's reference is pointed at it.
		/// </summary>
		private void attach_HazComponents(HazComponent entity)
		{
			this.SendPropertyChanging();
			entity.HazWasteStream = this;
		}
		
		private void detach_HazComponents(HazComponent entity)
		{
			this.SendPropertyChanging();
			entity.HazWasteStream = null;
		}
		
		private void attach_HazStatementLinks(HazStatementLink entity)
		{
			this.SendPropertyChanging();
			entity.HazWasteStream = this;
		}
		
		private void detach_HazStatementLinks(HazStatementLink entity)
		{
			this.SendPropertyChanging();
			entity.HazWasteStream = null;
		}
		
		/// <summary>
		/// For a HazTypeLink, setting HazWasteStream also copies this stream's Id into the link's
		/// HazWasteStreamId, so a stream not yet inserted gives the link 0.
		/// </summary>
		private void attach_HazTypeLinks(HazTypeLink entity)
		{
			this.SendPropertyChanging();
			entity.HazWasteStream = this;
		}
		
		/// <summary>
		/// Setting the link's HazWasteStream to null writes 0 into its non-null key, as
		/// HazTypeLink's setter shows.
		/// </summary>
		private void detach_HazTypeLinks(HazTypeLink entity)
		{
			this.SendPropertyChanging();
			entity.HazWasteStream = null;
		}
	}
}
