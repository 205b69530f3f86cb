/*
 * Maps one row of the dbo.ReportSQLUser table to an object that LINQ to SQL can track and save.
 * Each setter raises PropertyChanging before it writes its field and PropertyChanged after, so a
 * DataContext can take a snapshot of the old values before the first edit. The row's link to a
 * header is held twice: as the nullable key ReportSQLHeaderId and as the ReportSQLHeader
 * reference. The setters keep these two in step.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ReportSQLUser")]
	public partial class ReportSQLUser : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty name serves every PropertyChanging raise, so listeners
		/// learn only that something on this object is about to change, not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _ReportSQLHeaderId;
		
		private EntityRef<ReportSQLHeader> _ReportSQLHeader;
		
		public ReportSQLUser()
		{
			this._ReportSQLHeader = default(EntityRef<ReportSQLHeader>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReportSQLHeaderId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ReportSQLHeaderId
		{
			get
			{
				return this._ReportSQLHeaderId;
			}
			set
			{
				if ((this._ReportSQLHeaderId != value))
				{
					// Once the header reference has been loaded or assigned, the key can only move
					// through the ReportSQLHeader property, and writing a different raw key here
					// throws. Writing the same value passes the equality test above and never
					// reaches this check.
					if (this._ReportSQLHeader.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ReportSQLHeaderId = value;
					this.SendPropertyChanged("ReportSQLHeaderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ReportSQLHeader_ReportSQLUser", Storage="_ReportSQLHeader", ThisKey="ReportSQLHeaderId", OtherKey="Id", IsForeignKey=true)]
		public ReportSQLHeader ReportSQLHeader
		{
			get
			{
				return this._ReportSQLHeader.Entity;
			}
			set
			{
				ReportSQLHeader previousValue = this._ReportSQLHeader.Entity;
				if (((previousValue != value) 
							|| (this._ReportSQLHeader.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old header's collection drops this
						// row. If that collection calls back into this setter with null, it finds
						// null already stored and changes nothing.
						this._ReportSQLHeader.Entity = null;
						previousValue.ReportSQLUsers.Remove(this);
					}
					this._ReportSQLHeader.Entity = value;
					if ((value != null))
					{
						value.ReportSQLUsers.Add(this);
						// Copies the new header's Id into the key: for a header with Id 12 the key
						// becomes 12, and assigning null instead resets the key to null below.
						this._ReportSQLHeaderId = value.Id;
					}
					else
					{
						this._ReportSQLHeaderId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("ReportSQLHeader");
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
