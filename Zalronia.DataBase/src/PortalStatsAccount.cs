/*
 * Maps rows of dbo.PortalStatsAccount, which holds three counters for one account alongside that
 * account's id, name and number. The class has no associations, so every property is a plain
 * column with a backing field. Setters raise PropertyChanging and then PropertyChanged only when
 * the new value differs, which lets a DataContext track edits. All columns use UpdateCheck.Never,
 * so updates are not guarded by comparing old column values.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PortalStatsAccount")]
	public partial class PortalStatsAccount : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Reused for every PropertyChanging raise; the empty name gives listeners no per-property
		/// detail.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Uses long because the key column is BigInt, unlike the int keys of the other tables
		/// here.
		/// </summary>
		private long _Id;
		
		private int _AccountId;
		
		private string _AccountName;
		
		private string _AccountNo;
		
		private bool _Deleted;
		
		private int _TransactionCount;
		
		private int _TransactionItemComponentCount;
		
		private int _TransactionItemCount;
		
		public PortalStatsAccount()
		{
		}
		
		/// <summary>
		/// Filled by the database identity and synchronised back on insert; it stays 0 on a new
		/// object until submitted.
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
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// AccountId is a plain int column with no association declared here, so setting it loads
		/// or checks no account object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				if ((this._AccountId != value))
				{
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		/// <summary>
		/// AccountName and AccountNo are free text; nothing here ties them to AccountId or checks
		/// that they agree with it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountName
		{
			get
			{
				return this._AccountName;
			}
			set
			{
				if ((this._AccountName != value))
				{
					this.SendPropertyChanging();
					this._AccountName = value;
					this.SendPropertyChanged("AccountName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountNo
		{
			get
			{
				return this._AccountNo;
			}
			set
			{
				if ((this._AccountNo != value))
				{
					this.SendPropertyChanging();
					this._AccountNo = value;
					this.SendPropertyChanged("AccountNo");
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
		/// The three counters are NOT NULL ints, so they default to 0 on a new object; the setters
		/// accept any int, negative values included.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionCount", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int TransactionCount
		{
			get
			{
				return this._TransactionCount;
			}
			set
			{
				if ((this._TransactionCount != value))
				{
					this.SendPropertyChanging();
					this._TransactionCount = value;
					this.SendPropertyChanged("TransactionCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionItemComponentCount", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int TransactionItemComponentCount
		{
			get
			{
				return this._TransactionItemComponentCount;
			}
			set
			{
				if ((this._TransactionItemComponentCount != value))
				{
					this.SendPropertyChanging();
					this._TransactionItemComponentCount = value;
					this.SendPropertyChanged("TransactionItemComponentCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionItemCount", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int TransactionItemCount
		{
			get
			{
				return this._TransactionItemCount;
			}
			set
			{
				if ((this._TransactionItemCount != value))
				{
					this.SendPropertyChanging();
					this._TransactionItemCount = value;
					this.SendPropertyChanged("TransactionItemCount");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Gives a tracking DataContext the chance to snapshot the row before the first edit; it is
		/// skipped when nothing is subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A fresh event args object is built per call because each one carries the changed
		/// property's name.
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
