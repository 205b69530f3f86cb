/*
 * Maps one row of dbo.HazPPEType, holding a Description and a Deleted flag for a single type. The
 * HazPPETypesLinks set gathers link rows whose HazPPETypeId equals this Id. Its attach and detach
 * callbacks point each added link at this type and clear the reference on each removed one. Scalar
 * setters compare first, then raise PropertyChanging before storing and PropertyChanged after,
 * which lets a tracking context capture the old values.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazPPEType")]
	public partial class HazPPEType : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private EntitySet<HazPPETypesLink> _HazPPETypesLinks;
		
		private bool _Deleted;
		
		private string _Description;
		
		public HazPPEType()
		{
			// The set is built here so its callbacks are bound to this instance before any link is
			// added.
			this._HazPPETypesLinks = new EntitySet<HazPPETypesLink>(new Action<HazPPETypesLink>(this.attach_HazPPETypesLinks), new Action<HazPPETypesLink>(this.detach_HazPPETypesLinks));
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
		/// Deleted is a non-null bit, so a new object starts as false. It is an ordinary column,
		/// and nothing in this class filters out deleted rows.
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
				// String inequality here compares contents, so assigning equal text raises no
				// events.
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazPPEType_HazPPETypesLink", Storage="_HazPPETypesLinks", ThisKey="Id", OtherKey="HazPPETypeId")]
		public EntitySet<HazPPETypesLink> HazPPETypesLinks
		{
			get
			{
				return this._HazPPETypesLinks;
			}
			set
			{
				this._HazPPETypesLinks.Assign(value);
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
		
		private void attach_HazPPETypesLinks(HazPPETypesLink entity)
		{
			// PropertyChanging is raised on this type as well, so it is reported as changing
			// whenever a link joins or leaves its set.
			this.SendPropertyChanging();
			entity.HazPPEType = this;
		}
		
		private void detach_HazPPETypesLinks(HazPPETypesLink entity)
		{
			this.SendPropertyChanging();
			entity.HazPPEType = null;
		}
	}
}
