/*
 * Maps one row of the dbo.InQueryType table for LINQ to SQL and links it to three child
 * collections of jobs. Each scalar setter compares the new value with the stored one, raises
 * PropertyChanging, writes the field, then raises PropertyChanged, so a DataContext listening to
 * these events can record the row as modified. The three EntitySet fields are wired in the
 * constructor to attach and detach callbacks. Those callbacks keep each child's InQueryType
 * reference pointing at this row as items are added to or removed from a set.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.ComponentModel;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.InQueryType")]
	public class InQueryType : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging
		/// raise, so listeners learn that the object is about to change but not which member, and
		/// no new arguments object is built per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _Description;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private EntitySet<MaterialJob> _MaterialJobs;
		
		private EntitySet<SkipJob> _SkipJobs;
		
		private EntitySet<RMCJob> _RMCJobs;
		
		public InQueryType()
		{
			// Each set gets its callbacks at construction, so an item added or removed through any
			// of the three collection properties goes through the matching attach_ or detach_
			// method and has its InQueryType reference updated with it.
			this._MaterialJobs = new EntitySet<MaterialJob>(new Action<MaterialJob>(this.attach_MaterialJobs), new Action<MaterialJob>(this.detach_MaterialJobs));
			this._SkipJobs = new EntitySet<SkipJob>(new Action<SkipJob>(this.attach_SkipJobs), new Action<SkipJob>(this.detach_SkipJobs));
			this._RMCJobs = new EntitySet<RMCJob>(new Action<RMCJob>(this.attach_RMCJobs), new Action<RMCJob>(this.detach_RMCJobs));
		}
		
		/// <summary>
		/// The database fills the identity value and AutoSync.OnInsert copies it back into Id after
		/// the insert, so a new row reads 0 until changes are submitted. UpdateCheck.Never here and
		/// on the other columns keeps them out of the optimistic concurrency check on update.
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
				// Assigning the value already held raises no events, so it does not mark the row
				// as changed; every scalar setter below follows the same pattern.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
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
				// Lifted comparison on the nullable: null against null counts as equal, and null
				// against any date counts as different.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		/// Rows are loaded from MaterialJob where its InQueryTypeId equals this row's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="InQueryType_MaterialJob", Storage="_MaterialJobs", ThisKey="Id", OtherKey="InQueryTypeId")]
		public EntitySet<MaterialJob> MaterialJobs
		{
			get
			{
				return this._MaterialJobs;
			}
			set
			{
				// Assign replaces the contents of the existing set instead of the field itself, so
				// the attach and detach callbacks wired in the constructor stay in place.
				this._MaterialJobs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="InQueryType_SkipJob", Storage="_SkipJobs", ThisKey="Id", OtherKey="InQueryTypeId")]
		public EntitySet<SkipJob> SkipJobs
		{
			get
			{
				return this._SkipJobs;
			}
			set
			{
				this._SkipJobs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="InQueryType_RMCJob", Storage="_RMCJobs", ThisKey="Id", OtherKey="InQueryTypeId")]
		public EntitySet<RMCJob> RMCJobs
		{
			get
			{
				return this._RMCJobs;
			}
			set
			{
				this._RMCJobs.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before a field is written, which is when a change-tracking DataContext needs it
		/// in order to keep the original value.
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
		/// Called by the MaterialJobs set when an item is added: this row is flagged as changing
		/// first, then the item's reference is pointed back here so both sides of the link agree.
		/// </summary>
		private void attach_MaterialJobs(MaterialJob entity)
		{
			this.SendPropertyChanging();
			entity.InQueryType = this;
		}
		
		/// <summary>
		/// The mirror of attach: on removal the item's reference is cleared to null.
		/// </summary>
		private void detach_MaterialJobs(MaterialJob entity)
		{
			this.SendPropertyChanging();
			entity.InQueryType = null;
		}
		
		/// <summary>
		/// The SkipJobs and RMCJobs callbacks below follow the same attach and detach pattern for
		/// their own sets.
		/// </summary>
		private void attach_SkipJobs(SkipJob entity)
		{
			this.SendPropertyChanging();
			entity.InQueryType = this;
		}
		
		private void detach_SkipJobs(SkipJob entity)
		{
			this.SendPropertyChanging();
			entity.InQueryType = null;
		}
		
		private void attach_RMCJobs(RMCJob entity)
		{
			this.SendPropertyChanging();
			entity.InQueryType = this;
		}
		
		private void detach_RMCJobs(RMCJob entity)
		{
			this.SendPropertyChanging();
			entity.InQueryType = null;
		}
	}
}
