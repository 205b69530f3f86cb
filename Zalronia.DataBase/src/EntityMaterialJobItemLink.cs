/*
 * Maps rows of dbo.EntityMaterialJobItemLink, which hold only an identity key and an optional
 * bigint key to a MaterialJobItem, with that key mirrored by an EntityRef. The MaterialJobItem
 * setter keeps both ends consistent: it moves this object between the old and new item's
 * EntityMaterialJobItemLinks and copies the item's Id into the key. The key setter refuses changes
 * once the reference holds a value, so after attaching, the item must be changed through the
 * association.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.EntityMaterialJobItemLink")]
	public partial class EntityMaterialJobItemLink : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all instances; PropertyChanging never says which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<long> _MaterialJobItemId;
		
		private EntityRef<MaterialJobItem> _MaterialJobItem;
		
		public EntityMaterialJobItemLink()
		{
			// Starting unloaded and unassigned leaves MaterialJobItemId free to change until an
			// item is attached or loaded.
			this._MaterialJobItem = default(EntityRef<MaterialJobItem>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialJobItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialJobItemId
		{
			get
			{
				return this._MaterialJobItemId;
			}
			set
			{
				if ((this._MaterialJobItemId != value))
				{
					// Example: after MaterialJobItem is set to an item with Id 12, setting
					// MaterialJobItemId to 13 throws and setting it to 12 does nothing. Setting
					// MaterialJobItem to null clears both the reference and the key.
					if (this._MaterialJobItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MaterialJobItemId = value;
					this.SendPropertyChanged("MaterialJobItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJobItem_EntityMaterialJobItemLink", Storage="_MaterialJobItem", ThisKey="MaterialJobItemId", OtherKey="Id", IsForeignKey=true)]
		public MaterialJobItem MaterialJobItem
		{
			get
			{
				return this._MaterialJobItem.Entity;
			}
			set
			{
				MaterialJobItem previousValue = this._MaterialJobItem.Entity;
				// Also runs for an equal value while the reference is untouched, so assigning null
				// on a fresh link marks it assigned and writes null to the key.
				if (((previousValue != value) 
							|| (this._MaterialJobItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before removing from the old item's collection, so a callback
						// from that collection that sets this property to null finds nothing to
						// change.
						this._MaterialJobItem.Entity = null;
						previousValue.EntityMaterialJobItemLinks.Remove(this);
					}
					this._MaterialJobItem.Entity = value;
					if ((value != null))
					{
						// Joins the new item's collection first, then writes the key directly,
						// because the guarded MaterialJobItemId setter would throw at this point.
						value.EntityMaterialJobItemLinks.Add(this);
						this._MaterialJobItemId = value.Id;
					}
					else
					{
						this._MaterialJobItemId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("MaterialJobItem");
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
