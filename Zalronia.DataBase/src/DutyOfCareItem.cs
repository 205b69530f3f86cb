/*
 * Maps a dbo.DutyOfCareItem row, which can point to one DutyofCare through DOCId and one
 * TradeContract through ContractId, and also carries a soft-delete flag, created and last-modified
 * stamps and an optional SkipOrderId. Each foreign key has a paired reference property. The
 * reference setter writes the key field itself and moves this item between the parents'
 * DutyOfCareItems collections, so the two sides of each link stay consistent. Key setters refuse
 * changes once their reference is loaded or assigned. All setters skip equal values; otherwise
 * they raise PropertyChanging, write, then raise PropertyChanged.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DutyOfCareItem")]
	public partial class DutyOfCareItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Reused for every PropertyChanging notification; its empty property name means listeners
		/// are told a change is coming but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _DOCId;
		
		private EntityRef<DutyofCare> _DutyofCare;
		
		private System.Nullable<int> _ContractId;
		
		private EntityRef<TradeContract> _TradeContract;
		
		private bool _Deleted;
		
		private System.DateTime _LastModified;
		
		private string _LastModifiedBy;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<long> _SkipOrderId;
		
		public DutyOfCareItem()
		{
			this._DutyofCare = default(EntityRef<DutyofCare>);
			this._TradeContract = default(EntityRef<TradeContract>);
		}
		
		/// <summary>
		/// Filled by the database on insert as an identity column and read back after the insert
		/// because of AutoSync.OnInsert; UpdateCheck.Never, as on every column here, keeps it out
		/// of optimistic concurrency checks.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DOCId
		{
			get
			{
				return this._DOCId;
			}
			set
			{
				if ((this._DOCId != value))
				{
					// Guards against the key and the DutyofCare reference drifting apart: after
					// the reference is loaded or assigned, DOCId changes only through the
					// DutyofCare setter.
					if (this._DutyofCare.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DOCId = value;
					this.SendPropertyChanged("DOCId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContractId
		{
			get
			{
				return this._ContractId;
			}
			set
			{
				if ((this._ContractId != value))
				{
					if (this._TradeContract.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ContractId = value;
					this.SendPropertyChanged("ContractId");
				}
			}
		}
		
		/// <summary>
		/// Deleted is a non-null bit; a new item starts with false until it is set.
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
		
		/// <summary>
		/// SkipOrderId is a nullable bigint with no reference property, so nothing else keeps it in
		/// step.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipOrderId
		{
			get
			{
				return this._SkipOrderId;
			}
			set
			{
				if ((this._SkipOrderId != value))
				{
					this.SendPropertyChanging();
					this._SkipOrderId = value;
					this.SendPropertyChanged("SkipOrderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DutyofCare_DutyOfCareItem", Storage="_DutyofCare", ThisKey="DOCId", OtherKey="Id", IsForeignKey=true)]
		public DutyofCare DutyofCare
		{
			get
			{
				return this._DutyofCare.Entity;
			}
			set
			{
				DutyofCare previousValue = this._DutyofCare.Entity;
				// Runs when the new value differs, or when the reference has never been loaded or
				// assigned, so even assigning null the first time marks the reference as assigned
				// and clears DOCId.
				if (((previousValue != value) 
							|| (this._DutyofCare.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before the old parent's collection is updated, so at that point
						// this item already no longer refers to the old parent.
						this._DutyofCare.Entity = null;
						previousValue.DutyOfCareItems.Remove(this);
					}
					this._DutyofCare.Entity = value;
					if ((value != null))
					{
						value.DutyOfCareItems.Add(this);
						// Written to the field, not through DOCId, because that setter would throw
						// now that the reference has a value; for example, moving from a
						// DutyofCare with Id 3 to one with Id 8 leaves DOCId at 8 with no separate
						// DOCId notification.
						this._DOCId = value.Id;
					}
					else
					{
						this._DOCId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("DutyofCare");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContract_DutyOfCareItem", Storage="_TradeContract", ThisKey="ContractId", OtherKey="Id", IsForeignKey=true)]
		public TradeContract TradeContract
		{
			get
			{
				return this._TradeContract.Entity;
			}
			set
			{
				TradeContract previousValue = this._TradeContract.Entity;
				// Same pattern for the contract: the item leaves the old TradeContract's
				// DutyOfCareItems and joins the new one's, and ContractId follows the new
				// contract's Id, or becomes null when the contract is set to null.
				if (((previousValue != value) 
							|| (this._TradeContract.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TradeContract.Entity = null;
						previousValue.DutyOfCareItems.Remove(this);
					}
					this._TradeContract.Entity = value;
					if ((value != null))
					{
						value.DutyOfCareItems.Add(this);
						this._ContractId = value.Id;
					}
					else
					{
						this._ContractId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("TradeContract");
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
