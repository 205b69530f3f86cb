/*
 * Maps one row of dbo.HazPPEGroupItem, which ties a group to a HazPPETypeId. The type key is a
 * plain nullable column with no object reference. The group is held both as the HazPPEGroupId key
 * and as a deferred HazPPEGroup reference, and the two must stay consistent: setting the reference
 * rewrites the key, and setting the key is refused once the reference is loaded or assigned. Every
 * setter raises PropertyChanging before it stores a value and PropertyChanged after, for change
 * tracking.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazPPEGroupItem")]
	public partial class HazPPEGroupItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _HazPPETypeId;
		
		private System.Nullable<int> _HazPPEGroupId;
		
		private EntityRef<HazPPEGroup> _HazPPEGroup;
		
		public HazPPEGroupItem()
		{
			// A default EntityRef has no loaded or assigned value, so HazPPEGroupId may be set
			// freely until the reference is touched.
			this._HazPPEGroup = default(EntityRef<HazPPEGroup>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazPPETypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HazPPETypeId
		{
			get
			{
				return this._HazPPETypeId;
			}
			set
			{
				if ((this._HazPPETypeId != value))
				{
					this.SendPropertyChanging();
					this._HazPPETypeId = value;
					this.SendPropertyChanged("HazPPETypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazPPEGroupId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HazPPEGroupId
		{
			get
			{
				return this._HazPPEGroupId;
			}
			set
			{
				if ((this._HazPPEGroupId != value))
				{
					// Once the reference holds a group, changing only the key would let the two
					// disagree, so the setter throws. Assign HazPPEGroup to move the item instead.
					if (this._HazPPEGroup.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazPPEGroupId = value;
					this.SendPropertyChanged("HazPPEGroupId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazPPEGroup_HazPPEGroupItem", Storage="_HazPPEGroup", ThisKey="HazPPEGroupId", OtherKey="Id", IsForeignKey=true)]
		public HazPPEGroup HazPPEGroup
		{
			get
			{
				return this._HazPPEGroup.Entity;
			}
			set
			{
				if ((this._HazPPEGroup.Entity != value))
				{
					this.SendPropertyChanging();
					this._HazPPEGroup.Entity = value;
					if ((value != null))
					{
						// The key is copied from the group at this moment, so a group with Id 7
						// gives HazPPEGroupId 7, and a group whose Id is still 0 gives 0. The
						// field is written directly, which skips the guard in the HazPPEGroupId
						// setter.
						this._HazPPEGroupId = value.Id;
					}
					else
					{
						// Clearing the reference also clears the key to null, so the item belongs
						// to no group.
						this._HazPPEGroupId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("HazPPEGroup");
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
