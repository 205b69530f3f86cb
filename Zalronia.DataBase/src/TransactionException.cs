/*
 * Maps rows of the dbo.TransactionException table to objects for LINQ to SQL, with one private
 * field and one public property per column. Every property setter follows the same path. When the
 * new value equals the stored one it does nothing; otherwise it calls a partial Changing hook,
 * raises PropertyChanging, stores the value, raises PropertyChanged and calls a partial Changed
 * hook. A DataContext can use these events to learn of an edit before it happens. The partial
 * hooks let another part of this partial class validate or react without editing the mapped
 * members. Warning 1591, about public members without XML comments, is switched off here and
 * restored at the end.
 */
#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TransactionException")]
	public partial class TransactionException : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance serves every PropertyChanging event, so no argument object is
		/// allocated per change. Its property name is empty, so a PropertyChanging listener learns
		/// that the entity is about to change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Filled by the database identity, not by the caller; after an insert, AutoSync.OnInsert
		/// copies the generated value back into this field through the mapping.
		/// </summary>
		private long _Id;
		
		private System.Nullable<int> _EventTypeId;
		
		private System.Nullable<System.DateTime> _TransactionTimestamp;
		
		private string _Exception;
		
		private System.Nullable<System.DateTime> _EventTimestamp;
		
		private System.Nullable<decimal> _UnitPriceOverride;
		
		private string _LookUpId;
		
		private string _Notes;
		
		private string _Stacktrace;
		
		private System.Nullable<System.DateTime> _Confirmed;
		
		private string _ConfirmedBy;
		
		private System.Nullable<System.DateTime> _Resolved;
		
		private string _ResolvedBy;
		
    #region Extensibility Method Definitions
    /// <summary>
    /// Partial hooks: if no other part of the class implements one, the declaration and every call
    /// to it have no effect, so the setters pay nothing for them. A Changing hook receives the
    /// incoming value while the field still holds the old one.
    /// </summary>
    partial void OnCreated();
    partial void OnIdChanging(long value);
    partial void OnIdChanged();
    partial void OnEventTypeIdChanging(System.Nullable<int> value);
    partial void OnEventTypeIdChanged();
    partial void OnTransactionTimestampChanging(System.Nullable<System.DateTime> value);
    partial void OnTransactionTimestampChanged();
    partial void OnExceptionChanging(string value);
    partial void OnExceptionChanged();
    partial void OnEventTimestampChanging(System.Nullable<System.DateTime> value);
    partial void OnEventTimestampChanged();
    partial void OnUnitPriceOverrideChanging(System.Nullable<decimal> value);
    partial void OnUnitPriceOverrideChanged();
    partial void OnLookUpIdChanging(string value);
    partial void OnLookUpIdChanged();
    partial void OnNotesChanging(string value);
    partial void OnNotesChanged();
    partial void OnStacktraceChanging(string value);
    partial void OnStacktraceChanged();
    partial void OnConfirmedChanging(System.Nullable<System.DateTime> value);
    partial void OnConfirmedChanged();
    partial void OnConfirmedByChanging(string value);
    partial void OnConfirmedByChanged();
    partial void OnResolvedChanging(System.Nullable<System.DateTime> value);
    partial void OnResolvedChanged();
    partial void OnResolvedByChanging(string value);
    partial void OnResolvedByChanged();
    #endregion
		
		public TransactionException()
		{
			// OnCreated runs with every field at its type default (null, or 0 for Id), so an
			// implementation can set starting values before any caller sees the object.
			OnCreated();
		}
		
		/// <summary>
		/// UpdateCheck.Never, used on every column of this class, keeps each column out of the
		/// optimistic concurrency test, so updates are matched on the primary key alone.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Assigning the value already held is a no-op: no hook runs and no event fires.
				// The steps below must stay in this order. PropertyChanging fires while the field
				// still holds the old value, so a change tracker listening to it can record the
				// original before it is overwritten.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EventTypeId
		{
			get
			{
				return this._EventTypeId;
			}
			set
			{
				if ((this._EventTypeId != value))
				{
					this.OnEventTypeIdChanging(value);
					this.SendPropertyChanging();
					this._EventTypeId = value;
					this.SendPropertyChanged("EventTypeId");
					this.OnEventTypeIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionTimestamp", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TransactionTimestamp
		{
			get
			{
				return this._TransactionTimestamp;
			}
			set
			{
				if ((this._TransactionTimestamp != value))
				{
					this.OnTransactionTimestampChanging(value);
					this.SendPropertyChanging();
					this._TransactionTimestamp = value;
					this.SendPropertyChanged("TransactionTimestamp");
					this.OnTransactionTimestampChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Exception", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Exception
		{
			get
			{
				return this._Exception;
			}
			set
			{
				// For strings, != compares content, so assigning an equal but separate string
				// instance counts as no change.
				if ((this._Exception != value))
				{
					this.OnExceptionChanging(value);
					this.SendPropertyChanging();
					this._Exception = value;
					this.SendPropertyChanged("Exception");
					this.OnExceptionChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventTimestamp", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> EventTimestamp
		{
			get
			{
				return this._EventTimestamp;
			}
			set
			{
				if ((this._EventTimestamp != value))
				{
					this.OnEventTimestampChanging(value);
					this.SendPropertyChanging();
					this._EventTimestamp = value;
					this.SendPropertyChanged("EventTimestamp");
					this.OnEventTimestampChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitPriceOverride", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> UnitPriceOverride
		{
			get
			{
				return this._UnitPriceOverride;
			}
			set
			{
				if ((this._UnitPriceOverride != value))
				{
					this.OnUnitPriceOverrideChanging(value);
					this.SendPropertyChanging();
					this._UnitPriceOverride = value;
					this.SendPropertyChanged("UnitPriceOverride");
					this.OnUnitPriceOverrideChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LookUpId", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string LookUpId
		{
			get
			{
				return this._LookUpId;
			}
			set
			{
				if ((this._LookUpId != value))
				{
					this.OnLookUpIdChanging(value);
					this.SendPropertyChanging();
					this._LookUpId = value;
					this.SendPropertyChanged("LookUpId");
					this.OnLookUpIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnNotesChanging(value);
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
					this.OnNotesChanged();
				}
			}
		}
		
		/// <summary>
		/// The mapping declares this column not nullable, yet the setter accepts null like the
		/// others. A new entity holds null here until a stack trace is assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Stacktrace", DbType="varchar(max)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Stacktrace
		{
			get
			{
				return this._Stacktrace;
			}
			set
			{
				if ((this._Stacktrace != value))
				{
					this.OnStacktraceChanging(value);
					this.SendPropertyChanging();
					this._Stacktrace = value;
					this.SendPropertyChanged("Stacktrace");
					this.OnStacktraceChanged();
				}
			}
		}
		
		/// <summary>
		/// No DbType is given for this or the next three columns, so LINQ to SQL derives the SQL
		/// type from the property's CLR type.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Confirmed", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Confirmed
		{
			get
			{
				return this._Confirmed;
			}
			set
			{
				if ((this._Confirmed != value))
				{
					this.OnConfirmedChanging(value);
					this.SendPropertyChanging();
					this._Confirmed = value;
					this.SendPropertyChanged("Confirmed");
					this.OnConfirmedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConfirmedBy", UpdateCheck=UpdateCheck.Never)]
		public string ConfirmedBy
		{
			get
			{
				return this._ConfirmedBy;
			}
			set
			{
				if ((this._ConfirmedBy != value))
				{
					this.OnConfirmedByChanging(value);
					this.SendPropertyChanging();
					this._ConfirmedBy = value;
					this.SendPropertyChanged("ConfirmedBy");
					this.OnConfirmedByChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Resolved", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Resolved
		{
			get
			{
				return this._Resolved;
			}
			set
			{
				if ((this._Resolved != value))
				{
					this.OnResolvedChanging(value);
					this.SendPropertyChanging();
					this._Resolved = value;
					this.SendPropertyChanged("Resolved");
					this.OnResolvedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ResolvedBy", UpdateCheck=UpdateCheck.Never)]
		public string ResolvedBy
		{
			get
			{
				return this._ResolvedBy;
			}
			set
			{
				if ((this._ResolvedBy != value))
				{
					this.OnResolvedByChanging(value);
					this.SendPropertyChanging();
					this._ResolvedBy = value;
					this.SendPropertyChanged("ResolvedBy");
					this.OnResolvedByChanged();
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises PropertyChanging with the shared empty-name argument. The null check makes the
		/// call a no-op when nothing is subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike PropertyChanging, each call builds a new argument carrying the name passed by the
		/// setter. A listener that matches on names depends on those string literals staying equal
		/// to the property names.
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
