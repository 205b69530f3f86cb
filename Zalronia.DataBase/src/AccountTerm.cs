/*
 * Maps rows of dbo.AccountTerm to a LINQ to SQL entity; each row has a nullable day count, an
 * end-of-month flag, a default flag, a soft-delete flag and a description. Each setter compares
 * the values, raises PropertyChanging, stores the new value and then raises PropertyChanged, so
 * the data context can detect and save edits.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.AccountTerm")]
	public partial class AccountTerm : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private bool _EndOfMonthExtend;
		
		/// <summary>
		/// Days is Nullable&lt;int&gt; over an Int column that accepts NULL, so a term may have no
		/// day count; this class puts no limit on the number, and negative values are stored as
		/// given.
		/// </summary>
		private System.Nullable<int> _Days;
		
		private bool _Default;
		
		private bool _Deleted;
		
		private string _Description;
		
		public AccountTerm()
		{
		}
		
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
		/// Bit NOT NULL, so EndOfMonthExtend saves false on a new object unless it is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndOfMonthExtend", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EndOfMonthExtend
		{
			get
			{
				return this._EndOfMonthExtend;
			}
			set
			{
				if ((this._EndOfMonthExtend != value))
				{
					this.SendPropertyChanging();
					this._EndOfMonthExtend = value;
					this.SendPropertyChanged("EndOfMonthExtend");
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
				// With nullable ints, changing 30 to 30 does nothing, while changing 30 to null
				// raises both events and later saves NULL.
				if ((this._Days != value))
				{
					this.SendPropertyChanging();
					this._Days = value;
					this.SendPropertyChanged("Days");
				}
			}
		}
		
		/// <summary>
		/// Default changes only this row; setting it on one term leaves the Default value of every
		/// other AccountTerm as it was.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Default", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Default
		{
			get
			{
				return this._Default;
			}
			set
			{
				if ((this._Default != value))
				{
					this.SendPropertyChanging();
					this._Default = value;
					this.SendPropertyChanged("Default");
				}
			}
		}
		
		/// <summary>
		/// Deleted is an ordinary column: setting it to true produces an UPDATE, not a DELETE, and
		/// the row stays in the table.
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
	}
}
