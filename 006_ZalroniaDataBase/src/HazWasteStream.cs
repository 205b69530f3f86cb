namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazWasteStream")]
	public partial class HazWasteStream : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _QuoteItemId;
		
		private EntityRef<QuoteItem> _QuoteItem;
		
		private System.Nullable<int> _UNIdentificationNoId;
		
		private EntityRef<UNNumber> _UNNumber;
		
		private int _HazWasteStreamId;
		
		private EntitySet<HazComponent> _HazComponents;
		
		private EntitySet<HazStatementLink> _HazStatementLinks;
		
		public HazWasteStream()
		{
			this._QuoteItem = default(EntityRef<QuoteItem>);
			this._UNNumber = default(EntityRef<UNNumber>);
			this._HazComponents = new EntitySet<HazComponent>(new Action<HazComponent>(this.attach_HazComponents), new Action<HazComponent>(this.detach_HazComponents));
			this._HazStatementLinks = new EntitySet<HazStatementLink>(new Action<HazStatementLink>(this.attach_HazStatementLinks), new Action<HazStatementLink>(this.detach_HazStatementLinks));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QuoteItemId
		{
			get
			{
				return this._QuoteItemId;
			}
			set
			{
				if ((this._QuoteItemId != value))
				{
					if (this._QuoteItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._QuoteItemId = value;
					this.SendPropertyChanged("QuoteItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UNIdentificationNoId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UNIdentificationNoId
		{
			get
			{
				return this._UNIdentificationNoId;
			}
			set
			{
				if ((this._UNIdentificationNoId != value))
				{
					if (this._UNNumber.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UNIdentificationNoId = value;
					this.SendPropertyChanged("UNIdentificationNoId");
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
					this.SendPropertyChanging();
					this._HazWasteStreamId = value;
					this.SendPropertyChanged("HazWasteStreamId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuoteItem_HazWasteStream", Storage="_QuoteItem", ThisKey="QuoteItemId", OtherKey="Id", IsForeignKey=true)]
		public QuoteItem QuoteItem
		{
			get
			{
				return this._QuoteItem.Entity;
			}
			set
			{
				QuoteItem previousValue = this._QuoteItem.Entity;
				if (((previousValue != value) 
							|| (this._QuoteItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._QuoteItem.Entity = null;
						previousValue.HazWasteStreams = null;
					}
					this._QuoteItem.Entity = value;
					if ((value != null))
					{
						value.HazWasteStreams = this;
						this._QuoteItemId = value.Id;
					}
					else
					{
						this._QuoteItemId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("QuoteItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UNNumber_HazWasteStream", Storage="_UNNumber", ThisKey="UNIdentificationNoId", OtherKey="Id", IsForeignKey=true)]
		public UNNumber UNNumber
		{
			get
			{
				return this._UNNumber.Entity;
			}
			set
			{
				UNNumber previousValue = this._UNNumber.Entity;
				if (((previousValue != value) 
							|| (this._UNNumber.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UNNumber.Entity = null;
						previousValue.HazWasteStreams.Remove(this);
					}
					this._UNNumber.Entity = value;
					if ((value != null))
					{
						value.HazWasteStreams.Add(this);
						this._UNIdentificationNoId = value.Id;
					}
					else
					{
						this._UNIdentificationNoId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UNNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazWasteStream_HazComponent", Storage="_HazComponents", ThisKey="HazWasteStreamId", OtherKey="Id")]
		public EntitySet<HazComponent> HazComponents
		{
			get
			{
				return this._HazComponents;
			}
			set
			{
				this._HazComponents.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazWasteStream_HazStatementLink", Storage="_HazStatementLinks", ThisKey="HazWasteStreamId", OtherKey="Id")]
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
		
		private void attach_HazComponents(HazComponent entity)
		{
			this.SendPropertyChanging();
			entity.HazWasteStream = this;
		}
		
		private void detach_HazComponents(HazComponent entity)
		{
			this.SendPropertyChanging();
			entity.HazWasteStream = null;
		}
		
		private void attach_HazStatementLinks(HazStatementLink entity)
		{
			this.SendPropertyChanging();
			entity.HazWasteStream = this;
		}
		
		private void detach_HazStatementLinks(HazStatementLink entity)
		{
			this.SendPropertyChanging();
			entity.HazWasteStream = null;
		}
	}
}
