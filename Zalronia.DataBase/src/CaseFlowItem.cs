/*
 * Maps dbo.CaseFlowItem rows, each an entry that may belong to one CaseFlow through CaseFlowId.
 * Scalar setters follow one sequence: compare, raise PropertyChanging, write, raise
 * PropertyChanged, which LINQ to SQL change tracking relies on. The link to the flow lives in two
 * places, CaseFlowId and the CaseFlow reference, and once a reference is present only the
 * reference setter may change it. The flow's CaseFlowItems set drives this side through its attach
 * and detach callbacks, which call the CaseFlow setter here.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CaseFlowItem")]
	public partial class CaseFlowItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every instance, so PropertyChanging handlers get an empty name and must rely
		/// on PropertyChanged to learn which member changed.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _ActionDate;
		
		private string _Assignee;
		
		private System.Nullable<int> _CaseFlowId;
		
		private bool _Deleted;
		
		/// <summary>
		/// LastModified is a non-null DateTime, so a new item starts at default(DateTime). That
		/// value lies below the smallest value a SQL Server datetime column accepts, so it must be
		/// set before insert.
		/// </summary>
		private System.DateTime _LastModified;
		
		private string _LastModifiedBy;
		
		private string _Notes;
		
		/// <summary>
		/// Unlike CaseCategory.Order, this Order is an int column, so values compare numerically
		/// and null means no value.
		/// </summary>
		private System.Nullable<int> _Order;
		
		private System.Nullable<int> _Priority;
		
		private string _PrivateNotes;
		
		private string _Subject;
		
		private string _Type;
		
		private EntityRef<CaseFlow> _CaseFlow;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		public CaseFlowItem()
		{
			this._CaseFlow = default(EntityRef<CaseFlow>);
		}
		
		/// <summary>
		/// Identity key that the database assigns and AutoSync.OnInsert copies back, so it reads 0
		/// before the row is submitted.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActionDate", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ActionDate
		{
			get
			{
				return this._ActionDate;
			}
			set
			{
				if ((this._ActionDate != value))
				{
					this.SendPropertyChanging();
					this._ActionDate = value;
					this.SendPropertyChanged("ActionDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Assignee", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Assignee
		{
			get
			{
				return this._Assignee;
			}
			set
			{
				if ((this._Assignee != value))
				{
					this.SendPropertyChanging();
					this._Assignee = value;
					this.SendPropertyChanged("Assignee");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CaseFlowId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CaseFlowId
		{
			get
			{
				return this._CaseFlowId;
			}
			set
			{
				if ((this._CaseFlowId != value))
				{
					// If the CaseFlow reference is already loaded or assigned, a different raw id
					// would contradict it, so the setter throws; move the item by assigning
					// CaseFlow or by adding it to another flow's CaseFlowItems.
					if (this._CaseFlow.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CaseFlowId = value;
					this.SendPropertyChanged("CaseFlowId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime LastModified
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Order", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Order
		{
			get
			{
				return this._Order;
			}
			set
			{
				if ((this._Order != value))
				{
					this.SendPropertyChanging();
					this._Order = value;
					this.SendPropertyChanged("Order");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Priority", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Priority
		{
			get
			{
				return this._Priority;
			}
			set
			{
				if ((this._Priority != value))
				{
					this.SendPropertyChanging();
					this._Priority = value;
					this.SendPropertyChanged("Priority");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PrivateNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PrivateNotes
		{
			get
			{
				return this._PrivateNotes;
			}
			set
			{
				if ((this._PrivateNotes != value))
				{
					this.SendPropertyChanging();
					this._PrivateNotes = value;
					this.SendPropertyChanged("PrivateNotes");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="CaseFlow_CaseFlowItem", Storage="_CaseFlow", ThisKey="CaseFlowId", OtherKey="Id", IsForeignKey=true)]
		public CaseFlow CaseFlow
		{
			get
			{
				return this._CaseFlow.Entity;
			}
			set
			{
				// Only the entity is compared, so reassigning the current flow raises nothing.
				// This setter never touches the flow's CaseFlowItems. The two-way link is made
				// when the item is added to that set, whose attach callback calls this setter.
				if ((this._CaseFlow.Entity != value))
				{
					this.SendPropertyChanging();
					this._CaseFlow.Entity = value;
					if ((value != null))
					{
						// For a flow not yet inserted, CaseFlow.Id is still 0 at this point, so
						// _CaseFlowId becomes 0.
						this._CaseFlowId = value.Id;
					}
					else
					{
						// A null flow leaves the item with a null CaseFlowId, which the nullable
						// Int column allows.
						this._CaseFlowId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("CaseFlow");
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
		/// Raised before any field write so a tracker can record the item's prior state; skipped
		/// when no handler is attached.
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
	}
}
