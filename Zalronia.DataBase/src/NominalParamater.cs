/*
 * Maps one row of dbo.NominalParamater for LINQ to SQL. Each property keeps its column value in a
 * backing field. When the value really changes, the setter raises PropertyChanging before the
 * write and PropertyChanged after it, so a change tracker can see the edit. The nullable
 * NominalCodeId column and the NominalCode reference describe the same link. The NominalCode
 * setter keeps both in step and also updates the parent's NominalParamaters collection, and once
 * the reference is loaded or assigned, writing NominalCodeId directly is refused. The database
 * fills in Id on insert.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.NominalParamater")]
	public partial class NominalParamater : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One instance is shared by every object and every property. Changing notifications
		/// therefore carry an empty property name, so listeners learn only that some value is about
		/// to change, and no args object is allocated per write.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _NominalCodeId;
		
		/// <summary>
		/// Holds the NominalCode once it is loaded or assigned. Until then HasLoadedOrAssignedValue
		/// is false, which is what lets NominalCodeId be written directly.
		/// </summary>
		private EntityRef<NominalCode> _NominalCode;
		
		private string _Code;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _Type;
		
		private string _Value;
		
		public NominalParamater()
		{
			// EntityRef is a struct, so default gives an empty reference that is neither loaded
			// nor assigned.
			this._NominalCode = default(EntityRef<NominalCode>);
		}
		
		/// <summary>
		/// The database generates the identity, and AutoSync.OnInsert copies it back into _Id after
		/// an insert. UpdateCheck.Never, used on every column here, leaves the column out of
		/// optimistic concurrency checks.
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
				// Because of this equality guard, assigning the current value raises no events and
				// marks nothing as changed.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> NominalCodeId
		{
			get
			{
				return this._NominalCodeId;
			}
			set
			{
				if ((this._NominalCodeId != value))
				{
					// Once the reference holds a value, the key belongs to it. Changing the raw id
					// would let the two disagree, so the write throws
					// ForeignKeyReferenceAlreadyHasValueException. Assign NominalCode instead.
					if (this._NominalCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._NominalCodeId = value;
					this.SendPropertyChanged("NominalCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="NominalCode_NominalParamater", Storage="_NominalCode", ThisKey="NominalCodeId", OtherKey="Id", IsForeignKey=true)]
		public NominalCode NominalCode
		{
			get
			{
				return this._NominalCode.Entity;
			}
			set
			{
				NominalCode previousValue = this._NominalCode.Entity;
				// The second test lets the first assignment run even when value equals the current
				// entity, for example null on an unset reference. The key is then cleared and the
				// reference counts as assigned.
				if (((previousValue != value) 
							|| (this._NominalCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove. Any re-entry into this setter
						// during Remove then finds null on both sides with the reference already
						// assigned, and returns at once.
						this._NominalCode.Entity = null;
						previousValue.NominalParamaters.Remove(this);
					}
					this._NominalCode.Entity = value;
					if ((value != null))
					{
						value.NominalParamaters.Add(this);
						// The key follows the new parent: a NominalCode with Id 7 gives
						// NominalCodeId 7, and assigning null clears it to null.
						this._NominalCodeId = value.Id;
					}
					else
					{
						this._NominalCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("NominalCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Type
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before every field write so a listener can record old values first. It does
		/// nothing when nobody has subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after the write with the property's name. A NominalCode change reports only
		/// "NominalCode", even though NominalCodeId changed with it.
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
