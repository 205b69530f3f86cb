/*
 * Maps a row of dbo.SuspensionItem for LINQ to SQL; each row ties a Suspension to a Bin and a
 * ScheduleLegBin for a date. The Suspension link is two-way with Suspension.SuspensionItems, whose
 * callbacks set and clear this item's reference. The Bin and ScheduleLegBin links are one-way and
 * only write the reference and its key. Every key property throws once its reference has been
 * loaded or assigned, so from then on a key changes only through its reference property.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SuspensionItem")]
	public partial class SuspensionItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A shared empty-name args object is used for every PropertyChanging raise.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _BinId;
		
		private System.Nullable<System.DateTime> _Date;
		
		private bool _Deleted;
		
		private System.Nullable<int> _SuspensionId;
		
		private EntityRef<Suspension> _Suspension;
		
		private EntityRef<Bin> _Bin;
		
		private System.Nullable<int> _ScheduleLegBinId;
		
		private EntityRef<ScheduleLegBin> _ScheduleLegBin;
		
		/// <summary>
		/// The references start unloaded and unassigned, so the key setters work until a reference
		/// is assigned.
		/// </summary>
		public SuspensionItem()
		{
			this._Suspension = default(EntityRef<Suspension>);
			this._Bin = default(EntityRef<Bin>);
			this._ScheduleLegBin = default(EntityRef<ScheduleLegBin>);
		}
		
		/// <summary>
		/// This is the identity key, set by the database and read back after insert; until then it
		/// stays at its default.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BinId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BinId
		{
			get
			{
				return this._BinId;
			}
			set
			{
				if ((this._BinId != value))
				{
					// After Bin holds a value, a direct key change would disagree with it, so the
					// setter throws.
					if (this._Bin.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._BinId = value;
					this.SendPropertyChanged("BinId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SuspensionId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SuspensionId
		{
			get
			{
				return this._SuspensionId;
			}
			set
			{
				if ((this._SuspensionId != value))
				{
					// The setter throws once Suspension is loaded or assigned; reassign Suspension
					// instead.
					if (this._Suspension.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SuspensionId = value;
					this.SendPropertyChanged("SuspensionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Suspension_SuspensionItem", Storage="_Suspension", ThisKey="SuspensionId", OtherKey="Id", IsForeignKey=true)]
		public Suspension Suspension
		{
			get
			{
				return this._Suspension.Entity;
			}
			set
			{
				Suspension previousValue = this._Suspension.Entity;
				// A first assignment goes through even if it equals the empty current value, so
				// null marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._Suspension.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove so that the parent's detach
						// callback, which assigns null again, finds nothing to change.
						this._Suspension.Entity = null;
						previousValue.SuspensionItems.Remove(this);
					}
					// The reference is set before Add so that the parent's attach callback, which
					// assigns the same Suspension back, returns without re-adding.
					this._Suspension.Entity = value;
					if ((value != null))
					{
						value.SuspensionItems.Add(this);
						this._SuspensionId = value.Id;
					}
					else
					{
						this._SuspensionId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Suspension");
				}
			}
		}
		
		/// <summary>
		/// This is a one-way link: no collection on Bin is updated. Only the reference and BinId
		/// change, and BinId becomes null when null is assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bin_SuspensionItem", Storage="_Bin", ThisKey="BinId", OtherKey="Id", IsForeignKey=true)]
		public Bin Bin
		{
			get
			{
				return this._Bin.Entity;
			}
			set
			{
				Bin previousValue = this._Bin.Entity;
				if (((previousValue != value) 
							|| (this._Bin.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Bin.Entity = null;
					}
					this._Bin.Entity = value;
					if ((value != null))
					{
						this._BinId = value.Id;
					}
					else
					{
						this._BinId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Bin");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleLegBinId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ScheduleLegBinId
		{
			get
			{
				return this._ScheduleLegBinId;
			}
			set
			{
				if ((this._ScheduleLegBinId != value))
				{
					// Same rule as BinId: the setter throws once ScheduleLegBin has been loaded or
					// assigned.
					if (this._ScheduleLegBin.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ScheduleLegBinId = value;
					this.SendPropertyChanged("ScheduleLegBinId");
				}
			}
		}
		
		/// <summary>
		/// This is also one-way. The setter copies ScheduleLegBin.Id into ScheduleLegBinId, or
		/// null, and leaves the ScheduleLegBin object itself untouched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ScheduleLegBin_SuspensionItem", Storage="_ScheduleLegBin", ThisKey="ScheduleLegBinId", OtherKey="Id", IsForeignKey=true)]
		public ScheduleLegBin ScheduleLegBin
		{
			get
			{
				return this._ScheduleLegBin.Entity;
			}
			set
			{
				ScheduleLegBin previousValue = this._ScheduleLegBin.Entity;
				if (((previousValue != value) 
							|| (this._ScheduleLegBin.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ScheduleLegBin.Entity = null;
					}
					this._ScheduleLegBin.Entity = value;
					if ((value != null))
					{
						this._ScheduleLegBinId = value.Id;
					}
					else
					{
						this._ScheduleLegBinId = default(Nullable<int>);
					}
					this.SendPropertyChanged("ScheduleLegBin");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// This is raised before any field write so a DataContext can save original values. Without
		/// subscribers, nothing happens.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// This is raised after the write and carries the property name.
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
