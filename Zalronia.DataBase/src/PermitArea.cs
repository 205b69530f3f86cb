/*
 * Maps rows of dbo.PermitArea onto a change-tracked object for LINQ to SQL. Each column property
 * stores its value in a backing field. The setter raises PropertyChanging before the write and
 * PropertyChanged after it, and only does so when the value really differs. The Permits collection
 * is an EntitySet whose add and remove callbacks set or clear each Permit's PermitArea reference,
 * so both ends of the PermitArea_Permit link stay in step. The DataContext uses the changing
 * notification to take its original-value copy before the first edit.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PermitArea")]
	public partial class PermitArea : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is reused for every PropertyChanging
		/// raise. This avoids allocating per call; listeners cannot tell from it which property is
		/// about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Holds the Permit rows whose PermitAreaId matches this Id; it is created once in the
		/// constructor and never replaced, because the Permits setter copies into it rather than
		/// swapping it.
		/// </summary>
		private EntitySet<Permit> _Permits;
		
		private string _AuthorizedBy;
		
		private string _Description;
		
		private string _CashPortalEnabled;
		
		private System.Nullable<decimal> _Charge1;
		
		private string _Charge2;
		
		private System.Nullable<int> _Days;
		
		private bool _Deleted;
		
		private string _Group;
		
		/// <summary>
		/// The attach and detach callbacks must be wired here, before any Permit is added, so that
		/// every later add or remove also updates the Permit's own PermitArea reference.
		/// </summary>
		public PermitArea()
		{
			this._Permits = new EntitySet<Permit>(new Action<Permit>(this.attach_Permits), new Action<Permit>(this.detach_Permits));
		}
		
		/// <summary>
		/// Set by the database identity on insert and copied back into _Id by AutoSync.OnInsert, so
		/// a new, unsaved PermitArea reads 0 until SubmitChanges runs.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PermitArea_Permit", Storage="_Permits", ThisKey="Id", OtherKey="PermitAreaId")]
		public EntitySet<Permit> Permits
		{
			get
			{
				return this._Permits;
			}
			set
			{
				// Assign replaces the current members with those of the given sequence; each
				// removed item passes through detach_Permits and each added one through
				// attach_Permits.
				this._Permits.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AuthorizedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AuthorizedBy
		{
			get
			{
				return this._AuthorizedBy;
			}
			set
			{
				if ((this._AuthorizedBy != value))
				{
					this.SendPropertyChanging();
					this._AuthorizedBy = value;
					this.SendPropertyChanged("AuthorizedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashPortalEnabled", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CashPortalEnabled
		{
			get
			{
				return this._CashPortalEnabled;
			}
			set
			{
				if ((this._CashPortalEnabled != value))
				{
					this.SendPropertyChanging();
					this._CashPortalEnabled = value;
					this.SendPropertyChanged("CashPortalEnabled");
				}
			}
		}
		
		/// <summary>
		/// The nullable comparison treats null equal to null, so assigning null to an already-null
		/// Charge1 raises no events; the column keeps two decimal places.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Charge1", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Charge1
		{
			get
			{
				return this._Charge1;
			}
			set
			{
				if ((this._Charge1 != value))
				{
					this.SendPropertyChanging();
					this._Charge1 = value;
					this.SendPropertyChanged("Charge1");
				}
			}
		}
		
		/// <summary>
		/// Unlike Charge1, this value is free text, so no numeric range or scale applies to it
		/// here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Charge2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Charge2
		{
			get
			{
				return this._Charge2;
			}
			set
			{
				if ((this._Charge2 != value))
				{
					this.SendPropertyChanging();
					this._Charge2 = value;
					this.SendPropertyChanged("Charge2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Days", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Days
		{
			get
			{
				return this._Days;
			}
			set
			{
				if ((this._Days != value))
				{
					this.SendPropertyChanging();
					this._Days = value;
					this.SendPropertyChanged("Days");
				}
			}
		}
		
		/// <summary>
		/// Deleted is a flag column only; nothing in this class removes the row or its Permits when
		/// it is set.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Group", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Group
		{
			get
			{
				return this._Group;
			}
			set
			{
				if ((this._Group != value))
				{
					this.SendPropertyChanging();
					this._Group = value;
					this.SendPropertyChanged("Group");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before every field write so a tracking DataContext can record original values;
		/// with no subscribers it does nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after the write, carrying the exact property name so bound listeners can refresh
		/// just that member.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a Permit is added to Permits. It first reports this entity as changing, then
		/// points the Permit back here, which keeps the Permit's foreign key on this Id.
		/// </summary>
		private void attach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.PermitArea = this;
		}
		
		/// <summary>
		/// Runs when a Permit leaves Permits and sets its PermitArea to null, which leaves that
		/// Permit with no area unless it is attached elsewhere.
		/// </summary>
		private void detach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.PermitArea = null;
		}
	}
}
