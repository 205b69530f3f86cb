/*
 * Maps a dbo.DutyofCareUnsigned row: an optional link to a DutyofCare, a required DocRunTrackerId,
 * an IsSetForEmail flag, a soft-delete flag and creation stamps. The nullable DutyofCareId key and
 * the DutyofCare reference describe the same link. The reference setter updates the key and the
 * parent's DutyofCareUnsigneds collection together, while the key setter only works before the
 * reference is loaded or assigned. Setters ignore unchanged values and wrap each write in
 * PropertyChanging and PropertyChanged notifications for change tracking.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DutyofCareUnsigned")]
	public partial class DutyofCareUnsigned : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single static args object with an empty name, shared by all instances and all
		/// properties for PropertyChanging.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _DutyofCareId;
		
		private EntityRef<DutyofCare> _DutyofCare;
		
		private bool _IsSetForEmail;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private int _DocRunTrackerId;
		
		public DutyofCareUnsigned()
		{
			this._DutyofCare = default(EntityRef<DutyofCare>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyofCareId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DutyofCareId
		{
			get
			{
				return this._DutyofCareId;
			}
			set
			{
				if ((this._DutyofCareId != value))
				{
					// Throws when a DutyofCare is already loaded or assigned, because a new key
					// here would contradict that reference; change the link through DutyofCare
					// instead.
					if (this._DutyofCare.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DutyofCareId = value;
					this.SendPropertyChanged("DutyofCareId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsSetForEmail", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsSetForEmail
		{
			get
			{
				return this._IsSetForEmail;
			}
			set
			{
				if ((this._IsSetForEmail != value))
				{
					this.SendPropertyChanging();
					this._IsSetForEmail = value;
					this.SendPropertyChanged("IsSetForEmail");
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
		
		/// <summary>
		/// DocRunTrackerId is a non-null int column with no reference property here; it starts at 0
		/// on a new object until set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DocRunTrackerId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int DocRunTrackerId
		{
			get
			{
				return this._DocRunTrackerId;
			}
			set
			{
				if ((this._DocRunTrackerId != value))
				{
					this.SendPropertyChanging();
					this._DocRunTrackerId = value;
					this.SendPropertyChanged("DocRunTrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DutyofCare_DutyofCareUnsigned", Storage="_DutyofCare", ThisKey="DutyofCareId", OtherKey="Id", IsForeignKey=true)]
		public DutyofCare DutyofCare
		{
			get
			{
				return this._DutyofCare.Entity;
			}
			set
			{
				DutyofCare previousValue = this._DutyofCare.Entity;
				// Entered when the reference changes, and also on the first assignment even if the
				// new value equals the current null, so that the assignment is recorded.
				if (((previousValue != value) 
							|| (this._DutyofCare.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._DutyofCare.Entity = null;
						previousValue.DutyofCareUnsigneds.Remove(this);
					}
					this._DutyofCare.Entity = value;
					if ((value != null))
					{
						// Example: moving from a DutyofCare with Id 4 to one with Id 7 removes
						// this row from the first parent's DutyofCareUnsigneds, adds it to the
						// second's, and sets DutyofCareId to 7 directly, bypassing the throwing
						// key setter.
						value.DutyofCareUnsigneds.Add(this);
						this._DutyofCareId = value.Id;
					}
					else
					{
						// A null parent leaves the row unlinked, with DutyofCareId null.
						this._DutyofCareId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("DutyofCare");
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
		
		/// <summary>
		/// Each PropertyChanged carries the changed property's name; a setter that links a
		/// reference reports only the reference name, not its key.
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
