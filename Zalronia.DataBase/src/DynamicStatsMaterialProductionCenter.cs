/*
 * Maps one row of the dbo.DynamicStatsMaterials table to an object that LINQ to SQL can read,
 * insert and track. Every property wraps a private field and uses the same setter steps: return
 * early when the value is equal, call the partial Changing hook, raise PropertyChanging, store the
 * value, raise PropertyChanged, then call the partial Changed hook. PropertyChanging fires before
 * the store, so a listener such as a tracking DataContext still sees the old value. Apart from Id,
 * all columns are nullable.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.ComponentModel;
namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DynamicStatsMaterials")]
	public partial class DynamicStatsMaterial : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging raise.
		/// Listeners learn that this entity is about to change, but not which property;
		/// PropertyChanged, by contrast, carries the name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		/// <summary>
		/// Holds the identity key; it stays 0 on a new object until an insert brings back the value
		/// the database assigned.
		/// </summary>
		private int _Id;
		/// <summary>
		/// Nullable columns: null stands for NULL in the database, which is distinct from 0.
		/// </summary>
		private System.Nullable<int> _NewInternal;
		private System.Nullable<int> _NewExternal;
		private System.Nullable<int> _OutstandingInternal;
		private System.Nullable<int> _OutstandingExternal;
		private System.Nullable<int> _UnCompletedInternal;
		private System.Nullable<int> _UnCompletedExternal;
		private System.Nullable<int> _CompletedInternal;
		private System.Nullable<int> _CompletedExternal;
		private System.Nullable<int> _TotalInternal;
		private System.Nullable<int> _TotalExternal;
		private System.Nullable<System.DateTime> _LastUpdated;
		/// <summary>
		/// Partial hooks that another part of this partial class may implement. A hook left without
		/// a body has no effect, and neither its call nor its argument is evaluated. Each Changing
		/// hook receives the incoming value while the field still holds the old one.
		/// </summary>
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnNewInternalChanging(System.Nullable<int> value);
		partial void OnNewInternalChanged();
		partial void OnNewExternalChanging(System.Nullable<int> value);
		partial void OnNewExternalChanged();
		partial void OnOutstandingInternalChanging(System.Nullable<int> value);
		partial void OnOutstandingInternalChanged();
		partial void OnOutstandingExternalChanging(System.Nullable<int> value);
		partial void OnOutstandingExternalChanged();
		partial void OnUnCompletedInternalChanging(System.Nullable<int> value);
		partial void OnUnCompletedInternalChanged();
		partial void OnUnCompletedExternalChanging(System.Nullable<int> value);
		partial void OnUnCompletedExternalChanged();
		partial void OnCompletedInternalChanging(System.Nullable<int> value);
		partial void OnCompletedInternalChanged();
		partial void OnCompletedExternalChanging(System.Nullable<int> value);
		partial void OnCompletedExternalChanged();
		partial void OnTotalInternalChanging(System.Nullable<int> value);
		partial void OnTotalInternalChanged();
		partial void OnTotalExternalChanging(System.Nullable<int> value);
		partial void OnTotalExternalChanged();
		partial void OnLastUpdatedChanging(System.Nullable<System.DateTime> value);
		partial void OnLastUpdatedChanged();
		public DynamicStatsMaterial()
		{
			// Runs last in the constructor, so a custom OnCreated sees every field at its default
			// value and can set its own starting values.
			OnCreated();
		}
		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert means the database chooses the key and LINQ to SQL
		/// copies it back into _Id after the row is inserted. IsPrimaryKey makes it the identity
		/// used for tracking and updates.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Equal assignments return without raising events, so rewriting the same key
				// leaves the entity unchanged for tracking.
				if ((this._Id != value))
				{
					this.OnIdChanging(value);
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewInternal", DbType="int")]
		public System.Nullable<int> NewInternal
		{
			get
			{
				return this._NewInternal;
			}
			set
			{
				// Lifted Nullable comparison: null to null counts as equal and does nothing, but
				// null to 0 counts as a change. Assigning 0 over NULL therefore raises both events
				// and marks the column as modified.
				if ((this._NewInternal != value))
				{
					this.OnNewInternalChanging(value);
					this.SendPropertyChanging();
					this._NewInternal = value;
					this.SendPropertyChanged("NewInternal");
					this.OnNewInternalChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewExternal", DbType="int")]
		public System.Nullable<int> NewExternal
		{
			get
			{
				return this._NewExternal;
			}
			set
			{
				if ((this._NewExternal != value))
				{
					this.OnNewExternalChanging(value);
					this.SendPropertyChanging();
					this._NewExternal = value;
					this.SendPropertyChanged("NewExternal");
					this.OnNewExternalChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingInternal", DbType="Int")]
		public System.Nullable<int> OutstandingInternal
		{
			get
			{
				return this._OutstandingInternal;
			}
			set
			{
				if ((this._OutstandingInternal != value))
				{
					this.OnOutstandingInternalChanging(value);
					this.SendPropertyChanging();
					this._OutstandingInternal = value;
					this.SendPropertyChanged("OutstandingInternal");
					this.OnOutstandingInternalChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutstandingExternal", DbType="Int")]
		public System.Nullable<int> OutstandingExternal
		{
			get
			{
				return this._OutstandingExternal;
			}
			set
			{
				if ((this._OutstandingExternal != value))
				{
					this.OnOutstandingExternalChanging(value);
					this.SendPropertyChanging();
					this._OutstandingExternal = value;
					this.SendPropertyChanged("OutstandingExternal");
					this.OnOutstandingExternalChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedInternal", DbType="Int")]
		public System.Nullable<int> UnCompletedInternal
		{
			get
			{
				return this._UnCompletedInternal;
			}
			set
			{
				if ((this._UnCompletedInternal != value))
				{
					this.OnUnCompletedInternalChanging(value);
					this.SendPropertyChanging();
					this._UnCompletedInternal = value;
					this.SendPropertyChanged("UnCompletedInternal");
					this.OnUnCompletedInternalChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnCompletedExternal", DbType="Int")]
		public System.Nullable<int> UnCompletedExternal
		{
			get
			{
				return this._UnCompletedExternal;
			}
			set
			{
				if ((this._UnCompletedExternal != value))
				{
					this.OnUnCompletedExternalChanging(value);
					this.SendPropertyChanging();
					this._UnCompletedExternal = value;
					this.SendPropertyChanged("UnCompletedExternal");
					this.OnUnCompletedExternalChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedInternal", DbType="Int")]
		public System.Nullable<int> CompletedInternal
		{
			get
			{
				return this._CompletedInternal;
			}
			set
			{
				if ((this._CompletedInternal != value))
				{
					this.OnCompletedInternalChanging(value);
					this.SendPropertyChanging();
					this._CompletedInternal = value;
					this.SendPropertyChanged("CompletedInternal");
					this.OnCompletedInternalChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedExternal", DbType="Int")]
		public System.Nullable<int> CompletedExternal
		{
			get
			{
				return this._CompletedExternal;
			}
			set
			{
				if ((this._CompletedExternal != value))
				{
					this.OnCompletedExternalChanging(value);
					this.SendPropertyChanging();
					this._CompletedExternal = value;
					this.SendPropertyChanged("CompletedExternal");
					this.OnCompletedExternalChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalInternal", DbType="Int")]
		public System.Nullable<int> TotalInternal
		{
			get
			{
				return this._TotalInternal;
			}
			set
			{
				if ((this._TotalInternal != value))
				{
					this.OnTotalInternalChanging(value);
					this.SendPropertyChanging();
					this._TotalInternal = value;
					this.SendPropertyChanged("TotalInternal");
					this.OnTotalInternalChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalExternal", DbType="Int")]
		public System.Nullable<int> TotalExternal
		{
			get
			{
				return this._TotalExternal;
			}
			set
			{
				if ((this._TotalExternal != value))
				{
					this.OnTotalExternalChanging(value);
					this.SendPropertyChanging();
					this._TotalExternal = value;
					this.SendPropertyChanged("TotalExternal");
					this.OnTotalExternalChanged();
				}
			}
		}
		
		/// <summary>
		/// Stored as SQL DateTime, whose precision is coarser than System.DateTime. A value read
		/// back from the database may therefore differ in its fractional seconds from the one
		/// assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdated", DbType="DateTime")]
		public System.Nullable<System.DateTime> LastUpdated
		{
			get
			{
				return this._LastUpdated;
			}
			set
			{
				if ((this._LastUpdated != value))
				{
					this.OnLastUpdatedChanging(value);
					this.SendPropertyChanging();
					this._LastUpdated = value;
					this.SendPropertyChanged("LastUpdated");
					this.OnLastUpdatedChanged();
				}
			}
		}

		/// <summary>
		/// Raised with the shared empty-name arguments before any field of this entity changes.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual so a subclass can extend notification. It raises nothing when no handler is
		/// attached, for example on an object never added to a DataContext and not bound to any UI.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates fresh arguments on each call, carrying the exact property name passed by the
		/// setter. That name must match the property for bindings to pick up the change.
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
