/*
 * Maps a dbo.XmlPostingTemplate row and owns the one-to-many collection of XmlInvoiceProperty rows
 * whose XmlPostingTemplateId matches its Id. Each scalar setter skips unchanged values; otherwise
 * it raises PropertyChanging before the write and PropertyChanged after it. The collection is an
 * EntitySet built with attach and detach callbacks. Adding or removing an item through it calls
 * back into that item's XmlPostingTemplate setter, which updates the item's key and reference. As
 * a result, a link made or broken from either side ends in the same state on both objects.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.XmlPostingTemplate")]
	public partial class XmlPostingTemplate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _Name;
		
		private int _Type;
		
		private string _Url;
		
		private string _ItemSelector;
		
		private string _NominalSelector;
		
		private string _TemplateXml;
		
		/// <summary>
		/// Created once in the constructor and never replaced. The XmlInvoiceProperties setter
		/// copies items in with Assign instead of swapping this instance, so the attach and detach
		/// callbacks stay wired.
		/// </summary>
		private EntitySet<XmlInvoiceProperty> _XmlInvoiceProperties;
		
		public XmlPostingTemplate()
		{
			// The callbacks are bound here, before any item can be added. Otherwise items added to
			// the set would not get their back reference or key set.
			this._XmlInvoiceProperties = new EntitySet<XmlInvoiceProperty>(new Action<XmlInvoiceProperty>(this.attach_XmlInvoiceProperties), new Action<XmlInvoiceProperty>(this.detach_XmlInvoiceProperties));
		}
		
		/// <summary>
		/// Filled by the database identity column and synced back on insert. A child copies this Id
		/// into its own key only at the moment it is assigned to this template.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Created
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreatedBy
		{
			get
			{
				return this._CreatedBy;
			}
			set
			{
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastModified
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL with an int field, so a new template is saved with 0 unless Type is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Type
		{
			get
			{
				return this._Type;
			}
			set
			{
				if ((this._Type != value))
				{
					this.SendPropertyChanging();
					this._Type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Url", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Url
		{
			get
			{
				return this._Url;
			}
			set
			{
				if ((this._Url != value))
				{
					this.SendPropertyChanging();
					this._Url = value;
					this.SendPropertyChanged("Url");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ItemSelector", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ItemSelector
		{
			get
			{
				return this._ItemSelector;
			}
			set
			{
				if ((this._ItemSelector != value))
				{
					this.SendPropertyChanging();
					this._ItemSelector = value;
					this.SendPropertyChanged("ItemSelector");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalSelector", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NominalSelector
		{
			get
			{
				return this._NominalSelector;
			}
			set
			{
				if ((this._NominalSelector != value))
				{
					this.SendPropertyChanging();
					this._NominalSelector = value;
					this.SendPropertyChanged("NominalSelector");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TemplateXml", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TemplateXml
		{
			get
			{
				return this._TemplateXml;
			}
			set
			{
				if ((this._TemplateXml != value))
				{
					this.SendPropertyChanging();
					this._TemplateXml = value;
					this.SendPropertyChanged("TemplateXml");
				}
			}
		}
		
		/// <summary>
		/// This side carries no IsForeignKey flag: Id here is matched against XmlPostingTemplateId
		/// on each XmlInvoiceProperty, which holds the foreign key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="XmlPostingTemplate_XmlInvoiceProperty", Storage="_XmlInvoiceProperties", ThisKey="Id", OtherKey="XmlPostingTemplateId")]
		public EntitySet<XmlInvoiceProperty> XmlInvoiceProperties
		{
			get
			{
				return this._XmlInvoiceProperties;
			}
			set
			{
				// Assign replaces the contents of the existing set, not the set itself. Removed
				// items pass through detach_XmlInvoiceProperties and added items pass through
				// attach_XmlInvoiceProperties.
				this._XmlInvoiceProperties.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Also called from the attach and detach callbacks, so a change in the collection's
		/// membership marks the template itself as changing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised only by scalar setters; membership changes in XmlInvoiceProperties raise
		/// PropertyChanging on this object but no PropertyChanged.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the EntitySet when an item is added. Setting the child's reference makes its
		/// setter remove the child from any previous template and copy this Id into its
		/// XmlPostingTemplateId.
		/// </summary>
		private void attach_XmlInvoiceProperties(XmlInvoiceProperty entity)
		{
			this.SendPropertyChanging();
			entity.XmlPostingTemplate = this;
		}
		
		/// <summary>
		/// Called by the EntitySet when an item is removed. Clearing the child's reference sets its
		/// XmlPostingTemplateId to null; this code only unlinks the row and does not delete it.
		/// </summary>
		private void detach_XmlInvoiceProperties(XmlInvoiceProperty entity)
		{
			this.SendPropertyChanging();
			entity.XmlPostingTemplate = null;
		}
	}
}
