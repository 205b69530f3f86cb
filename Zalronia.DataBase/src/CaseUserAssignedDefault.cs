/*
 * Maps dbo.CaseUserAssignedDefault rows, each pairing a User string with several type ids. The
 * type ids are plain int columns with no association mapped. Their setters therefore never check a
 * loaded reference and accept any id; nothing here confirms that the id exists in another table.
 * Changes follow the same sequence as the other entity classes: compare, PropertyChanging, write,
 * PropertyChanged.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CaseUserAssignedDefault")]
	public partial class CaseUserAssignedDefault : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all instances, so PropertyChanging never identifies the changing member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _CancellationTypeId;
		
		/// <summary>
		/// CaseTypeId is NOT NULL and a non-nullable int, so an instance never given a value saves
		/// 0. CancellationTypeId and ExceptionTypeId may be null.
		/// </summary>
		private int _CaseTypeId;
		
		private bool _Deleted;
		
		private System.Nullable<int> _ExceptionTypeId;
		
		private string _User;
		
		public CaseUserAssignedDefault()
		{
		}
		
		/// <summary>
		/// Identity key assigned by the database and copied back on insert; it is 0 on a new
		/// object.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CancellationTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CancellationTypeId
		{
			get
			{
				return this._CancellationTypeId;
			}
			set
			{
				if ((this._CancellationTypeId != value))
				{
					this.SendPropertyChanging();
					this._CancellationTypeId = value;
					this.SendPropertyChanged("CancellationTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CaseTypeId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int CaseTypeId
		{
			get
			{
				return this._CaseTypeId;
			}
			set
			{
				if ((this._CaseTypeId != value))
				{
					this.SendPropertyChanging();
					this._CaseTypeId = value;
					this.SendPropertyChanged("CaseTypeId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExceptionTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ExceptionTypeId
		{
			get
			{
				return this._ExceptionTypeId;
			}
			set
			{
				if ((this._ExceptionTypeId != value))
				{
					this.SendPropertyChanging();
					this._ExceptionTypeId = value;
					this.SendPropertyChanged("ExceptionTypeId");
				}
			}
		}
		
		/// <summary>
		/// User is compared with string equality, which is case-sensitive, so changing "Ann" to
		/// "ann" counts as a change and raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_User", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string User
		{
			get
			{
				return this._User;
			}
			set
			{
				if ((this._User != value))
				{
					this.SendPropertyChanging();
					this._User = value;
					this.SendPropertyChanged("User");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Fires before the field changes so listeners see the old value; nothing happens without
		/// subscribers.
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
