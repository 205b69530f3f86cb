/*
 * Maps rows of dbo.ExternalTableReference to objects that announce their own changes. Each row
 * pairs a Table name, a long WSId and a string ExternalId with a Deleted flag. There are no
 * associations, so the class only stores these values. Each setter raises PropertyChanging and
 * PropertyChanged around the write and does nothing when the value is unchanged.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ExternalTableReference")]
	public partial class ExternalTableReference : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all instances, with an empty property name, so PropertyChanging never names
		/// the column.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private bool _Deleted;
		
		private string _Table;
		
		/// <summary>
		/// A long because its column is BigInt NOT NULL; a new instance holds 0 until set.
		/// </summary>
		private long _WSId;
		
		private string _ExternalId;
		
		public ExternalTableReference()
		{
		}
		
		/// <summary>
		/// The database generates Id on insert and AutoSync reads it back; it takes no part in
		/// update checks.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Table", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Table
		{
			get
			{
				return this._Table;
			}
			set
			{
				if ((this._Table != value))
				{
					this.SendPropertyChanging();
					this._Table = value;
					this.SendPropertyChanged("Table");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WSId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long WSId
		{
			get
			{
				return this._WSId;
			}
			set
			{
				if ((this._WSId != value))
				{
					this.SendPropertyChanging();
					this._WSId = value;
					this.SendPropertyChanged("WSId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalId
		{
			get
			{
				return this._ExternalId;
			}
			set
			{
				// ExternalId is text, not a number, and null differs from an empty string, so
				// switching between the two raises both events.
				if ((this._ExternalId != value))
				{
					this.SendPropertyChanging();
					this._ExternalId = value;
					this.SendPropertyChanged("ExternalId");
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
		/// Builds new arguments on each call naming the changed property; nothing happens without a
		/// subscriber.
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
