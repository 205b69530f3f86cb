/*
 * Maps each row of dbo.TradeDisposal to a LINQ to SQL entity that holds a weight, a ticket
 * reference, a creation stamp, a Deleted flag and nullable keys to Outlet, Vehicle, Round and
 * Product, plus an AddressId with no reference property. Setters follow one rule: do nothing on an
 * equal value, otherwise raise PropertyChanging, store the value, then raise PropertyChanged with
 * the property name. Outlet and Vehicle keep both sides in step by removing this object from the
 * old parent's TradeDisposals and adding it to the new parent's, whereas Round and Product only
 * set the key here. The Product reference is keyed by WasteTypeId.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TradeDisposal")]
	public partial class TradeDisposal : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared arguments with an empty name, so a PropertyChanging listener cannot tell which
		/// property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _DisposalOutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _VehicleId;
		
		private EntityRef<Vehicle> _Vehicle;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _NetWeight;
		
		private System.Nullable<int> _RoundId;
		
		private string _TicketReference;
		
		private System.Nullable<int> _WasteTypeId;
		
		private System.Nullable<int> _AddressId;
		
		private bool _Deleted;
		
		private EntityRef<Round> _Round;
		
		private EntityRef<Product> _Product;
		
		/// <summary>
		/// All four references start unloaded and unassigned, which is what lets the raw key
		/// setters run until a reference is read or assigned.
		/// </summary>
		public TradeDisposal()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._Vehicle = default(EntityRef<Vehicle>);
			this._Round = default(EntityRef<Round>);
			this._Product = default(EntityRef<Product>);
		}
		
		/// <summary>
		/// Identity column filled by the database; AutoSync.OnInsert copies the generated value
		/// back after insert, so a new object holds its default of 0 here unless assigned.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisposalOutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DisposalOutletId
		{
			get
			{
				return this._DisposalOutletId;
			}
			set
			{
				if ((this._DisposalOutletId != value))
				{
					// Once Outlet has been loaded or assigned, the key can change only through
					// Outlet; writing DisposalOutletId = 3 at that point throws
					// ForeignKeyReferenceAlreadyHasValueException.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DisposalOutletId = value;
					this.SendPropertyChanged("DisposalOutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VehicleId
		{
			get
			{
				return this._VehicleId;
			}
			set
			{
				if ((this._VehicleId != value))
				{
					// Same guard, tied to the Vehicle reference.
					if (this._Vehicle.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleId = value;
					this.SendPropertyChanged("VehicleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_TradeDisposal", Storage="_Outlet", ThisKey="DisposalOutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// Also runs when nothing has been loaded yet, so setting Outlet to null on a fresh
				// object marks the reference as assigned and clears DisposalOutletId.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so while the old outlet's
						// collection is updated, this object already no longer points at that
						// outlet.
						this._Outlet.Entity = null;
						previousValue.TradeDisposals.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// Added after the reference is set, so the new outlet's collection
						// receives an object that already points back at it; the key then copies
						// value.Id as it stands at this moment.
						value.TradeDisposals.Add(this);
						this._DisposalOutletId = value.Id;
					}
					else
					{
						// A null outlet yields a null key, not 0.
						this._DisposalOutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_TradeDisposal", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
		public Vehicle Vehicle
		{
			get
			{
				return this._Vehicle.Entity;
			}
			set
			{
				Vehicle previousValue = this._Vehicle.Entity;
				// Mirrors the Outlet setter, keeping Vehicle.TradeDisposals and VehicleId in step
				// with the reference.
				if (((previousValue != value) 
							|| (this._Vehicle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Vehicle.Entity = null;
						previousValue.TradeDisposals.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						value.TradeDisposals.Add(this);
						this._VehicleId = value.Id;
					}
					else
					{
						this._VehicleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Vehicle");
				}
			}
		}
		
		/// <summary>
		/// Nullable; nothing in this class fills it, so it stays null unless a caller sets it.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NetWeight", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> NetWeight
		{
			get
			{
				return this._NetWeight;
			}
			set
			{
				if ((this._NetWeight != value))
				{
					this.SendPropertyChanging();
					this._NetWeight = value;
					this.SendPropertyChanged("NetWeight");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketReference", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TicketReference
		{
			get
			{
				return this._TicketReference;
			}
			set
			{
				if ((this._TicketReference != value))
				{
					this.SendPropertyChanging();
					this._TicketReference = value;
					this.SendPropertyChanged("TicketReference");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteTypeId
		{
			get
			{
				return this._WasteTypeId;
			}
			set
			{
				if ((this._WasteTypeId != value))
				{
					// WasteTypeId is the key behind the Product reference, so it is guarded by
					// _Product: after Product is set, writing WasteTypeId throws.
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
				}
			}
		}
		
		/// <summary>
		/// Plain column with no association in this class, so it is never checked against a
		/// reference or derived from one.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		/// <summary>
		/// Non-null bit column; a new object starts with false.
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
		
		/// <summary>
		/// Unlike Outlet and Vehicle, this setter keeps no collection on Round in step; it only
		/// sets the reference and RoundId, and leaves RoundId null when given null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Round_TradeDisposal", Storage="_Round", ThisKey="RoundId", OtherKey="Id", IsForeignKey=true)]
		public Round Round
		{
			get
			{
				return this._Round.Entity;
			}
			set
			{
				Round previousValue = this._Round.Entity;
				if (((previousValue != value) 
							|| (this._Round.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Round.Entity = null;
					}
					this._Round.Entity = value;
					if ((value != null))
					{
						this._RoundId = value.Id;
					}
					else
					{
						this._RoundId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Round");
				}
			}
		}
		
		/// <summary>
		/// Writes the chosen product's Id into WasteTypeId, or null when given null; no collection
		/// on Product is touched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_TradeDisposal", Storage="_Product", ThisKey="WasteTypeId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product.Entity = null;
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						this._WasteTypeId = value.Id;
					}
					else
					{
						this._WasteTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before each store so that listeners run while the previous value is still
		/// present.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new PropertyChangedEventArgs is built per call because it carries the property name,
		/// unlike the shared PropertyChanging arguments.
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
