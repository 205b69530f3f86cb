/*
 * Maps one row of dbo.ThirdPartyLookup, a flat record with no associations. LookupTypeId and WS5Id
 * are plain nullable int columns with no EntityRef behind them, so writing them never throws and
 * never loads a related object. Every setter raises the change events only when its value really
 * changes.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ThirdPartyLookup")]
	public partial class ThirdPartyLookup : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A shared empty-name instance, reused for every PropertyChanging raise.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private bool _Deleted;
		
		private System.Nullable<int> _LookupTypeId;
		
		private string _ThirdPartyCode;
		
		private System.Nullable<int> _WS5Id;
		
		/// <summary>
		/// The constructor is empty because there are no EntitySet or EntityRef fields to set up.
		/// </summary>
		public ThirdPartyLookup()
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
		/// Unlike the foreign-key setters on other entities, this column has no reference object to
		/// conflict with, so it can change at any time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LookupTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LookupTypeId
		{
			get
			{
				return this._LookupTypeId;
			}
			set
			{
				if ((this._LookupTypeId != value))
				{
					this.SendPropertyChanging();
					this._LookupTypeId = value;
					this.SendPropertyChanged("LookupTypeId");
				}
			}
		}
		
		/// <summary>
		/// String != compares contents, so re-assigning the same code raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ThirdPartyCode
		{
			get
			{
				return this._ThirdPartyCode;
			}
			set
			{
				if ((this._ThirdPartyCode != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyCode = value;
					this.SendPropertyChanged("ThirdPartyCode");
				}
			}
		}
		
		/// <summary>
		/// WS5Id is likewise a bare nullable column; null and a value compare as different, while
		/// two nulls compare as equal.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WS5Id", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WS5Id
		{
			get
			{
				return this._WS5Id;
			}
			set
			{
				if ((this._WS5Id != value))
				{
					this.SendPropertyChanging();
					this._WS5Id = value;
					this.SendPropertyChanged("WS5Id");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before each write so that the tracker records the original values; it is skipped
		/// when nobody has subscribed.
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
