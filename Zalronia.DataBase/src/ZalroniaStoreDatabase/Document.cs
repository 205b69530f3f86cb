/*
 * Maps a dbo.Document row that holds a file's bytes together with its descriptive columns, flags
 * and numbers. The class has no associations: each property is an independent column. Each setter
 * skips unchanged values; otherwise it raises PropertyChanging before the write and
 * PropertyChanged after it, so a tracking DataContext can capture the original state. Data and
 * Size are separate columns, and nothing here computes Size from Data, so callers must keep the
 * two consistent. The four bool flags map to NOT NULL bits and default to false on a new object.
 */
namespace ZalroniaStoreDatabase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Document")]
	public partial class Document : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty name serves every PropertyChanging event, so
		/// listeners learn that a change is coming but not which property it affects.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// A long field to match the BigInt key column, unlike the int keys used by the other
		/// tables in this assembly.
		/// </summary>
		private long _Id;
		
		private string _ContentType;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// The setter stores the caller's array reference itself, so later writes into that array
		/// alter this document's bytes without any notification.
		/// </summary>
		private byte[] _Data;
		
		private bool _Deleted;
		
		private string _Description;
		
		private string _Filenname;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _LookupId;
		
		private string _Name;
		
		private int _PortalId;
		
		private bool _SendToPortal;
		
		private bool _SendToSmartWaste;
		
		private long _Size;
		
		private int _Target;
		
		private System.Nullable<int> _Type;
		
		private bool _UploadedViaPortal;
		
		private int _Version;
		
		private string _VirtualPath;
		
		/// <summary>
		/// All fields start at their CLR defaults: null strings and array, 0 numbers, false flags
		/// and null nullable values. NOT NULL columns that are never set are therefore saved as 0
		/// or false.
		/// </summary>
		public Document()
		{
		}
		
		/// <summary>
		/// Generated by the database identity column and copied back after insert through
		/// AutoSync.OnInsert; it is 0 until then.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContentType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContentType
		{
			get
			{
				return this._ContentType;
			}
			set
			{
				if ((this._ContentType != value))
				{
					this.SendPropertyChanging();
					this._ContentType = value;
					this.SendPropertyChanged("ContentType");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Data", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] Data
		{
			get
			{
				return this._Data;
			}
			set
			{
				// != on byte arrays compares references, not contents. A new array with identical
				// bytes still counts as a change, while editing the held array in place raises no
				// event.
				if ((this._Data != value))
				{
					this.SendPropertyChanging();
					this._Data = value;
					this.SendPropertyChanged("Data");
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
		
		/// <summary>
		/// The property keeps the same name as its column, Filenname, so queries and the mapping
		/// must use that exact name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Filenname", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Filenname
		{
			get
			{
				return this._Filenname;
			}
			set
			{
				if ((this._Filenname != value))
				{
					this.SendPropertyChanging();
					this._Filenname = value;
					this.SendPropertyChanged("Filenname");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LookupId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LookupId
		{
			get
			{
				return this._LookupId;
			}
			set
			{
				if ((this._LookupId != value))
				{
					this.SendPropertyChanging();
					this._LookupId = value;
					this.SendPropertyChanged("LookupId");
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
		/// A plain NOT NULL int with no association, so nothing here checks that its value matches
		/// any other row; a new document holds 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int PortalId
		{
			get
			{
				return this._PortalId;
			}
			set
			{
				if ((this._PortalId != value))
				{
					this.SendPropertyChanging();
					this._PortalId = value;
					this.SendPropertyChanged("PortalId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SendToPortal", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SendToPortal
		{
			get
			{
				return this._SendToPortal;
			}
			set
			{
				if ((this._SendToPortal != value))
				{
					this.SendPropertyChanging();
					this._SendToPortal = value;
					this.SendPropertyChanged("SendToPortal");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SendToSmartWaste", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SendToSmartWaste
		{
			get
			{
				return this._SendToSmartWaste;
			}
			set
			{
				if ((this._SendToSmartWaste != value))
				{
					this.SendPropertyChanging();
					this._SendToSmartWaste = value;
					this.SendPropertyChanged("SendToSmartWaste");
				}
			}
		}
		
		/// <summary>
		/// A BigInt NOT NULL independent of Data. Setting Data leaves Size unchanged, so for
		/// example a 2048-byte array with Size never set is saved with Size 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Size", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long Size
		{
			get
			{
				return this._Size;
			}
			set
			{
				if ((this._Size != value))
				{
					this.SendPropertyChanging();
					this._Size = value;
					this.SendPropertyChanged("Size");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL, unlike the nullable Type column below, so an unset Target is saved as 0 while
		/// an unset Type is saved as NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Target", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Target
		{
			get
			{
				return this._Target;
			}
			set
			{
				if ((this._Target != value))
				{
					this.SendPropertyChanging();
					this._Target = value;
					this.SendPropertyChanged("Target");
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
				if ((this._Type != value))
				{
					this.SendPropertyChanging();
					this._Type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UploadedViaPortal", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UploadedViaPortal
		{
			get
			{
				return this._UploadedViaPortal;
			}
			set
			{
				if ((this._UploadedViaPortal != value))
				{
					this.SendPropertyChanging();
					this._UploadedViaPortal = value;
					this.SendPropertyChanged("UploadedViaPortal");
				}
			}
		}
		
		/// <summary>
		/// An ordinary int column: it is not marked IsVersion and has UpdateCheck.Never, so the
		/// data context never uses it to detect conflicting updates.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Version", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Version
		{
			get
			{
				return this._Version;
			}
			set
			{
				if ((this._Version != value))
				{
					this.SendPropertyChanging();
					this._Version = value;
					this.SendPropertyChanged("Version");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VirtualPath", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VirtualPath
		{
			get
			{
				return this._VirtualPath;
			}
			set
			{
				if ((this._VirtualPath != value))
				{
					this.SendPropertyChanging();
					this._VirtualPath = value;
					this.SendPropertyChanged("VirtualPath");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before the field is written, so listeners still see the previous value at the
		/// time of notification.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after the write with the property's name; a handler that throws stops the setter
		/// after the value has already changed.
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
