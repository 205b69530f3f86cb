/*
 * Maps dbo.CaseFlow rows and links each flow to an optional ExceptionType parent, an optional
 * Location parent and a set of CaseFlowItem children. Each parent link is held twice: as a
 * nullable id column and as an entity reference. The reference setters keep both in step and
 * update the parent's CaseFlows set. The raw id setters refuse a change once a reference is loaded
 * or assigned. Adding to or removing from CaseFlowItems runs callbacks that set or clear each
 * item's CaseFlow, which in turn writes the item's CaseFlowId.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CaseFlow")]
	public partial class CaseFlow : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared across all instances and properties, so PropertyChanging never names the member
		/// that is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _ExceptionId;
		
		/// <summary>
		/// Holds the ExceptionType reference. HasLoadedOrAssignedValue reports whether it has been
		/// loaded or explicitly set, and the ExceptionId setter checks it.
		/// </summary>
		private EntityRef<ExceptionType> _ExceptionType;
		
		private System.Nullable<int> _LocationId;
		
		private EntityRef<Location> _Location;
		
		/// <summary>
		/// Child items of this flow. The constructor gives the set the callbacks that keep each
		/// item's back-reference in step.
		/// </summary>
		private EntitySet<CaseFlowItem> _CaseFlowItems;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _Title;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		public CaseFlow()
		{
			this._ExceptionType = default(EntityRef<ExceptionType>);
			this._Location = default(EntityRef<Location>);
			// The two delegates run whenever an item enters or leaves the set, whether through
			// Add, Remove or Assign.
			this._CaseFlowItems = new EntitySet<CaseFlowItem>(new Action<CaseFlowItem>(this.attach_CaseFlowItems), new Action<CaseFlowItem>(this.detach_CaseFlowItems));
		}
		
		/// <summary>
		/// Identity key read back on insert by AutoSync.OnInsert, so it stays 0 until the row is
		/// submitted.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExceptionId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ExceptionId
		{
			get
			{
				return this._ExceptionId;
			}
			set
			{
				if ((this._ExceptionId != value))
				{
					// Once ExceptionType is loaded or set, changing the raw id would point it at a
					// different row than the reference, so the setter throws
					// ForeignKeyReferenceAlreadyHasValueException; change the link through
					// ExceptionType instead. Writing the current value never throws, because the
					// equality test runs first.
					if (this._ExceptionType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ExceptionId = value;
					this.SendPropertyChanged("ExceptionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LocationId
		{
			get
			{
				return this._LocationId;
			}
			set
			{
				if ((this._LocationId != value))
				{
					// Same guard as ExceptionId, tied to the Location reference.
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Title", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				if ((this._Title != value))
				{
					this.SendPropertyChanging();
					this._Title = value;
					this.SendPropertyChanged("Title");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_CaseFlow", Storage="_ExceptionType", ThisKey="ExceptionId", OtherKey="Id", IsForeignKey=true)]
		public ExceptionType ExceptionType
		{
			get
			{
				return this._ExceptionType.Entity;
			}
			set
			{
				ExceptionType previousValue = this._ExceptionType.Entity;
				// The setter also proceeds when nothing has been loaded or assigned yet, so even
				// assigning null marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._ExceptionType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The old parent is detached first: the reference is cleared, then this
						// flow is removed from the old parent's CaseFlows. This keeps the flow
						// from being listed under two parents.
						this._ExceptionType.Entity = null;
						previousValue.CaseFlows.Remove(this);
					}
					this._ExceptionType.Entity = value;
					if ((value != null))
					{
						value.CaseFlows.Add(this);
						// The key field is written directly rather than through ExceptionId, whose
						// setter would throw now that the reference holds a value. A parent with
						// Id 7 sets _ExceptionId to 7; assigning null sets it to null.
						this._ExceptionId = value.Id;
					}
					else
					{
						this._ExceptionId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("ExceptionType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_CaseFlow", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
		public Location Location
		{
			get
			{
				return this._Location.Entity;
			}
			set
			{
				// Mirrors the ExceptionType setter: leave the old Location's CaseFlows, join the
				// new one, then copy its Id into _LocationId, or clear it on null.
				Location previousValue = this._Location.Entity;
				if (((previousValue != value) 
							|| (this._Location.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Location.Entity = null;
						previousValue.CaseFlows.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.CaseFlows.Add(this);
						this._LocationId = value.Id;
					}
					else
					{
						this._LocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="CaseFlow_CaseFlowItem", Storage="_CaseFlowItems", ThisKey="Id", OtherKey="CaseFlowId")]
		public EntitySet<CaseFlowItem> CaseFlowItems
		{
			get
			{
				return this._CaseFlowItems;
			}
			set
			{
				// Assign fills the existing set from the given items instead of swapping in
				// another set object, so the attach and detach callbacks stay wired.
				this._CaseFlowItems.Assign(value);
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
		/// Runs when an item is added to the set. Setting entity.CaseFlow copies this flow's Id
		/// into the item's CaseFlowId. PropertyChanging is raised on the flow first, so the flow is
		/// tracked as changed as well.
		/// </summary>
		private void attach_CaseFlowItems(CaseFlowItem entity)
		{
			this.SendPropertyChanging();
			entity.CaseFlow = this;
		}
		
		/// <summary>
		/// Runs when an item leaves the set. Clearing entity.CaseFlow sets the item's CaseFlowId to
		/// null; this callback does not delete the item itself.
		/// </summary>
		private void detach_CaseFlowItems(CaseFlowItem entity)
		{
			this.SendPropertyChanging();
			entity.CaseFlow = null;
		}
	}
}
