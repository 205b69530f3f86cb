namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ExternalMsgItem")]
	public partial class ExternalMsgItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _ExternalMsgId;
		
		private EntityRef<ExternalMsg> _ExternalMsg;
		
		public ExternalMsgItem()
		{
			this._ExternalMsg = default(EntityRef<ExternalMsg>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalMsgId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ExternalMsgId
		{
			get
			{
				return this._ExternalMsgId;
			}
			set
			{
				if ((this._ExternalMsgId != value))
				{
					if (this._ExternalMsg.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ExternalMsgId = value;
					this.SendPropertyChanged("ExternalMsgId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExternalMsg_ExternalMsgItem", Storage="_ExternalMsg", ThisKey="ExternalMsgId", OtherKey="Id", IsForeignKey=true)]
		public ExternalMsg ExternalMsg
		{
			get
			{
				return this._ExternalMsg.Entity;
			}
			set
			{
				if ((this._ExternalMsg.Entity != value))
				{
					this.SendPropertyChanging();
					this._ExternalMsg.Entity = value;
					if ((value != null))
					{
						this._ExternalMsgId = value.Id;
					}
					else
					{
						this._ExternalMsgId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("ExternalMsg");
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
