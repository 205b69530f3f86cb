/*
 * Maps rows of dbo.SageAccountStatus to objects through LINQ to SQL attributes: a generated
 * integer key, a nullable SageId, a free-text SageStatus and a required IsCash flag. Each setter
 * ignores an unchanged value; otherwise it raises PropertyChanging, stores the field and raises
 * PropertyChanged with the property name, which lets a DataContext track edits. No associations
 * are mapped, so the type stands alone.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SageAccountStatus")]
	public partial class SageAccountStatus : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty name serves every PropertyChanging call, so those
		/// handlers cannot tell which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _SageId;
		
		private string _SageStatus;
		
		private bool _IsCash;
		
		public SageAccountStatus()
		{
		}
		
		/// <summary>
		/// Identity key generated by the database and read back on insert through
		/// AutoSync.OnInsert; it reads 0 until the row is submitted.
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
		/// A nullable int with no key or association mapped, so any value, including null, is
		/// accepted as is.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SageId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SageId
		{
			get
			{
				return this._SageId;
			}
			set
			{
				if ((this._SageId != value))
				{
					this.SendPropertyChanging();
					this._SageId = value;
					this.SendPropertyChanged("SageId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SageStatus", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SageStatus
		{
			get
			{
				return this._SageStatus;
			}
			set
			{
				if ((this._SageStatus != value))
				{
					this.SendPropertyChanging();
					this._SageStatus = value;
					this.SendPropertyChanged("SageStatus");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL held in a plain bool, so a new row is written as false unless set. Like
		/// every column here, it is marked UpdateCheck.Never, so updates are not conditioned on its
		/// original value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsCash", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsCash
		{
			get
			{
				return this._IsCash;
			}
			set
			{
				if ((this._IsCash != value))
				{
					this.SendPropertyChanging();
					this._IsCash = value;
					this.SendPropertyChanged("IsCash");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before a field changes, only when a handler is subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after a field changes, carrying the property name.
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
