/*
 * Maps a row of dbo.GroupingLevel1Sub: an identity Id, a Code, a Deleted flag, a Description with
 * three further free-text descriptions, and LastModified and LastModifiedBy audit fields. The
 * object carries data only; every write goes through a setter that ignores unchanged values and
 * otherwise brackets the field assignment with PropertyChanging and PropertyChanged. Those events
 * are what let a LINQ to SQL DataContext detect edits and build UPDATE statements. Unlike
 * FacilityType, this table has no Created or CreatedBy column.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.GroupingLevel1Sub")]
	public partial class GroupingLevel1Sub : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Code;
		
		private bool _Deleted;
		
		private string _Description;
		
		private string _ExtraDescription1;
		
		private string _ExtraDescription2;
		
		private string _ExtraDescription3;
		
		private System.DateTime _LastModified;
		
		private string _LastModifiedBy;
		
		public GroupingLevel1Sub()
		{
		}
		
		/// <summary>
		/// Id holds 0 on a new object and is filled from the identity column after insert, because
		/// AutoSync.OnInsert reads the generated value back.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Deleted maps to Bit NOT NULL and starts as false; nothing in this class excludes rows
		/// marked true.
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
		
		/// <summary>
		/// The three ExtraDescription columns are independent nullable NVarChar(MAX) values; none
		/// is derived from Description or from each other, and any of them may be null while the
		/// others are set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtraDescription1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExtraDescription1
		{
			get
			{
				return this._ExtraDescription1;
			}
			set
			{
				if ((this._ExtraDescription1 != value))
				{
					this.SendPropertyChanging();
					this._ExtraDescription1 = value;
					this.SendPropertyChanged("ExtraDescription1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtraDescription2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExtraDescription2
		{
			get
			{
				return this._ExtraDescription2;
			}
			set
			{
				if ((this._ExtraDescription2 != value))
				{
					this.SendPropertyChanging();
					this._ExtraDescription2 = value;
					this.SendPropertyChanged("ExtraDescription2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtraDescription3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExtraDescription3
		{
			get
			{
				return this._ExtraDescription3;
			}
			set
			{
				if ((this._ExtraDescription3 != value))
				{
					this.SendPropertyChanging();
					this._ExtraDescription3 = value;
					this.SendPropertyChanged("ExtraDescription3");
				}
			}
		}
		
		/// <summary>
		/// No setter in this class touches LastModified or LastModifiedBy, so editing another
		/// property leaves both as they were unless the caller also sets them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime LastModified
		{
			get
			{
				return this._LastModified;
			}
			set
			{
				// DateTime comparison here is exact to the tick, so assigning a value that differs
				// only by a fraction of a second still raises both events.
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called by every setter before the field is written; the null check skips raising the
		/// event when no handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called after the field is written, passing the property's name so handlers can refresh
		/// just that value.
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
