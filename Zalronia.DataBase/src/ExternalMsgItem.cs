/*
 * Maps rows of dbo.ExternalMsgItem, each a Key and Value pair with optional binary ImageData and a
 * Deleted flag, to change-tracked objects that may belong to one ExternalMsg. The parent link is
 * held twice, as the ExternalMsgId column and as the ExternalMsg reference, and the two setters
 * keep them consistent. Assigning the reference rewrites the id, while changing the id directly is
 * refused once the reference has been loaded or assigned. ExternalMsg's attach and detach handlers
 * go through the reference setter, so adding the item to a message's collection sets both.
 */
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
		
		private bool _Deleted;
		
		/// <summary>
		/// Null stands for a NULL VarBinary value; the field holds whatever array it was given.
		/// </summary>
		private byte[] _ImageData;
		
		private string _Key;
		
		private string _Value;
		
		private System.Nullable<int> _ExternalMsgId;
		
		/// <summary>
		/// A default EntityRef is empty and reports no loaded or assigned value until an entity is
		/// set or loaded through the association.
		/// </summary>
		private EntityRef<ExternalMsg> _ExternalMsg;
		
		public ExternalMsgItem()
		{
			// Starts from the empty reference, so HasLoadedOrAssignedValue is false and
			// ExternalMsgId can still be set directly on a fresh item.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageData", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] ImageData
		{
			get
			{
				return this._ImageData;
			}
			set
			{
				// Compares array references, not contents: a new array with identical bytes counts
				// as a change, while editing the stored array in place raises nothing.
				if ((this._ImageData != value))
				{
					this.SendPropertyChanging();
					this._ImageData = value;
					this.SendPropertyChanged("ImageData");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Key", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Key
		{
			get
			{
				return this._Key;
			}
			set
			{
				if ((this._Key != value))
				{
					this.SendPropertyChanging();
					this._Key = value;
					this.SendPropertyChanged("Key");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this.SendPropertyChanging();
					this._Value = value;
					this.SendPropertyChanged("Value");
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
					// Once the ExternalMsg reference is loaded or assigned, changing the id
					// directly throws ForeignKeyReferenceAlreadyHasValueException so that the id
					// cannot drift from the referenced message; to move the item, set ExternalMsg
					// instead.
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
		
		/// <summary>
		/// IsForeignKey marks this side as holding the key, with ThisKey ExternalMsgId matched
		/// against OtherKey Id on the message.
		/// </summary>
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
						// Writes the field rather than the ExternalMsgId property, so the guard
						// above is bypassed and only "ExternalMsg" is reported as changed.
						this._ExternalMsgId = value.Id;
					}
					else
					{
						// Removing the parent resets the key to null, which matches the nullable
						// Int column.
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
