/*
 * Maps one row of dbo.PurchaseOrder, including a link to a Supplier and several job, collection
 * and supplier-response columns. The Supplier link is stored twice, as the SupplierId key and as
 * an EntityRef holding the Supplier object, and the two setters keep these in agreement:
 * SupplierId refuses to change once a Supplier has been loaded or assigned, and Supplier rewrites
 * SupplierId itself. The Supplier setter also moves this order between suppliers' PurchaseOrders
 * collections. All other properties use the plain guarded pattern of compare, raise
 * PropertyChanging, write, raise PropertyChanged.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PurchaseOrder")]
	public partial class PurchaseOrder : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Reused for every PropertyChanging, so listeners are told that this order is about to
		/// change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Key half of the supplier link; it must match _Supplier whenever that reference has been
		/// loaded or assigned.
		/// </summary>
		private System.Nullable<int> _SupplierId;
		
		/// <summary>
		/// Object half of the supplier link; HasLoadedOrAssignedValue on this reference decides
		/// whether SupplierId may still be set directly.
		/// </summary>
		private EntityRef<Supplier> _Supplier;
		
		private System.Nullable<long> _CollectionId;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private bool _Emailed;
		
		private string _EmailedTo;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<long> _MaterialJobId;
		
		private bool _Printed;
		
		private System.Nullable<long> _SkipJobId;
		
		private string _SupplierResponse;
		
		private string _SupplierResponseDescription;
		
		private string _SupplierResponseUser;
		
		private System.Nullable<System.DateTime> _SupplierResponseWebTime;
		
		private System.Nullable<System.DateTime> _SupplierResponseZalroniaReceivedTime;
		
		private string _TicketNo;
		
		public PurchaseOrder()
		{
			// Starting from the default reference leaves HasLoadedOrAssignedValue false, so
			// SupplierId can be set directly on a new order before any Supplier is attached.
			this._Supplier = default(EntityRef<Supplier>);
		}
		
		/// <summary>
		/// Identity key filled by the database on insert and copied back by AutoSync.OnInsert; 0
		/// until then.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SupplierId
		{
			get
			{
				return this._SupplierId;
			}
			set
			{
				if ((this._SupplierId != value))
				{
					// Once a Supplier object has been loaded or assigned, changing only the id
					// would leave the key and the object disagreeing, so this throws
					// ForeignKeyReferenceAlreadyHasValueException; change the link through
					// Supplier instead. On an order that has only ever had SupplierId set, the id
					// can change freely.
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SupplierId = value;
					this.SendPropertyChanged("SupplierId");
				}
			}
		}
		
		/// <summary>
		/// Links SupplierId to Supplier.Id; the supplier's PurchaseOrders collection is the other
		/// side, and this setter updates both sides and the key together.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_PurchaseOrder", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				// Reading Entity may trigger loading the supplier if the reference has a deferred
				// source that has not been read yet.
				Supplier previousValue = this._Supplier.Entity;
				// Proceeds when the supplier differs or when nothing has been loaded or assigned
				// yet, so assigning null to an untouched reference still marks it assigned and
				// clears the key.
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this order is removed from the old
						// supplier's collection; if that removal calls back into this setter, the
						// guard sees null against null on an assigned reference and does nothing.
						this._Supplier.Entity = null;
						previousValue.PurchaseOrders.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						// The reference already holds the new supplier here, so a call back into
						// this setter from the Add sees no change and returns.
						value.PurchaseOrders.Add(this);
						// The key is copied at assignment time: assigning a supplier whose Id is 7
						// leaves SupplierId at 7.
						this._SupplierId = value.Id;
					}
					else
					{
						// Assigning null detaches the order and sets SupplierId to null, so the
						// row is saved with no supplier.
						this._SupplierId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		/// <summary>
		/// Bare nullable BigInt with no association; nothing here checks the value against any
		/// other table.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> CollectionId
		{
			get
			{
				return this._CollectionId;
			}
			set
			{
				if ((this._CollectionId != value))
				{
					this.SendPropertyChanging();
					this._CollectionId = value;
					this.SendPropertyChanged("CollectionId");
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
		/// Bit NOT NULL, false on a new order; it is independent of EmailedTo, so setting one never
		/// changes the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Emailed", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Emailed
		{
			get
			{
				return this._Emailed;
			}
			set
			{
				if ((this._Emailed != value))
				{
					this.SendPropertyChanging();
					this._Emailed = value;
					this.SendPropertyChanged("Emailed");
				}
			}
		}
		
		/// <summary>
		/// Free text of any length; no format is checked here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailedTo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailedTo
		{
			get
			{
				return this._EmailedTo;
			}
			set
			{
				if ((this._EmailedTo != value))
				{
					this.SendPropertyChanging();
					this._EmailedTo = value;
					this.SendPropertyChanged("EmailedTo");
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
		/// Nullable long like CollectionId and SkipJobId, with no reference object, so changing it
		/// never throws.
		/// </summary>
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
					this.SendPropertyChanging();
					this._MaterialJobId = value;
					this.SendPropertyChanged("MaterialJobId");
				}
			}
		}
		
		/// <summary>
		/// Non-nullable bool like Emailed, starting false on a new order.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Printed", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Printed
		{
			get
			{
				return this._Printed;
			}
			set
			{
				if ((this._Printed != value))
				{
					this.SendPropertyChanging();
					this._Printed = value;
					this.SendPropertyChanged("Printed");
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
					this.SendPropertyChanging();
					this._SkipJobId = value;
					this.SendPropertyChanged("SkipJobId");
				}
			}
		}
		
		/// <summary>
		/// SupplierResponse and the Description, User and two time columns that follow are separate
		/// fields; no setter here fills one from another, so callers must set each they need.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierResponse", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SupplierResponse
		{
			get
			{
				return this._SupplierResponse;
			}
			set
			{
				if ((this._SupplierResponse != value))
				{
					this.SendPropertyChanging();
					this._SupplierResponse = value;
					this.SendPropertyChanged("SupplierResponse");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierResponseDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SupplierResponseDescription
		{
			get
			{
				return this._SupplierResponseDescription;
			}
			set
			{
				if ((this._SupplierResponseDescription != value))
				{
					this.SendPropertyChanging();
					this._SupplierResponseDescription = value;
					this.SendPropertyChanged("SupplierResponseDescription");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierResponseUser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SupplierResponseUser
		{
			get
			{
				return this._SupplierResponseUser;
			}
			set
			{
				if ((this._SupplierResponseUser != value))
				{
					this.SendPropertyChanging();
					this._SupplierResponseUser = value;
					this.SendPropertyChanged("SupplierResponseUser");
				}
			}
		}
		
		/// <summary>
		/// Lifted != on Nullable&lt;DateTime&gt;: null to null raises nothing, null to a value is a
		/// change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierResponseWebTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> SupplierResponseWebTime
		{
			get
			{
				return this._SupplierResponseWebTime;
			}
			set
			{
				if ((this._SupplierResponseWebTime != value))
				{
					this.SendPropertyChanging();
					this._SupplierResponseWebTime = value;
					this.SendPropertyChanged("SupplierResponseWebTime");
				}
			}
		}
		
		/// <summary>
		/// A second, independent response time; it is not derived from SupplierResponseWebTime.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierResponseZalroniaReceivedTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> SupplierResponseZalroniaReceivedTime
		{
			get
			{
				return this._SupplierResponseZalroniaReceivedTime;
			}
			set
			{
				if ((this._SupplierResponseZalroniaReceivedTime != value))
				{
					this.SendPropertyChanging();
					this._SupplierResponseZalroniaReceivedTime = value;
					this.SendPropertyChanged("SupplierResponseZalroniaReceivedTime");
				}
			}
		}
		
		/// <summary>
		/// Stored as NVarChar(MAX) string, so compared as text rather than as a number.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TicketNo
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Fires before any field write, including from the Supplier setter, and is a no-op without
		/// listeners.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Carries the property name, such as "Supplier" when the link changes.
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
