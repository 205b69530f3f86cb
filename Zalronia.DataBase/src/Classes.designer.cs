#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazPPETypesLink")]
	public class HazPPETypesLink : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private int _HazPPETypeId;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private int _HazOrderId;
		
		private EntityRef<HazPPEType> _HazPPEType;
		
		private EntityRef<HazOrder> _HazOrder;
		
		public HazPPETypesLink()
		{
			this._HazPPEType = default(EntityRef<HazPPEType>);
			this._HazOrder = default(EntityRef<HazOrder>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazPPETypeId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int HazPPETypeId
		{
			get
			{
				return this._HazPPETypeId;
			}
			set
			{
				if ((this._HazPPETypeId != value))
				{
					if (this._HazPPEType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazPPETypeId = value;
					this.SendPropertyChanged("HazPPETypeId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazOrderId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public int HazOrderId
		{
			get
			{
				return this._HazOrderId;
			}
			set
			{
				if ((this._HazOrderId != value))
				{
					if (this._HazOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazOrderId = value;
					this.SendPropertyChanged("HazOrderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazPPEType_HazPPETypesLink", Storage="_HazPPEType", ThisKey="HazPPETypeId", OtherKey="Id", IsForeignKey=true)]
		public HazPPEType HazPPEType
		{
			get
			{
				return this._HazPPEType.Entity;
			}
			set
			{
				HazPPEType previousValue = this._HazPPEType.Entity;
				if (((previousValue != value) 
							|| (this._HazPPEType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._HazPPEType.Entity = null;
						previousValue.HazPPETypesLinks.Remove(this);
					}
					this._HazPPEType.Entity = value;
					if ((value != null))
					{
						value.HazPPETypesLinks.Add(this);
						this._HazPPETypeId = value.Id;
					}
					else
					{
						this._HazPPETypeId = default(int);
					}
					this.SendPropertyChanged("HazPPEType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazOrder_HazPPETypesLink", Storage="_HazOrder", ThisKey="HazOrderId", OtherKey="Id", IsForeignKey=true)]
		public HazOrder HazOrder
		{
			get
			{
				return this._HazOrder.Entity;
			}
			set
			{
				HazOrder previousValue = this._HazOrder.Entity;
				if (((previousValue != value) 
							|| (this._HazOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._HazOrder.Entity = null;
						previousValue.HazPPETypesLinks.Remove(this);
					}
					this._HazOrder.Entity = value;
					if ((value != null))
					{
						value.HazPPETypesLinks.Add(this);
						this._HazOrderId = value.Id;
					}
					else
					{
						this._HazOrderId = default(int);
					}
					this.SendPropertyChanged("HazOrder");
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazComponents")]
	public class HazComponent : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Component;
		
		private string _Concentration;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private int _HazWasteStreamId;
		
		private EntitySet<HazComponentStatementLink> _HazComponentStatementLinks;
		
		private EntityRef<HazWasteStream> _HazWasteStream;
		
		public HazComponent()
		{
			this._HazComponentStatementLinks = new EntitySet<HazComponentStatementLink>(new Action<HazComponentStatementLink>(this.attach_HazComponentStatementLinks), new Action<HazComponentStatementLink>(this.detach_HazComponentStatementLinks));
			this._HazWasteStream = default(EntityRef<HazWasteStream>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Component", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Component
		{
			get
			{
				return this._Component;
			}
			set
			{
				if ((this._Component != value))
				{
					this.SendPropertyChanging();
					this._Component = value;
					this.SendPropertyChanged("Component");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Concentration", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Concentration
		{
			get
			{
				return this._Concentration;
			}
			set
			{
				if ((this._Concentration != value))
				{
					this.SendPropertyChanging();
					this._Concentration = value;
					this.SendPropertyChanged("Concentration");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazWasteStreamId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int HazWasteStreamId
		{
			get
			{
				return this._HazWasteStreamId;
			}
			set
			{
				if ((this._HazWasteStreamId != value))
				{
					if (this._HazWasteStream.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazWasteStreamId = value;
					this.SendPropertyChanged("HazWasteStreamId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazComponent_HazComponentStatementLink", Storage="_HazComponentStatementLinks", ThisKey="Id", OtherKey="HazComponentId")]
		public EntitySet<HazComponentStatementLink> HazComponentStatementLinks
		{
			get
			{
				return this._HazComponentStatementLinks;
			}
			set
			{
				this._HazComponentStatementLinks.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazWasteStream_HazComponent", Storage="_HazWasteStream", ThisKey="HazWasteStreamId", OtherKey="Id", IsForeignKey=true)]
		public HazWasteStream HazWasteStream
		{
			get
			{
				return this._HazWasteStream.Entity;
			}
			set
			{
				HazWasteStream previousValue = this._HazWasteStream.Entity;
				if (((previousValue != value) 
							|| (this._HazWasteStream.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._HazWasteStream.Entity = null;
						previousValue.HazComponents.Remove(this);
					}
					this._HazWasteStream.Entity = value;
					if ((value != null))
					{
						value.HazComponents.Add(this);
						this._HazWasteStreamId = value.Id;
					}
					else
					{
						this._HazWasteStreamId = default(int);
					}
					this.SendPropertyChanged("HazWasteStream");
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
		
		private void attach_HazComponentStatementLinks(HazComponentStatementLink entity)
		{
			this.SendPropertyChanging();
			entity.HazComponent = this;
		}
		
		private void detach_HazComponentStatementLinks(HazComponentStatementLink entity)
		{
			this.SendPropertyChanging();
			entity.HazComponent = null;
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazStatements")]
	public class HazStatement : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Code;
		
		private string _Description;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private EntitySet<HazStatementLink> _HazStatementLinks;
		
		private EntitySet<HazComponentStatementLink> _HazComponentStatementLinks;
		
		public HazStatement()
		{
			this._HazStatementLinks = new EntitySet<HazStatementLink>(new Action<HazStatementLink>(this.attach_HazStatementLinks), new Action<HazStatementLink>(this.detach_HazStatementLinks));
			this._HazComponentStatementLinks = new EntitySet<HazComponentStatementLink>(new Action<HazComponentStatementLink>(this.attach_HazComponentStatementLinks), new Action<HazComponentStatementLink>(this.detach_HazComponentStatementLinks));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(25)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazStatement_HazStatementLink", Storage="_HazStatementLinks", ThisKey="Id", OtherKey="HazStatementId")]
		public EntitySet<HazStatementLink> HazStatementLinks
		{
			get
			{
				return this._HazStatementLinks;
			}
			set
			{
				this._HazStatementLinks.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazStatement_HazComponentStatementLink", Storage="_HazComponentStatementLinks", ThisKey="Id", OtherKey="HazStatementId")]
		public EntitySet<HazComponentStatementLink> HazComponentStatementLinks
		{
			get
			{
				return this._HazComponentStatementLinks;
			}
			set
			{
				this._HazComponentStatementLinks.Assign(value);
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
		
		private void attach_HazStatementLinks(HazStatementLink entity)
		{
			this.SendPropertyChanging();
			entity.HazStatement = this;
		}
		
		private void detach_HazStatementLinks(HazStatementLink entity)
		{
			this.SendPropertyChanging();
			entity.HazStatement = null;
		}
		
		private void attach_HazComponentStatementLinks(HazComponentStatementLink entity)
		{
			this.SendPropertyChanging();
			entity.HazStatement = this;
		}
		
		private void detach_HazComponentStatementLinks(HazComponentStatementLink entity)
		{
			this.SendPropertyChanging();
			entity.HazStatement = null;
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazStatementLink")]
	public class HazStatementLink : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private int _HazWasteStreamId;
		
		private System.Nullable<int> _HazStatementId;
		
		private EntityRef<HazWasteStream> _HazWasteStream;
		
		private EntityRef<HazStatement> _HazStatement;
		
		public HazStatementLink()
		{
			this._HazWasteStream = default(EntityRef<HazWasteStream>);
			this._HazStatement = default(EntityRef<HazStatement>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazWasteStreamId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int HazWasteStreamId
		{
			get
			{
				return this._HazWasteStreamId;
			}
			set
			{
				if ((this._HazWasteStreamId != value))
				{
					if (this._HazWasteStream.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazWasteStreamId = value;
					this.SendPropertyChanged("HazWasteStreamId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazStatementId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HazStatementId
		{
			get
			{
				return this._HazStatementId;
			}
			set
			{
				if ((this._HazStatementId != value))
				{
					if (this._HazStatement.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazStatementId = value;
					this.SendPropertyChanged("HazStatementId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazWasteStream_HazStatementLink", Storage="_HazWasteStream", ThisKey="HazWasteStreamId", OtherKey="Id", IsForeignKey=true)]
		public HazWasteStream HazWasteStream
		{
			get
			{
				return this._HazWasteStream.Entity;
			}
			set
			{
				HazWasteStream previousValue = this._HazWasteStream.Entity;
				if (((previousValue != value) 
							|| (this._HazWasteStream.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._HazWasteStream.Entity = null;
						previousValue.HazStatementLinks.Remove(this);
					}
					this._HazWasteStream.Entity = value;
					if ((value != null))
					{
						value.HazStatementLinks.Add(this);
						this._HazWasteStreamId = value.Id;
					}
					else
					{
						this._HazWasteStreamId = default(int);
					}
					this.SendPropertyChanged("HazWasteStream");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazStatement_HazStatementLink", Storage="_HazStatement", ThisKey="HazStatementId", OtherKey="Id", IsForeignKey=true)]
		public HazStatement HazStatement
		{
			get
			{
				return this._HazStatement.Entity;
			}
			set
			{
				HazStatement previousValue = this._HazStatement.Entity;
				if (((previousValue != value) 
							|| (this._HazStatement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._HazStatement.Entity = null;
						previousValue.HazStatementLinks.Remove(this);
					}
					this._HazStatement.Entity = value;
					if ((value != null))
					{
						value.HazStatementLinks.Add(this);
						this._HazStatementId = value.Id;
					}
					else
					{
						this._HazStatementId = default(Nullable<int>);
					}
					this.SendPropertyChanged("HazStatement");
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
#pragma warning restore 1591
