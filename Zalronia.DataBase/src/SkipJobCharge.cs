/*
 * Maps rows of dbo.SkipJobCharge to LINQ to SQL objects. Each row links to one SkipJob and one
 * SkipOrderCharge through non-null keys, and optionally to one Permit through PermitId. It also
 * exposes the Permit rows whose SkipJobChargeId points back at it. Every setter that changes a
 * value raises PropertyChanging before the write and PropertyChanged after it, which is how a
 * tracking DataContext notices edits. Each foreign key is held twice, as an id field and as an
 * EntityRef. The association setters copy the parent's Id into the id field, and the id setters
 * refuse to run once the EntityRef has been loaded or assigned.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SkipJobCharge")]
	public partial class SkipJobCharge : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One instance with an empty property name, shared by all charges, so the notice sent
		/// before every write names no property and allocates nothing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<int> _PermitId;
		
		private EntityRef<Permit> _Permit;
		
		/// <summary>
		/// Permits that point at this row through their SkipJobChargeId. This relation is separate
		/// from _Permit, which is the one Permit this row points at through PermitId.
		/// </summary>
		private EntitySet<Permit> _Permits;
		
		private long _SkipOrderChargeId;
		
		private EntityRef<SkipOrderCharge> _SkipOrderCharge;
		
		private bool _Deleted;
		
		private long _SkipJobId;
		
		private EntityRef<SkipJob> _SkipJob;
		
		private string _CustOrderNo;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<decimal> _OverrideQty;
		
		private System.Nullable<decimal> _PPU;
		
		private bool _PortalCreated;
		
		private System.Nullable<long> _PortalId;
		
		private string _Ref;
		
		private System.Nullable<decimal> _CHPPU;
		
		public SkipJobCharge()
		{
			this._Permit = default(EntityRef<Permit>);
			// The set is given attach_Permits and detach_Permits, so adding or removing a Permit
			// also sets or clears that Permit's SkipJobCharge. The EntityRefs start at their
			// default, with nothing loaded or assigned.
			this._Permits = new EntitySet<Permit>(new Action<Permit>(this.attach_Permits), new Action<Permit>(this.detach_Permits));
			this._SkipOrderCharge = default(EntityRef<SkipOrderCharge>);
			this._SkipJob = default(EntityRef<SkipJob>);
		}
		
		/// <summary>
		/// The database identity supplies this value, and AutoSync.OnInsert reads it back after
		/// insert. Until then it is 0, so anything that copies this Id before the charge is saved
		/// copies 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PermitId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PermitId
		{
			get
			{
				return this._PermitId;
			}
			set
			{
				if ((this._PermitId != value))
				{
					// Once _Permit has been loaded or assigned, the key can only change through
					// Permit, which keeps both in step, so this throws
					// ForeignKeyReferenceAlreadyHasValueException instead. Setting the value it
					// already has never reaches this check.
					if (this._Permit.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PermitId = value;
					this.SendPropertyChanged("PermitId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderChargeId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long SkipOrderChargeId
		{
			get
			{
				return this._SkipOrderChargeId;
			}
			set
			{
				if ((this._SkipOrderChargeId != value))
				{
					if (this._SkipOrderCharge.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SkipOrderChargeId = value;
					this.SendPropertyChanged("SkipOrderChargeId");
				}
			}
		}
		
		/// <summary>
		/// On a charge attached to a DataContext with deferred loading, reading Permit may query
		/// the referenced row on first access. The setter reads the old value first, so assigning
		/// can query as well.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Permit_SkipJobCharge", Storage="_Permit", ThisKey="PermitId", OtherKey="Id", IsForeignKey=true)]
		public Permit Permit
		{
			get
			{
				return this._Permit.Entity;
			}
			set
			{
				Permit previousValue = this._Permit.Entity;
				// The second test lets a first null assignment run even when nothing changes. On a
				// new charge, Permit = null marks _Permit as assigned and sets PermitId to null,
				// so a later PermitId = 5 throws.
				if (((previousValue != value) 
							|| (this._Permit.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old Permit's collection is changed.
						// If removal calls back into this setter with null, the test above then
						// finds nothing to do.
						this._Permit.Entity = null;
						previousValue.SkipJobCharges.Remove(this);
					}
					this._Permit.Entity = value;
					if ((value != null))
					{
						// The charge joins the new Permit's collection only after _Permit already
						// holds it, so a call back finds no change. PermitId takes value.Id as it
						// is at this moment.
						value.SkipJobCharges.Add(this);
						this._PermitId = value.Id;
					}
					else
					{
						this._PermitId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Permit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJobCharge_Permit", Storage="_Permits", ThisKey="Id", OtherKey="SkipJobChargeId")]
		public EntitySet<Permit> Permits
		{
			get
			{
				return this._Permits;
			}
			set
			{
				this._Permits.Assign(value);
			}
		}
		
		/// <summary>
		/// Only this side changes: no collection on SkipOrderCharge is updated. The test has no
		/// HasLoadedOrAssignedValue clause, so on a new charge, SkipOrderCharge = null raises no
		/// events and leaves SkipOrderChargeId as it was.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrderCharge_SkipJobCharge", Storage="_SkipOrderCharge", ThisKey="SkipOrderChargeId", OtherKey="Id", IsForeignKey=true)]
		public SkipOrderCharge SkipOrderCharge
		{
			get
			{
				return this._SkipOrderCharge.Entity;
			}
			set
			{
				if ((this._SkipOrderCharge.Entity != value))
				{
					this.SendPropertyChanging();
					this._SkipOrderCharge.Entity = value;
					if ((value != null))
					{
						this._SkipOrderChargeId = value.Id;
					}
					else
					{
						// The key column is NOT NULL, so clearing the reference writes 0 rather
						// than null.
						this._SkipOrderChargeId = default(long);
					}
					this.SendPropertyChanged("SkipOrderCharge");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipJobId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long SkipJobId
		{
			get
			{
				return this._SkipJobId;
			}
			set
			{
				if ((this._SkipJobId != value))
				{
					if (this._SkipJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SkipJobId = value;
					this.SendPropertyChanged("SkipJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_SkipJobCharge", Storage="_SkipJob", ThisKey="SkipJobId", OtherKey="Id", IsForeignKey=true)]
		public SkipJob SkipJob
		{
			get
			{
				return this._SkipJob.Entity;
			}
			set
			{
				SkipJob previousValue = this._SkipJob.Entity;
				if (((previousValue != value) 
							|| (this._SkipJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipJob.Entity = null;
						previousValue.SkipJobCharges.Remove(this);
					}
					this._SkipJob.Entity = value;
					if ((value != null))
					{
						value.SkipJobCharges.Add(this);
						this._SkipJobId = value.Id;
					}
					else
					{
						// For example, a charge with SkipJobId 42 that is set to SkipJob = null
						// leaves the old job's SkipJobCharges and ends with SkipJobId 0.
						this._SkipJobId = default(long);
					}
					this.SendPropertyChanged("SkipJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustOrderNo
		{
			get
			{
				return this._CustOrderNo;
			}
			set
			{
				if ((this._CustOrderNo != value))
				{
					this.SendPropertyChanging();
					this._CustOrderNo = value;
					this.SendPropertyChanged("CustOrderNo");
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
		
		/// <summary>
		/// OverrideQty, PPU and CHPPU are nullable Decimal(18,2), so null stays distinct from 0.
		/// Because 1.0m == 1.00m in C#, setting 1.00 over 1.0 raises nothing and keeps the old
		/// scale.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OverrideQty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OverrideQty
		{
			get
			{
				return this._OverrideQty;
			}
			set
			{
				if ((this._OverrideQty != value))
				{
					this.SendPropertyChanging();
					this._OverrideQty = value;
					this.SendPropertyChanged("OverrideQty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PPU", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PPU
		{
			get
			{
				return this._PPU;
			}
			set
			{
				if ((this._PPU != value))
				{
					this.SendPropertyChanging();
					this._PPU = value;
					this.SendPropertyChanged("PPU");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalCreated", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PortalCreated
		{
			get
			{
				return this._PortalCreated;
			}
			set
			{
				if ((this._PortalCreated != value))
				{
					this.SendPropertyChanging();
					this._PortalCreated = value;
					this.SendPropertyChanged("PortalCreated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PortalId
		{
			get
			{
				return this._PortalId;
			}
			set
			{
				if ((this._PortalId != value))
				{
					this.SendPropertyChanging();
					this._PortalId = value;
					this.SendPropertyChanged("PortalId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Ref
		{
			get
			{
				return this._Ref;
			}
			set
			{
				if ((this._Ref != value))
				{
					this.SendPropertyChanging();
					this._Ref = value;
					this.SendPropertyChanged("Ref");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHPPU", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHPPU
		{
			get
			{
				return this._CHPPU;
			}
			set
			{
				if ((this._CHPPU != value))
				{
					this.SendPropertyChanging();
					this._CHPPU = value;
					this.SendPropertyChanged("CHPPU");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Runs before every write. A tracking DataContext listens here to record original values,
		/// so a field written without this call would not be seen at submit.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new arguments on each call. Association setters pass the association name,
		/// such as "SkipJob", even though the id field changes too.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Run by _Permits when a Permit joins the set, including through Assign. It raises this
		/// charge's changing notice, then hands the link to the Permit's SkipJobCharge.
		/// </summary>
		private void attach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.SkipJobCharge = this;
		}
		
		/// <summary>
		/// Run when a Permit leaves the set; clearing its SkipJobCharge drops that Permit's link to
		/// this row.
		/// </summary>
		private void detach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.SkipJobCharge = null;
		}
	}
}
