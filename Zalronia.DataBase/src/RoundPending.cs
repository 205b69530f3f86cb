/*
 * Maps one row of the dbo.RoundPending table for LINQ to SQL and reports every property change to
 * its change tracker. Each setter compares the new value with the stored one and, only when they
 * differ, raises PropertyChanging before writing the field and PropertyChanged after it. Two
 * foreign keys, RoundTemplateId and CollectionId, are each paired with an EntityRef. The
 * association setters keep each reference and its key in step, and the key setters refuse a change
 * once the reference holds a value. The plain RoundId column has no such pairing.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RoundPending")]
	public partial class RoundPending : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is reused for every PropertyChanging
		/// event, so listeners learn that something is about to change but not which property, and
		/// no arguments object is allocated per set.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _RoundTemplateId;
		
		private EntityRef<RoundTemplate> _RoundTemplate;
		
		private System.Nullable<System.DateTime> _Date;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _Scheduled;
		
		private System.Nullable<long> _CollectionId;
		
		private EntityRef<Collection> _Collection;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _RoundId;
		
		public RoundPending()
		{
			// A default EntityRef holds no entity and reports HasLoadedOrAssignedValue as false,
			// which is what lets the key setters below accept a key until a reference is loaded or
			// assigned.
			this._RoundTemplate = default(EntityRef<RoundTemplate>);
			this._Collection = default(EntityRef<Collection>);
		}
		
		/// <summary>
		/// The database fills this identity key: IsDbGenerated keeps it out of inserts and
		/// AutoSync.OnInsert reads the new value back afterwards, while UpdateCheck.Never leaves it
		/// out of the concurrency check on update.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTemplateId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundTemplateId
		{
			get
			{
				return this._RoundTemplateId;
			}
			set
			{
				// Nullable comparison is lifted, so null to null counts as no change and raises
				// nothing, while null to 5 counts as a change.
				if ((this._RoundTemplateId != value))
				{
					// Once the RoundTemplate reference has been loaded or assigned, the key can
					// only change through that reference; a direct write throws
					// ForeignKeyReferenceAlreadyHasValueException instead of letting key and
					// reference disagree.
					if (this._RoundTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RoundTemplateId = value;
					this.SendPropertyChanged("RoundTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_RoundPending", Storage="_RoundTemplate", ThisKey="RoundTemplateId", OtherKey="Id", IsForeignKey=true)]
		public RoundTemplate RoundTemplate
		{
			get
			{
				return this._RoundTemplate.Entity;
			}
			set
			{
				RoundTemplate previousValue = this._RoundTemplate.Entity;
				// Runs when the template actually changes, and also when the reference was never
				// loaded or assigned, so assigning null to a fresh entity still marks the
				// reference as assigned.
				if (((previousValue != value) 
							|| (this._RoundTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing the reference before removing this row from the old template's
						// RoundPendings means a callback that sets this property back to null
						// during Remove finds nothing to change and stops at the guard above.
						this._RoundTemplate.Entity = null;
						previousValue.RoundPendings.Remove(this);
					}
					this._RoundTemplate.Entity = value;
					if ((value != null))
					{
						// Example: moving from template A to template B removes this row from
						// A.RoundPendings, adds it to B.RoundPendings and copies B.Id into
						// RoundTemplateId, so the key, the reference and both lists agree.
						value.RoundPendings.Add(this);
						this._RoundTemplateId = value.Id;
					}
					else
					{
						// Assigning null clears the key as well, leaving the row with no template.
						this._RoundTemplateId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("RoundTemplate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Date", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Scheduled", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Scheduled
		{
			get
			{
				return this._Scheduled;
			}
			set
			{
				if ((this._Scheduled != value))
				{
					this.SendPropertyChanging();
					this._Scheduled = value;
					this.SendPropertyChanged("Scheduled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> CollectionId
		{
			get
			{
				return this._CollectionId;
			}
			set
			{
				if ((this._CollectionId != value))
				{
					// Same rule as RoundTemplateId: once the Collection reference is loaded or
					// assigned, CollectionId cannot be written directly.
					if (this._Collection.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CollectionId = value;
					this.SendPropertyChanged("CollectionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Collection_RoundPending", Storage="_Collection", ThisKey="CollectionId", OtherKey="Id", IsForeignKey=true)]
		public Collection Collection
		{
			get
			{
				return this._Collection.Entity;
			}
			set
			{
				Collection previousValue = this._Collection.Entity;
				if (((previousValue != value) 
							|| (this._Collection.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// This setter changes only this row's reference and its CollectionId; example:
					// assigning a Collection whose Id is 42 sets CollectionId to 42, and assigning
					// null sets it to null.
					if ((previousValue != null))
					{
						this._Collection.Entity = null;
					}
					this._Collection.Entity = value;
					if ((value != null))
					{
						this._CollectionId = value.Id;
					}
					else
					{
						this._CollectionId = default(Nullable<long>);
					}
					this.SendPropertyChanged("Collection");
				}
			}
		}
		
		/// <summary>
		/// Created has no UpdateCheck setting, so it takes part in the optimistic concurrency check
		/// on update, as does CreatedBy below, while the other columns here are marked
		/// UpdateCheck.Never.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime")]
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
		
		/// <summary>
		/// The 50-character limit belongs to the column and is not checked by this setter;
		/// LastModifiedBy below is NVarChar(MAX).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(50)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundId
		{
			get
			{
				return this._RoundId;
			}
			set
			{
				if ((this._RoundId != value))
				{
					this.SendPropertyChanging();
					this._RoundId = value;
					this.SendPropertyChanged("RoundId");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before each field is written, so a tracker listening here can record the original
		/// values first.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called after the write with the property's name; a new arguments object is built for
		/// each call.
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
