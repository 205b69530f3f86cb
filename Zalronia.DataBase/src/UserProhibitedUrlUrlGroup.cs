/*
 * Maps a row of dbo.UserProhibitedUrlUrlGroup, which records a Username against a ProhibitedUrlId,
 * a ProhibitedUrlGroupId, or both, with audit columns and a Deleted flag. Each setter compares the
 * new value with the field and, only on a real change, raises PropertyChanging, writes the field
 * and raises PropertyChanged. That order lets LINQ to SQL's change tracker see the old value
 * first. No association is declared for either id, so neither is checked, loaded or kept in step
 * with another object. The code accepts any combination of the two ids, including both null.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.UserProhibitedUrlUrlGroup")]
	public partial class UserProhibitedUrlUrlGroup : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared, nameless event-args instance: listeners on PropertyChanging learn which
		/// object is changing but not which column.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// Stored as a bit. Setting it changes only the flag and does not remove the row when
		/// changes are submitted.
		/// </summary>
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _ProhibitedUrlGroupId;
		
		private System.Nullable<int> _ProhibitedUrlId;
		
		private string _Username;
		
		public UserProhibitedUrlUrlGroup()
		{
		}
		
		/// <summary>
		/// Identity column: the value written by the database on insert is copied back into _Id
		/// after SubmitChanges. UpdateCheck.Never keeps it out of the concurrency check.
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
		/// Plain nullable column with no foreign-key guard, unlike keys paired with an association,
		/// so it can be set at any time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProhibitedUrlGroupId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProhibitedUrlGroupId
		{
			get
			{
				return this._ProhibitedUrlGroupId;
			}
			set
			{
				if ((this._ProhibitedUrlGroupId != value))
				{
					this.SendPropertyChanging();
					this._ProhibitedUrlGroupId = value;
					this.SendPropertyChanged("ProhibitedUrlGroupId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProhibitedUrlId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProhibitedUrlId
		{
			get
			{
				return this._ProhibitedUrlId;
			}
			set
			{
				// Lifted comparison on int?: going from null to 3, or from 3 to null, counts as a
				// change and raises both events.
				if ((this._ProhibitedUrlId != value))
				{
					this.SendPropertyChanging();
					this._ProhibitedUrlId = value;
					this.SendPropertyChanged("ProhibitedUrlId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Username", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Username
		{
			get
			{
				return this._Username;
			}
			set
			{
				// String != compares contents, so assigning an equal but separate string raises
				// nothing.
				if ((this._Username != value))
				{
					this.SendPropertyChanging();
					this._Username = value;
					this.SendPropertyChanged("Username");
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
		
		/// <summary>
		/// A new args object is made per call, carrying the name so bindings can refresh just that
		/// property.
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
