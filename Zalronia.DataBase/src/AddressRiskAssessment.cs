/*
 * Maps one row of dbo.AddressRiskAssessment to an object for LINQ to SQL, with optional links to
 * an Address row and a RiskIcon row. Every setter follows the same sequence: it does nothing when
 * the value is unchanged, otherwise it raises PropertyChanging, writes the backing field, then
 * raises PropertyChanged with the property name, which is how an attached DataContext tracks
 * edits. Each link is held twice, as a raw id column and as an EntityRef. The reference setters
 * copy the referenced entity's Id into the id field, while the id setters refuse changes once the
 * reference is in use, so the two cannot drift apart.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.AddressRiskAssessment")]
	public partial class AddressRiskAssessment : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty property name is passed on every PropertyChanging,
		/// so listeners learn that the object is about to change but not which property, and no
		/// allocation happens per edit.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _AddressId;
		
		private EntityRef<Address> _Address;
		
		private System.Nullable<System.DateTime> _Created;
		
		private bool _Deleted;
		
		private string _Notes;
		
		private System.Nullable<int> _RiskIconId;
		
		private EntityRef<RiskIcon> _RiskIcon;
		
		public AddressRiskAssessment()
		{
			// Both references start with no loaded or assigned value, which is what lets AddressId
			// and RiskIconId be set directly on a new object until a reference is assigned or
			// loaded.
			this._Address = default(EntityRef<Address>);
			this._RiskIcon = default(EntityRef<RiskIcon>);
		}
		
		/// <summary>
		/// The database assigns Id as an identity on insert, and AutoSync.OnInsert copies the
		/// generated value back into _Id after the insert, so a new object reads 0 until then.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				// Nullable comparison: null to null counts as no change and raises nothing, while
				// 3 to null is a change.
				if ((this._AddressId != value))
				{
					// Once the Address reference has been loaded or assigned, the id may only
					// change through the Address property; writing it directly throws
					// ForeignKeyReferenceAlreadyHasValueException so the id and the reference
					// cannot disagree.
					if (this._Address.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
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
		
		/// <summary>
		/// UpdateCheck.Never on every column here means an update is matched on the primary key
		/// alone, so a concurrent edit of the same row is overwritten rather than detected.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Notes
		{
			get
			{
				return this._Notes;
			}
			set
			{
				if ((this._Notes != value))
				{
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RiskIconId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RiskIconId
		{
			get
			{
				return this._RiskIconId;
			}
			set
			{
				if ((this._RiskIconId != value))
				{
					if (this._RiskIcon.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RiskIconId = value;
					this.SendPropertyChanged("RiskIconId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_AddressRiskAssessment", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				// Reference equality decides whether anything happens, so assigning the same
				// Address instance again raises no events.
				if ((this._Address.Entity != value))
				{
					this.SendPropertyChanging();
					this._Address.Entity = value;
					// The id column follows the assigned entity, e.g. an Address with Id 12 sets
					// AddressId to 12, and null clears it to null; only this side is updated and
					// no collection on Address is touched.
					if ((value != null))
					{
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RiskIcon_AddressRiskAssessment", Storage="_RiskIcon", ThisKey="RiskIconId", OtherKey="Id", IsForeignKey=true)]
		public RiskIcon RiskIcon
		{
			get
			{
				return this._RiskIcon.Entity;
			}
			set
			{
				// The RiskIcon link works the same way as Address: a RiskIcon with Id 5 sets
				// RiskIconId to 5, and null clears it.
				if ((this._RiskIcon.Entity != value))
				{
					this.SendPropertyChanging();
					this._RiskIcon.Entity = value;
					if ((value != null))
					{
						this._RiskIconId = value.Id;
					}
					else
					{
						this._RiskIconId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("RiskIcon");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Shared by all setters and always called before the field write, so a listener can
		/// capture the original state before it changes.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after the write with the public property name, not the backing field name, and a
		/// fresh args object each time.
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
