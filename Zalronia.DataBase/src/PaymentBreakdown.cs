/*
 * Maps one row of dbo.PaymentBreakdown to an object for LINQ to SQL. The row is a Money amount
 * tied to a required Payment and optionally to a Collection, a MaterialJob and an RMCJob. Each of
 * the four links is held twice, as a key column and as an EntityRef. The reference setters keep
 * the two in step, adding this row to the new parent's PaymentBreakdowns and removing it from the
 * old one. A key can be written directly only while its reference is neither loaded nor assigned.
 * Setters skip equal values and otherwise raise PropertyChanging, write the field and raise
 * PropertyChanged, so listeners can see the state before and after each write.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PaymentBreakdown")]
	public class PaymentBreakdown : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name serves every changing notice, so writes
		/// allocate nothing for it and listeners are not told which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private long _PaymentId;
		
		private System.Nullable<decimal> _Value;
		
		private System.Nullable<long> _MaterialJobId;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private System.Nullable<long> _CollectionId;
		
		private System.Nullable<long> _RMCJobId;
		
		private EntityRef<Collection> _Collection;
		
		private EntityRef<MaterialJob> _MaterialJob;
		
		private EntityRef<Payment> _Payment;
		
		private EntityRef<RMCJob> _RMCJob;
		
		/// <summary>
		/// All four references start empty with HasLoadedOrAssignedValue false, which leaves the
		/// matching key setters free to accept direct writes.
		/// </summary>
		public PaymentBreakdown()
		{
			this._Collection = default(EntityRef<Collection>);
			this._MaterialJob = default(EntityRef<MaterialJob>);
			this._Payment = default(EntityRef<Payment>);
			this._RMCJob = default(EntityRef<RMCJob>);
		}
		
		/// <summary>
		/// BigInt identity generated by the database and copied back into _Id after insert by
		/// AutoSync.OnInsert, so a new breakdown reads 0 until it is saved. UpdateCheck.Never on
		/// every column keeps all of them out of the concurrency check on update.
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
		
		/// <summary>
		/// Unlike the optional keys, this one is a plain long for a NOT NULL column, so a payment
		/// that was never set reads as 0 rather than null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long PaymentId
		{
			get
			{
				return this._PaymentId;
			}
			set
			{
				if ((this._PaymentId != value))
				{
					// Once the Payment reference is loaded or assigned, changing the key directly
					// throws ForeignKeyReferenceAlreadyHasValueException; the Payment property
					// must be used so that key and reference cannot disagree.
					if (this._Payment.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PaymentId = value;
					this.SendPropertyChanged("PaymentId");
				}
			}
		}
		
		/// <summary>
		/// Nullable decimal stored as Money. Null and 0 compare as different here, so switching
		/// between them raises both events and records a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this.SendPropertyChanging();
					this._Value = value;
					this.SendPropertyChanged("Value");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialJobId
		{
			get
			{
				return this._MaterialJobId;
			}
			set
			{
				if ((this._MaterialJobId != value))
				{
					// Same guard as PaymentId, tied to the MaterialJob reference.
					if (this._MaterialJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MaterialJobId = value;
					this.SendPropertyChanged("MaterialJobId");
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
					// Same guard, tied to the Collection reference.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> RMCJobId
		{
			get
			{
				return this._RMCJobId;
			}
			set
			{
				if ((this._RMCJobId != value))
				{
					// Same guard, tied to the RMCJob reference.
					if (this._RMCJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RMCJobId = value;
					this.SendPropertyChanged("RMCJobId");
				}
			}
		}
		
		/// <summary>
		/// Each optional link is handled independently, and nothing in this class limits how many
		/// of Collection, MaterialJob and RMCJob are set at once.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Collection_PaymentBreakdown", Storage="_Collection", ThisKey="CollectionId", OtherKey="Id", IsForeignKey=true)]
		public Collection Collection
		{
			get
			{
				return this._Collection.Entity;
			}
			set
			{
				Collection previousValue = this._Collection.Entity;
				// Runs for a different value, or for any value while the reference was never
				// loaded or assigned. Setting null on a new breakdown therefore still marks the
				// reference as assigned, and later direct writes to CollectionId throw.
				if (((previousValue != value) 
							|| (this._Collection.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// The old collection is detached first: the reference is emptied, then this
					// row leaves that collection's PaymentBreakdowns.
					if ((previousValue != null))
					{
						this._Collection.Entity = null;
						previousValue.PaymentBreakdowns.Remove(this);
					}
					this._Collection.Entity = value;
					if ((value != null))
					{
						value.PaymentBreakdowns.Add(this);
						// The key is written to the field, not through CollectionId, whose guard
						// would now throw because the reference is assigned. The Id is read once,
						// at assignment. A collection with Id 15 sets _CollectionId to 15, and
						// null clears it to null.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_PaymentBreakdown", Storage="_MaterialJob", ThisKey="MaterialJobId", OtherKey="Id", IsForeignKey=true)]
		public MaterialJob MaterialJob
		{
			get
			{
				return this._MaterialJob.Entity;
			}
			set
			{
				// Same steps as the Collection setter, moving this row between material jobs'
				// PaymentBreakdowns and copying the job Id into _MaterialJobId, or null when
				// cleared.
				MaterialJob previousValue = this._MaterialJob.Entity;
				if (((previousValue != value) 
							|| (this._MaterialJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._MaterialJob.Entity = null;
						previousValue.PaymentBreakdowns.Remove(this);
					}
					this._MaterialJob.Entity = value;
					if ((value != null))
					{
						value.PaymentBreakdowns.Add(this);
						this._MaterialJobId = value.Id;
					}
					else
					{
						this._MaterialJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("MaterialJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Payment_PaymentBreakdown", Storage="_Payment", ThisKey="PaymentId", OtherKey="Id", IsForeignKey=true)]
		public Payment Payment
		{
			get
			{
				return this._Payment.Entity;
			}
			set
			{
				Payment previousValue = this._Payment.Entity;
				if (((previousValue != value) 
							|| (this._Payment.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Payment.Entity = null;
						previousValue.PaymentBreakdowns.Remove(this);
					}
					this._Payment.Entity = value;
					if ((value != null))
					{
						value.PaymentBreakdowns.Add(this);
						// A payment whose Id is 42 sets _PaymentId to 42, written to the field to
						// bypass the PaymentId guard.
						this._PaymentId = value.Id;
					}
					else
					{
						// With no payment, the non-nullable key falls back to default(long), so
						// PaymentId then reads 0 instead of null.
						this._PaymentId = default(long);
					}
					this.SendPropertyChanged("Payment");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJob_PaymentBreakdown", Storage="_RMCJob", ThisKey="RMCJobId", OtherKey="Id", IsForeignKey=true)]
		public RMCJob RMCJob
		{
			get
			{
				return this._RMCJob.Entity;
			}
			set
			{
				// Same steps as the Collection setter for the RMCJob link, with _RMCJobId taking
				// the job Id or null.
				RMCJob previousValue = this._RMCJob.Entity;
				if (((previousValue != value) 
							|| (this._RMCJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCJob.Entity = null;
						previousValue.PaymentBreakdowns.Remove(this);
					}
					this._RMCJob.Entity = value;
					if ((value != null))
					{
						value.PaymentBreakdowns.Add(this);
						this._RMCJobId = value.Id;
					}
					else
					{
						this._RMCJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("RMCJob");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before each field write; with no subscribers the call does nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds a fresh argument object per call, carrying the name of the property that changed,
		/// including the association names such as "Payment".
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
#pragma warning restore 1591
