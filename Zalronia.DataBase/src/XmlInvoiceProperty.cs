/*
 * Maps one row of dbo.XmlInvoiceProperty to an object that LINQ to SQL can track, and links it to
 * the XmlPostingTemplate row it belongs to. Every setter compares the old and new values and acts
 * only when they differ: it raises PropertyChanging before the write and PropertyChanged after it,
 * so a tracking DataContext can record the original state before it is altered. The
 * XmlPostingTemplate setter keeps both sides of the link consistent. It removes this row from the
 * old template's XmlInvoiceProperties, adds it to the new template's collection, and copies that
 * template's Id into XmlPostingTemplateId.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.XmlInvoiceProperty")]
	public partial class XmlInvoiceProperty : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging
		/// event. Listeners therefore learn that something is about to change but not which
		/// property, and no new args object is allocated per setter call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private bool _ItemProperty;
		
		private System.Nullable<bool> _NominalsProperty;
		
		private string _PropertyName;
		
		private string _StringFormat;
		
		private System.Nullable<int> _XmlPostingTemplateId;
		
		private string _XPathSelector;
		
		/// <summary>
		/// Starts as a default EntityRef, so HasLoadedOrAssignedValue stays false until the
		/// template is loaded from the database or assigned through the XmlPostingTemplate
		/// property.
		/// </summary>
		private EntityRef<XmlPostingTemplate> _XmlPostingTemplate;
		
		public XmlInvoiceProperty()
		{
			this._XmlPostingTemplate = default(EntityRef<XmlPostingTemplate>);
		}
		
		/// <summary>
		/// The database identity column supplies this value, and AutoSync.OnInsert copies it back
		/// after insert. UpdateCheck.Never here and on every column keeps all columns out of
		/// optimistic concurrency checks on update or delete.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ItemProperty", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ItemProperty
		{
			get
			{
				return this._ItemProperty;
			}
			set
			{
				if ((this._ItemProperty != value))
				{
					this.SendPropertyChanging();
					this._ItemProperty = value;
					this.SendPropertyChanged("ItemProperty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalsProperty", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> NominalsProperty
		{
			get
			{
				return this._NominalsProperty;
			}
			set
			{
				if ((this._NominalsProperty != value))
				{
					this.SendPropertyChanging();
					this._NominalsProperty = value;
					this.SendPropertyChanged("NominalsProperty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PropertyName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PropertyName
		{
			get
			{
				return this._PropertyName;
			}
			set
			{
				if ((this._PropertyName != value))
				{
					this.SendPropertyChanging();
					this._PropertyName = value;
					this.SendPropertyChanged("PropertyName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StringFormat", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string StringFormat
		{
			get
			{
				return this._StringFormat;
			}
			set
			{
				if ((this._StringFormat != value))
				{
					this.SendPropertyChanging();
					this._StringFormat = value;
					this.SendPropertyChanged("StringFormat");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_XmlPostingTemplateId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> XmlPostingTemplateId
		{
			get
			{
				return this._XmlPostingTemplateId;
			}
			set
			{
				if ((this._XmlPostingTemplateId != value))
				{
					// Once the reference has been loaded or assigned, the key may change only
					// through the XmlPostingTemplate property. Writing the raw key here would let
					// the key and the reference disagree, so it throws instead.
					if (this._XmlPostingTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._XmlPostingTemplateId = value;
					this.SendPropertyChanged("XmlPostingTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_XPathSelector", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string XPathSelector
		{
			get
			{
				return this._XPathSelector;
			}
			set
			{
				if ((this._XPathSelector != value))
				{
					this.SendPropertyChanging();
					this._XPathSelector = value;
					this.SendPropertyChanged("XPathSelector");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="XmlPostingTemplate_XmlInvoiceProperty", Storage="_XmlPostingTemplate", ThisKey="XmlPostingTemplateId", OtherKey="Id", IsForeignKey=true)]
		public XmlPostingTemplate XmlPostingTemplate
		{
			get
			{
				return this._XmlPostingTemplate.Entity;
			}
			set
			{
				XmlPostingTemplate previousValue = this._XmlPostingTemplate.Entity;
				// The second test also lets in a call whose value equals the current one when
				// nothing was loaded or assigned yet, for example assigning null on a fresh
				// object, so the reference becomes marked as assigned.
				if (((previousValue != value) 
							|| (this._XmlPostingTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Entity is cleared before Remove because removal from the template's set
						// calls its detach callback, which sets this property to null again.
						// previousValue was non-null, so the reference was already loaded or
						// assigned, and the nested call finds null equal to null and does nothing.
						this._XmlPostingTemplate.Entity = null;
						previousValue.XmlInvoiceProperties.Remove(this);
					}
					this._XmlPostingTemplate.Entity = value;
					if ((value != null))
					{
						// Add runs the template's attach callback, which assigns this same
						// template back to this property. Entity already holds value, so that
						// nested call changes nothing.
						value.XmlInvoiceProperties.Add(this);
						// Writes the field rather than the property so the throw in
						// XmlPostingTemplateId is bypassed. It copies the template's Id as it
						// stands at assignment time, for example 0 on a template not yet inserted.
						this._XmlPostingTemplateId = value.Id;
					}
					else
					{
						// Clearing the reference also clears the key, so the row is saved with a
						// NULL XmlPostingTemplateId.
						this._XmlPostingTemplateId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("XmlPostingTemplate");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before each field write, so a listener still sees the old values when it is
		/// notified.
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
