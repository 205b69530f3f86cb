/*
 * Maps dbo.AreaCode rows for LINQ to SQL and owns two child collections, the EAArea rows and the
 * Quote rows whose AreaCodeId equals this Id. Scalar properties follow the sequence of comparing,
 * raising PropertyChanging, writing and raising PropertyChanged. Both collections are built once
 * in the constructor with attach and detach callbacks, so any change to the membership of either
 * set rewrites the child's AreaCode reference, which keeps the child's side of the link in step
 * with this one.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.AreaCode")]
	public partial class AreaCode : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single shared args object with an empty name is used for every PropertyChanging, so
		/// listeners cannot tell which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private EntitySet<EAArea> _EAAreas;
		
		private EntitySet<Quote> _Quotes;
		
		private string _Code;
		
		private bool _Deleted;
		
		private System.DateTime _Created;
		
		private System.DateTime _LastModified;
		
		private string _LastModifiedUser;
		
		private string _Description;
		
		public AreaCode()
		{
			// Each set has its own pair of callbacks, so a child added to EAAreas is linked
			// without affecting Quotes, and the reverse.
			this._EAAreas = new EntitySet<EAArea>(new Action<EAArea>(this.attach_EAAreas), new Action<EAArea>(this.detach_EAAreas));
			this._Quotes = new EntitySet<Quote>(new Action<Quote>(this.attach_Quotes), new Action<Quote>(this.detach_Quotes));
		}
		
		/// <summary>
		/// Identity column generated on insert and copied back by AutoSync.OnInsert; until then Id
		/// is 0, so no child can be matched to a new AreaCode through it yet.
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
		/// Non-nullable DateTime on a NOT NULL column: DateTime.MinValue, the default, cannot be
		/// stored by the SQL datetime type, so Created and LastModified must be set before insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime Created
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime LastModified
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		/// Matches EAArea rows whose AreaCodeId equals this Id, e.g. Id 7 loads the EAAreas with
		/// AreaCodeId 7.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AreaCode_EAArea", Storage="_EAAreas", ThisKey="Id", OtherKey="AreaCodeId")]
		public EntitySet<EAArea> EAAreas
		{
			get
			{
				return this._EAAreas;
			}
			set
			{
				// Assign refills the existing set rather than replacing the field, so the attach
				// and detach callbacks keep running for every item moved in or out.
				this._EAAreas.Assign(value);
			}
		}
		
		/// <summary>
		/// Joins on the Quote column AreaCodeId, a different column from the DeliveryAddressTypeId
		/// used by AddressType.Quotes, so one Quote can sit in sets on both types at once.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AreaCode_Quote", Storage="_Quotes", ThisKey="Id", OtherKey="AreaCodeId")]
		public EntitySet<Quote> Quotes
		{
			get
			{
				return this._Quotes;
			}
			set
			{
				this._Quotes.Assign(value);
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
		
		/// <summary>
		/// Raises PropertyChanging on this parent before linking, then points the added EAArea's
		/// AreaCode reference at this object.
		/// </summary>
		private void attach_EAAreas(EAArea entity)
		{
			this.SendPropertyChanging();
			entity.AreaCode = this;
		}
		
		/// <summary>
		/// Clears the removed EAArea's AreaCode reference after raising PropertyChanging on this
		/// parent.
		/// </summary>
		private void detach_EAAreas(EAArea entity)
		{
			this.SendPropertyChanging();
			entity.AreaCode = null;
		}
		
		/// <summary>
		/// Same linking step as for EAAreas, applied to a Quote added to the Quotes set.
		/// </summary>
		private void attach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.AreaCode = this;
		}
		
		/// <summary>
		/// Clears the removed Quote's AreaCode reference.
		/// </summary>
		private void detach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.AreaCode = null;
		}
	}
}
