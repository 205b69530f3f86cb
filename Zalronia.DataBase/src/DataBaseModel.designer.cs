namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.FrequencySetup")]
	public class FrequencySetup : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;

		private bool _Enabled;

		private int _Type;

		private int _LookUpId;

		private System.Nullable<decimal> _CurrentLevel;

		private System.Nullable<decimal> _ResetLevel;

		private string _LevelReachedText;
		
		private bool _CarryOverExcess;

		private System.Nullable<System.DateTime> _PreviousLevelResetDateTime;

		private string _Email;

		private System.Nullable<int> _WithinPercentValue;

		private string _WithinPercentEmail;

		private int _FrequencyType;

		private bool _EnableWarning;

		private bool _EnableNotification;

		private bool _EnableEmail;

		private bool _EnableLimitWarning;

		private System.Nullable<decimal> _RunningTotal;
		
		private bool _LimitWarningEmailSent;

		private string _WeighbridgeWarningText;

		private EntitySet<MaterialOrderItem> _MaterialOrderItems;

		private EntityRef<HazOrderItem> _HazOrderItems;

		private EntitySet<FrequencySetupUserLink> _FrequencySetupUserLinks;
		
		public FrequencySetup()
		{
			this._MaterialOrderItems = new EntitySet<MaterialOrderItem>(new Action<MaterialOrderItem>(this.attach_MaterialOrderItems), new Action<MaterialOrderItem>(this.detach_MaterialOrderItems));
			this._HazOrderItems = default(EntityRef<HazOrderItem>);
			this._FrequencySetupUserLinks = new EntitySet<FrequencySetupUserLink>(new Action<FrequencySetupUserLink>(this.attach_FrequencySetupUserLinks), new Action<FrequencySetupUserLink>(this.detach_FrequencySetupUserLinks));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Enabled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Enabled
		{
			get
			{
				return this._Enabled;
			}
			set
			{
				if ((this._Enabled != value))
				{
					this.SendPropertyChanging();
					this._Enabled = value;
					this.SendPropertyChanged("Enabled");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LookUpId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int LookUpId
		{
			get
			{
				return this._LookUpId;
			}
			set
			{
				if ((this._LookUpId != value))
				{
					this.SendPropertyChanging();
					this._LookUpId = value;
					this.SendPropertyChanged("LookUpId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CurrentLevel", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CurrentLevel
		{
			get
			{
				return this._CurrentLevel;
			}
			set
			{
				if ((this._CurrentLevel != value))
				{
					this.SendPropertyChanging();
					this._CurrentLevel = value;
					this.SendPropertyChanged("CurrentLevel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ResetLevel", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ResetLevel
		{
			get
			{
				return this._ResetLevel;
			}
			set
			{
				if ((this._ResetLevel != value))
				{
					this.SendPropertyChanging();
					this._ResetLevel = value;
					this.SendPropertyChanged("ResetLevel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LevelReachedText", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LevelReachedText
		{
			get
			{
				return this._LevelReachedText;
			}
			set
			{
				if ((this._LevelReachedText != value))
				{
					this.SendPropertyChanging();
					this._LevelReachedText = value;
					this.SendPropertyChanged("LevelReachedText");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CarryOverExcess", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CarryOverExcess
		{
			get
			{
				return this._CarryOverExcess;
			}
			set
			{
				if ((this._CarryOverExcess != value))
				{
					this.SendPropertyChanging();
					this._CarryOverExcess = value;
					this.SendPropertyChanged("CarryOverExcess");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreviousLevelResetDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> PreviousLevelResetDateTime
		{
			get
			{
				return this._PreviousLevelResetDateTime;
			}
			set
			{
				if ((this._PreviousLevelResetDateTime != value))
				{
					this.SendPropertyChanging();
					this._PreviousLevelResetDateTime = value;
					this.SendPropertyChanged("PreviousLevelResetDateTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Email", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Email
		{
			get
			{
				return this._Email;
			}
			set
			{
				if ((this._Email != value))
				{
					this.SendPropertyChanging();
					this._Email = value;
					this.SendPropertyChanged("Email");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WithinPercentValue", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WithinPercentValue
		{
			get
			{
				return this._WithinPercentValue;
			}
			set
			{
				if ((this._WithinPercentValue != value))
				{
					this.SendPropertyChanging();
					this._WithinPercentValue = value;
					this.SendPropertyChanged("WithinPercentValue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WithinPercentEmail", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string WithinPercentEmail
		{
			get
			{
				return this._WithinPercentEmail;
			}
			set
			{
				if ((this._WithinPercentEmail != value))
				{
					this.SendPropertyChanging();
					this._WithinPercentEmail = value;
					this.SendPropertyChanged("WithinPercentEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FrequencyType", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int FrequencyType
		{
			get
			{
				return this._FrequencyType;
			}
			set
			{
				if ((this._FrequencyType != value))
				{
					this.SendPropertyChanging();
					this._FrequencyType = value;
					this.SendPropertyChanged("FrequencyType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnableWarning", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EnableWarning
		{
			get
			{
				return this._EnableWarning;
			}
			set
			{
				if ((this._EnableWarning != value))
				{
					this.SendPropertyChanging();
					this._EnableWarning = value;
					this.SendPropertyChanged("EnableWarning");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnableNotification", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EnableNotification
		{
			get
			{
				return this._EnableNotification;
			}
			set
			{
				if ((this._EnableNotification != value))
				{
					this.SendPropertyChanging();
					this._EnableNotification = value;
					this.SendPropertyChanged("EnableNotification");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnableEmail", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EnableEmail
		{
			get
			{
				return this._EnableEmail;
			}
			set
			{
				if ((this._EnableEmail != value))
				{
					this.SendPropertyChanging();
					this._EnableEmail = value;
					this.SendPropertyChanged("EnableEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnableLimitWarning", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EnableLimitWarning
		{
			get
			{
				return this._EnableLimitWarning;
			}
			set
			{
				if ((this._EnableLimitWarning != value))
				{
					this.SendPropertyChanging();
					this._EnableLimitWarning = value;
					this.SendPropertyChanged("EnableLimitWarning");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RunningTotal", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> RunningTotal
		{
			get
			{
				return this._RunningTotal;
			}
			set
			{
				if ((this._RunningTotal != value))
				{
					this.SendPropertyChanging();
					this._RunningTotal = value;
					this.SendPropertyChanged("RunningTotal");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LimitWarningEmailSent", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool LimitWarningEmailSent
		{
			get
			{
				return this._LimitWarningEmailSent;
			}
			set
			{
				if ((this._LimitWarningEmailSent != value))
				{
					this.SendPropertyChanging();
					this._LimitWarningEmailSent = value;
					this.SendPropertyChanged("LimitWarningEmailSent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeWarningText", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WeighbridgeWarningText
		{
			get
			{
				return this._WeighbridgeWarningText;
			}
			set
			{
				if ((this._WeighbridgeWarningText != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeWarningText = value;
					this.SendPropertyChanged("WeighbridgeWarningText");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FrequencySetup_MaterialOrderItem", Storage="_MaterialOrderItems", ThisKey="Id", OtherKey="FrequencySetupId")]
		public EntitySet<MaterialOrderItem> MaterialOrderItems
		{
			get
			{
				return this._MaterialOrderItems;
			}
			set
			{
				this._MaterialOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FrequencySetup_HazOrderItem", Storage="_HazOrderItems", ThisKey="Id", OtherKey="FrequencySetupId", IsUnique=true, IsForeignKey=false)]
		public HazOrderItem HazOrderItems
		{
			get
			{
				return this._HazOrderItems.Entity;
			}
			set
			{
				HazOrderItem previousValue = this._HazOrderItems.Entity;
				if (((previousValue != value) 
							|| (this._HazOrderItems.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._HazOrderItems.Entity = null;
						previousValue.FrequencySetup = null;
					}
					this._HazOrderItems.Entity = value;
					if ((value != null))
					{
						value.FrequencySetup = this;
					}
					this.SendPropertyChanged("HazOrderItems");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FrequencySetup_FrequencySetupUserLink", Storage="_FrequencySetupUserLinks", ThisKey="Id", OtherKey="FrequencySetupId")]
		public EntitySet<FrequencySetupUserLink> FrequencySetupUserLinks
		{
			get
			{
				return this._FrequencySetupUserLinks;
			}
			set
			{
				this._FrequencySetupUserLinks.Assign(value);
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
		
		private void attach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.FrequencySetup = this;
		}
		
		private void detach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.FrequencySetup = null;
		}
		
		private void attach_FrequencySetupUserLinks(FrequencySetupUserLink entity)
		{
			this.SendPropertyChanging();
			entity.FrequencySetup = this;
		}
		
		private void detach_FrequencySetupUserLinks(FrequencySetupUserLink entity)
		{
			this.SendPropertyChanging();
			entity.FrequencySetup = null;
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name="")]
	public class FrequencySetupUserLink : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private int _FrequencySetupId;

		private string _Username;

		private EntityRef<FrequencySetup> _FrequencySetup;
		
	
		public FrequencySetupUserLink()
		{
			this._FrequencySetup = default(EntityRef<FrequencySetup>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FrequencySetupId", DbType="INT", UpdateCheck=UpdateCheck.Never)]
		public int FrequencySetupId
		{
			get
			{
				return this._FrequencySetupId;
			}
			set
			{
				if ((this._FrequencySetupId != value))
				{
					if (this._FrequencySetup.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._FrequencySetupId = value;
					this.SendPropertyChanged("FrequencySetupId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Username", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Username
		{
			get
			{
				return this._Username;
			}
			set
			{
				if ((this._Username != value))
				{
					this.SendPropertyChanging();
					this._Username = value;
					this.SendPropertyChanged("Username");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FrequencySetup_FrequencySetupUserLink", Storage="_FrequencySetup", ThisKey="FrequencySetupId", OtherKey="Id", IsForeignKey=true)]
		public FrequencySetup FrequencySetup
		{
			get
			{
				return this._FrequencySetup.Entity;
			}
			set
			{
				FrequencySetup previousValue = this._FrequencySetup.Entity;
				if (((previousValue != value) 
							|| (this._FrequencySetup.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._FrequencySetup.Entity = null;
						previousValue.FrequencySetupUserLinks.Remove(this);
					}
					this._FrequencySetup.Entity = value;
					if ((value != null))
					{
						value.FrequencySetupUserLinks.Add(this);
						this._FrequencySetupId = value.Id;
					}
					else
					{
						this._FrequencySetupId = default(int);
					}
					this.SendPropertyChanged("FrequencySetup");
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
