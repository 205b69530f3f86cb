/*
 * Maps one row of a database table to an object for LINQ to SQL, with an optional link to an
 * AreaCode parent. Each property setter changes its field only when the new value differs, raising
 * PropertyChanging before the write and PropertyChanged after it so a change tracker can record
 * edits. AreaCodeId and the AreaCode reference hold the same link: assigning AreaCode rewrites
 * AreaCodeId and moves this object between the parents' EAAreas collections, while AreaCodeId can
 * only be set directly before any parent has been loaded or assigned.
 */
using Zalronia.Core;
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.ComponentModel;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="")]
	public class EAArea : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single shared instance is reused for every PropertyChanging raise, so that event never
		/// carries a property name; listeners learn which property changed only from
		/// PropertyChanged.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _EAAreaDesc;
		
		private System.Nullable<int> _AreaCodeId;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private string _SEPAArea;
		
		private string _SEPAAreaDesc;
		
		private string _NIEAArea;
		
		private int _WRTypeId;
		
		private string _NRWArea;
		
		/// <summary>
		/// Holds the associated AreaCode entity; its Id is mirrored in _AreaCodeId by the AreaCode
		/// setter.
		/// </summary>
		private EntityRef<AreaCode> _AreaCode;

		public EAArea()
		{
			// Starts with no loaded or assigned value, which is what lets AreaCodeId be set
			// directly until AreaCode is first read from the database or assigned.
			this._AreaCode = default(EntityRef<AreaCode>);
		}

		/// <summary>
		/// The database generates the key on insert and AutoSync copies it back into this property
		/// after the insert.
		/// </summary>
		[Column(Storage = "_Id", AutoSync = AutoSync.OnInsert, DbType = "INT NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = UpdateCheck.Never)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Equal values return early, so reassigning the current value raises no events;
				// every setter below follows the same pattern.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// The database column is named EAArea, but it is exposed through the EAAreaDesc property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="EAArea", Storage="_EAAreaDesc", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string EAAreaDesc
		{
			get
			{
				return this._EAAreaDesc;
			}
			set
			{
				if ((this._EAAreaDesc != value))
				{
					this.SendPropertyChanging();
					this._EAAreaDesc = value;
					this.SendPropertyChanged("EAAreaDesc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaCodeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AreaCodeId
		{
			get
			{
				return this._AreaCodeId;
			}
			set
			{
				if ((this._AreaCodeId != value))
				{
					// Once the AreaCode reference holds a value, changing the raw key would leave
					// the two out of step, so it throws; change the link through AreaCode instead.
					if (this._AreaCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AreaCodeId = value;
					this.SendPropertyChanged("AreaCodeId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="BIT NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Marked CanBeNull=false in the mapping, as are SEPAAreaDesc, NIEAArea and NRWArea,
		/// although the C# field still starts out null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SEPAArea", DbType="NVarChar(250)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string SEPAArea
		{
			get
			{
				return this._SEPAArea;
			}
			set
			{
				if ((this._SEPAArea != value))
				{
					this.SendPropertyChanging();
					this._SEPAArea = value;
					this.SendPropertyChanged("SEPAArea");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SEPAAreaDesc", DbType="NVarChar(250)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string SEPAAreaDesc
		{
			get
			{
				return this._SEPAAreaDesc;
			}
			set
			{
				if ((this._SEPAAreaDesc != value))
				{
					this.SendPropertyChanging();
					this._SEPAAreaDesc = value;
					this.SendPropertyChanged("SEPAAreaDesc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NIEAArea", DbType="NVarChar(250)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string NIEAArea
		{
			get
			{
				return this._NIEAArea;
			}
			set
			{
				if ((this._NIEAArea != value))
				{
					this.SendPropertyChanging();
					this._NIEAArea = value;
					this.SendPropertyChanged("NIEAArea");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WRTypeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public int WRTypeId
		{
			get
			{
				return this._WRTypeId;
			}
			set
			{
				if ((this._WRTypeId != value))
				{
					this.SendPropertyChanging();
					this._WRTypeId = value;
					this.SendPropertyChanged("WRTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NRWArea", DbType="NVARCHAR(100)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string NRWArea
		{
			get
			{
				return this._NRWArea;
			}
			set
			{
				if ((this._NRWArea != value))
				{
					this.SendPropertyChanging();
					this._NRWArea = value;
					this.SendPropertyChanged("NRWArea");
				}
			}
		}
		
		/// <summary>
		/// Joins this row's AreaCodeId to AreaCode.Id; as the foreign-key side, this entity owns
		/// the link.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AreaCode_EAArea", Storage="_AreaCode", ThisKey="AreaCodeId", OtherKey="Id", IsForeignKey=true)]
		public AreaCode AreaCode
		{
			get
			{
				return this._AreaCode.Entity;
			}
			set
			{
				AreaCode previousValue = this._AreaCode.Entity;
				// The second test makes the body run even when value equals the current entity if
				// nothing has been loaded or assigned yet, e.g. assigning null on a fresh object,
				// which marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._AreaCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before removal, so any call back into this
						// setter during Remove sees a null previous value, finds nothing to detach
						// and does not recurse.
						this._AreaCode.Entity = null;
						previousValue.EAAreas.Remove(this);
					}
					this._AreaCode.Entity = value;
					if ((value != null))
					{
						value.EAAreas.Add(this);
						// Copies the key straight into the field, bypassing the AreaCodeId
						// setter's check and events; assigning a parent whose Id is 7 leaves
						// AreaCodeId at 7.
						this._AreaCodeId = value.Id;
					}
					else
					{
						// Removing the parent also clears the key, so AreaCodeId becomes null.
						this._AreaCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("AreaCode");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when no handler is attached.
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
				// A new args object is built for each call, unlike the shared changing args,
				// because it carries the property name.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
