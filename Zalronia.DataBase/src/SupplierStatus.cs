/*
 * Maps rows of the dbo.SupplierStatus table and links each status to the Supplier rows whose
 * SupplierStatusId matches its Id. Column setters compare, raise PropertyChanging, write the field
 * and raise PropertyChanged, and do nothing when the value is unchanged. The Suppliers set is
 * created in the constructor with add and remove handlers. Those handlers set or clear each
 * Supplier's SupplierStatus reference as it enters or leaves the set.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SupplierStatus")]
	public class SupplierStatus : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared empty-named argument object for all PropertyChanging events; listeners learn
		/// that the status is changing but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Code;
		
		/// <summary>
		/// Created is nullable here, so a new status holds null until it is set.
		/// </summary>
		private System.Nullable<System.DateTime> _Created;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		/// <summary>
		/// The audit user column in this table is LastModifiedUser, while the creator is kept in
		/// CreatedBy.
		/// </summary>
		private string _LastModifiedUser;
		
		private bool _Deleted;
		
		private string _CreatedBy;
		
		/// <summary>
		/// SortOrder may be null; the lifted != in its setter treats null to null as no change, and
		/// null to 3 as a change.
		/// </summary>
		private System.Nullable<int> _SortOrder;
		
		private EntitySet<Supplier> _Suppliers;
		
		public SupplierStatus()
		{
			// The set is built once with its handlers; the Suppliers setter calls Assign on it, so
			// the handlers are never lost.
			this._Suppliers = new EntitySet<Supplier>(new Action<Supplier>(this.attach_Suppliers), new Action<Supplier>(this.detach_Suppliers));
		}
		
		/// <summary>
		/// The database generates Id, and AutoSync.OnInsert reads it back after insert; until then
		/// a new status holds 0.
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
		
		/// <summary>
		/// No CanBeNull=false here, so the mapping allows a null Code of up to 250 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedUser
		{
			get
			{
				return this._LastModifiedUser;
			}
			set
			{
				if ((this._LastModifiedUser != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedUser = value;
					this.SendPropertyChanged("LastModifiedUser");
				}
			}
		}
		
		/// <summary>
		/// Non-null bit column, so a new status holds false until set.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SortOrder", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SortOrder
		{
			get
			{
				return this._SortOrder;
			}
			set
			{
				if ((this._SortOrder != value))
				{
					this.SendPropertyChanging();
					this._SortOrder = value;
					this.SendPropertyChanged("SortOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SupplierStatus_Supplier", Storage="_Suppliers", ThisKey="Id", OtherKey="SupplierStatusId")]
		public EntitySet<Supplier> Suppliers
		{
			get
			{
				return this._Suppliers;
			}
			set
			{
				// Copies the entities from value into the existing set rather than replacing the
				// set object.
				this._Suppliers.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before every column write and by both Supplier handlers, so listeners see the
		/// status before it changes.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised only by column setters after the write, with the column's name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#region Attachment handlers
		/// <summary>
		/// Runs when a Supplier is added to Suppliers. It raises this status's changing event, then
		/// points the Supplier's SupplierStatus here so both sides agree.
		/// </summary>
		private void attach_Suppliers(Supplier entity)
		{
			this.SendPropertyChanging();
			entity.SupplierStatus = this;
		}
		
		/// <summary>
		/// Runs on removal from Suppliers and clears the Supplier's SupplierStatus after the same
		/// changing signal.
		/// </summary>
		private void detach_Suppliers(Supplier entity)
		{
			this.SendPropertyChanging();
			entity.SupplierStatus = null;
		}
		#endregion
	}
}
