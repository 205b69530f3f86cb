/*
 * Maps dbo.SettingsDefinition rows, each describing one setting by Key. A row holds a
 * DefaultValue, display texts (Name, Summary, Description, Keywords), grouping (Section, Category,
 * SubCategory), an ExternalKey, a ListValues text, a nullable numeric Type and a SendToHandhelds
 * flag. The class only holds these values: it parses neither ListValues nor Keywords, and no
 * association attribute ties Key to any other table. Setters raise PropertyChanging before and
 * PropertyChanged after each real change so LINQ to SQL can track edits.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SettingsDefinition")]
	public partial class SettingsDefinition : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared args with an empty name, reused by every setter instead of allocating one per
		/// change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Key;
		
		private string _DefaultValue;
		
		private string _Category;
		
		private string _Description;
		
		private string _ExternalKey;
		
		private string _Keywords;
		
		private string _ListValues;
		
		private string _Name;
		
		private string _Section;
		
		/// <summary>
		/// Maps Bit NOT NULL to a plain bool. A new definition starts false and is inserted as
		/// false unless set, and the field cannot hold null.
		/// </summary>
		private bool _SendToHandhelds;
		
		private string _SubCategory;
		
		private string _Summary;
		
		/// <summary>
		/// Nullable, so a NULL Type stays distinct from 0. The setter treats null to 0 as a change
		/// and raises both events.
		/// </summary>
		private System.Nullable<int> _Type;
		
		public SettingsDefinition()
		{
		}
		
		/// <summary>
		/// Database-generated identity key, filled back after insert through AutoSync.OnInsert.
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
		/// NVarChar(MAX) text. The mapping sets no length limit and no uniqueness, so as far as
		/// this class is concerned, two definitions may share a Key.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Key", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Key
		{
			get
			{
				return this._Key;
			}
			set
			{
				// Ordinal, case-sensitive comparison: changing "abc" to "ABC" counts as a change,
				// while the same characters in a new string instance do not.
				if ((this._Key != value))
				{
					this.SendPropertyChanging();
					this._Key = value;
					this.SendPropertyChanged("Key");
				}
			}
		}
		
		/// <summary>
		/// Held as text whatever Type says; no conversion to another type happens here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DefaultValue", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DefaultValue
		{
			get
			{
				return this._DefaultValue;
			}
			set
			{
				if ((this._DefaultValue != value))
				{
					this.SendPropertyChanging();
					this._DefaultValue = value;
					this.SendPropertyChanged("DefaultValue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Category", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Category
		{
			get
			{
				return this._Category;
			}
			set
			{
				if ((this._Category != value))
				{
					this.SendPropertyChanging();
					this._Category = value;
					this.SendPropertyChanged("Category");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalKey", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalKey
		{
			get
			{
				return this._ExternalKey;
			}
			set
			{
				if ((this._ExternalKey != value))
				{
					this.SendPropertyChanging();
					this._ExternalKey = value;
					this.SendPropertyChanged("ExternalKey");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Keywords", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Keywords
		{
			get
			{
				return this._Keywords;
			}
			set
			{
				if ((this._Keywords != value))
				{
					this.SendPropertyChanging();
					this._Keywords = value;
					this.SendPropertyChanged("Keywords");
				}
			}
		}
		
		/// <summary>
		/// One text column. Any list format inside it is not interpreted by this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ListValues", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ListValues
		{
			get
			{
				return this._ListValues;
			}
			set
			{
				if ((this._ListValues != value))
				{
					this.SendPropertyChanging();
					this._ListValues = value;
					this.SendPropertyChanged("ListValues");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Section", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Section
		{
			get
			{
				return this._Section;
			}
			set
			{
				if ((this._Section != value))
				{
					this.SendPropertyChanging();
					this._Section = value;
					this.SendPropertyChanged("Section");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SendToHandhelds", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SendToHandhelds
		{
			get
			{
				return this._SendToHandhelds;
			}
			set
			{
				// Plain bool comparison. Setting false on a new instance raises nothing, because
				// false is already the stored value.
				if ((this._SendToHandhelds != value))
				{
					this.SendPropertyChanging();
					this._SendToHandhelds = value;
					this.SendPropertyChanged("SendToHandhelds");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SubCategory", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SubCategory
		{
			get
			{
				return this._SubCategory;
			}
			set
			{
				if ((this._SubCategory != value))
				{
					this.SendPropertyChanging();
					this._SubCategory = value;
					this.SendPropertyChanged("SubCategory");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Summary", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Summary
		{
			get
			{
				return this._Summary;
			}
			set
			{
				if ((this._Summary != value))
				{
					this.SendPropertyChanging();
					this._Summary = value;
					this.SendPropertyChanged("Summary");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Type
		{
			get
			{
				return this._Type;
			}
			set
			{
				// Lifted comparison: assigning 3 over 3 is skipped, while 3 to null and null to 3
				// both count as changes.
				if ((this._Type != value))
				{
					this.SendPropertyChanging();
					this._Type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called first in every setter so the change tracker can copy the untouched values before
		/// the field is overwritten.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Reports the property name after the store. If no handler is attached, no work is done.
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
