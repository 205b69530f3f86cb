/*
 * Maps rows of dbo.WasteOperationCode to a tracked entity that, besides its own columns, is the
 * one side of three one-to-many links. EWCCodes holds the codes whose DisposalOperationCodeId
 * points here, EWCCodes1 those whose RecoveryOperationCodeId points here, and HazJobItems the
 * items whose TreatmentMethodId points here. Each EntitySet is built with attach and detach
 * callbacks that set or clear the back reference on the child, so adding to or removing from a
 * collection also moves the child's own reference. Column setters follow the pattern of changing
 * notice, write, changed notice.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WasteOperationCode")]
	public partial class WasteOperationCode : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Two sets of the same type are needed because EWCCode carries two separate keys into this
		/// table. The set without a suffix follows the disposal key; EWCCodes1 follows the recovery
		/// key.
		/// </summary>
		private EntitySet<EWCCode> _EWCCodes;
		
		private EntitySet<EWCCode> _EWCCodes1;
		
		private EntitySet<HazJobItem> _HazJobItems;
		
		private string _Code;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _IncInEA;
		
		private bool _IncInNIEA;
		
		private bool _IncInNRW;
		
		private string _Description;
		
		private string _ExtraDescription;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		public WasteOperationCode()
		{
			// The callbacks are wired before any item can be added, since EntitySet calls them on
			// every add and remove. Each set drives a different back reference on EWCCode:
			// WasteOperationCode for the first, WasteOperationCode1 for the second.
			this._EWCCodes = new EntitySet<EWCCode>(new Action<EWCCode>(this.attach_EWCCodes), new Action<EWCCode>(this.detach_EWCCodes));
			this._EWCCodes1 = new EntitySet<EWCCode>(new Action<EWCCode>(this.attach_EWCCodes1), new Action<EWCCode>(this.detach_EWCCodes1));
			this._HazJobItems = new EntitySet<HazJobItem>(new Action<HazJobItem>(this.attach_HazJobItems), new Action<HazJobItem>(this.detach_HazJobItems));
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WasteOperationCode_EWCCode", Storage="_EWCCodes", ThisKey="Id", OtherKey="DisposalOperationCodeId")]
		public EntitySet<EWCCode> EWCCodes
		{
			get
			{
				return this._EWCCodes;
			}
			set
			{
				// Assign replaces the contents of the existing set with the given items rather
				// than swapping the set object. As a result, detach runs for items that leave and
				// attach for items that arrive.
				this._EWCCodes.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WasteOperationCode_EWCCode1", Storage="_EWCCodes1", ThisKey="Id", OtherKey="RecoveryOperationCodeId")]
		public EntitySet<EWCCode> EWCCodes1
		{
			get
			{
				return this._EWCCodes1;
			}
			set
			{
				this._EWCCodes1.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WasteOperationCode_HazJobItem", Storage="_HazJobItems", ThisKey="Id", OtherKey="TreatmentMethodId")]
		public EntitySet<HazJobItem> HazJobItems
		{
			get
			{
				return this._HazJobItems;
			}
			set
			{
				this._HazJobItems.Assign(value);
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
		
		/// <summary>
		/// Three independent Bit NOT NULL flags. A new object starts with all three false, because
		/// the constructor leaves them at their defaults.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncInEA", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IncInEA
		{
			get
			{
				return this._IncInEA;
			}
			set
			{
				if ((this._IncInEA != value))
				{
					this.SendPropertyChanging();
					this._IncInEA = value;
					this.SendPropertyChanged("IncInEA");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncInNIEA", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IncInNIEA
		{
			get
			{
				return this._IncInNIEA;
			}
			set
			{
				if ((this._IncInNIEA != value))
				{
					this.SendPropertyChanging();
					this._IncInNIEA = value;
					this.SendPropertyChanged("IncInNIEA");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncInNRW", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IncInNRW
		{
			get
			{
				return this._IncInNRW;
			}
			set
			{
				if ((this._IncInNRW != value))
				{
					this.SendPropertyChanging();
					this._IncInNRW = value;
					this.SendPropertyChanged("IncInNRW");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtraDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExtraDescription
		{
			get
			{
				return this._ExtraDescription;
			}
			set
			{
				if ((this._ExtraDescription != value))
				{
					this.SendPropertyChanging();
					this._ExtraDescription = value;
					this.SendPropertyChanged("ExtraDescription");
				}
			}
		}
		
		/// <summary>
		/// Nothing in this class stamps LastModified or LastModifiedBy; they change only when a
		/// caller sets them.
		/// </summary>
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before every field write and by each attach or detach callback, so membership
		/// changes also mark this object as changing.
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
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when an EWCCode is added to EWCCodes. It first announces this object as changing,
		/// then points the child's WasteOperationCode reference here, so the child's disposal link
		/// matches the set it joined.
		/// </summary>
		private void attach_EWCCodes(EWCCode entity)
		{
			this.SendPropertyChanging();
			entity.WasteOperationCode = this;
		}
		
		/// <summary>
		/// Runs on removal from EWCCodes and clears only the disposal reference. A child that also
		/// sits in EWCCodes1 keeps its recovery link.
		/// </summary>
		private void detach_EWCCodes(EWCCode entity)
		{
			this.SendPropertyChanging();
			entity.WasteOperationCode = null;
		}
		
		/// <summary>
		/// Mirrors attach_EWCCodes for the recovery link, setting WasteOperationCode1 instead of
		/// WasteOperationCode.
		/// </summary>
		private void attach_EWCCodes1(EWCCode entity)
		{
			this.SendPropertyChanging();
			entity.WasteOperationCode1 = this;
		}
		
		/// <summary>
		/// Clears only WasteOperationCode1, leaving the child's disposal reference as it was.
		/// </summary>
		private void detach_EWCCodes1(EWCCode entity)
		{
			this.SendPropertyChanging();
			entity.WasteOperationCode1 = null;
		}
		
		/// <summary>
		/// Runs when a HazJobItem is added to HazJobItems and points its WasteOperationCode
		/// reference here. The detach callback below sets it to null on removal.
		/// </summary>
		private void attach_HazJobItems(HazJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WasteOperationCode = this;
		}
		
		private void detach_HazJobItems(HazJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WasteOperationCode = null;
		}
	}
}
