/*
 * Maps one row of dbo.Payment for LINQ to SQL. A row holds an amount with its date, type, account
 * and status flags, may be tied to a material, RMC, weighbridge or skip job and to a transaction,
 * and owns collections of breakdowns, credit card transactions and ledger activities. Column
 * setters write only on a real change and raise changing before and changed after the write, so a
 * tracking DataContext can keep original values. Each single reference keeps its key column in
 * step, but only SkipJob also updates the other side's Payments collection. The three child
 * collections call back here to set or clear each child's Payment.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Payment")]
	public partial class Payment : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single static args object with an empty name is reused for every changing notice this
		/// payment raises.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// The key is a 64-bit identity, matching the BigInt column.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// This holds the breakdown rows whose PaymentId equals this Id. The constructor wires it
		/// to attach and detach so each breakdown's Payment follows membership.
		/// </summary>
		private EntitySet<PaymentBreakdown> _PaymentBreakdowns;
		
		private System.Nullable<long> _MaterialJobId;
		
		private EntityRef<MaterialJob> _MaterialJob;
		
		private System.Nullable<long> _RMCJobId;
		
		private EntityRef<RMCJob> _RMCJob;
		
		/// <summary>
		/// The five nullable job and transaction keys are independent. Nothing in this class
		/// requires any one of them to be set, or limits how many are set at once.
		/// </summary>
		private System.Nullable<long> _WeighbridgeJobId;
		
		private EntityRef<WeighbridgeJob> _WeighbridgeJob;
		
		private bool _Deleted;
		
		private EntitySet<CreditCardTransaction> _CreditCardTransactions;
		
		private System.Nullable<long> _SkipJobId;
		
		private EntityRef<SkipJob> _SkipJob;
		
		private System.Nullable<long> _TransactionId;
		
		private EntityRef<Transaction> _Transaction;
		
		/// <summary>
		/// The account key is 32-bit while the job keys are 64-bit, following each column's SQL
		/// type.
		/// </summary>
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<System.DateTime> _Date;
		
		private System.Nullable<System.Guid> _Guid;
		
		private System.Nullable<int> _PaymentTypeId;
		
		private string _Reference;
		
		private bool _Success;
		
		private System.Nullable<decimal> _Value;
		
		private bool _Bounced;
		
		private System.Nullable<decimal> _BouncedValue;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _Description;
		
		private string _Name;
		
		private string _Notes;
		
		private bool _PortalCreated;
		
		private System.Nullable<int> _PortalId;
		
		private EntitySet<LedgerActivity> _LedgerActivities;
		
		private EntityRef<Account> _Account;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private EntityRef<PaymentType> _PaymentType;
		
		private System.Nullable<bool> _IsPosted;
		
		/// <summary>
		/// Unassigned EntityRefs leave every key setter free to take a raw value until a reference
		/// is loaded or assigned. Each EntitySet is bound to its attach and detach pair so that Add
		/// and Remove update the child's back-reference.
		/// </summary>
		public Payment()
		{
			this._PaymentType = default(EntityRef<PaymentType>);
			this._PaymentBreakdowns = new EntitySet<PaymentBreakdown>(new Action<PaymentBreakdown>(this.attach_PaymentBreakdowns), new Action<PaymentBreakdown>(this.detach_PaymentBreakdowns));
			this._MaterialJob = default(EntityRef<MaterialJob>);
			this._RMCJob = default(EntityRef<RMCJob>);
			this._WeighbridgeJob = default(EntityRef<WeighbridgeJob>);
			this._CreditCardTransactions = new EntitySet<CreditCardTransaction>(new Action<CreditCardTransaction>(this.attach_CreditCardTransactions), new Action<CreditCardTransaction>(this.detach_CreditCardTransactions));
			this._SkipJob = default(EntityRef<SkipJob>);
			this._Transaction = default(EntityRef<Transaction>);
			this._LedgerActivities = new EntitySet<LedgerActivity>(new Action<LedgerActivity>(this.attach_LedgerActivities), new Action<LedgerActivity>(this.detach_LedgerActivities));
			this._Account = default(EntityRef<Account>);
		}
		
		/// <summary>
		/// The Id is assigned by the database on insert and copied back into the object. It stays 0
		/// until then, so children attached before insert take 0 as their PaymentId.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialJobId
		{
			get
			{
				return this._MaterialJobId;
			}
			set
			{
				// Keys compare as nullable longs, so null to null is no change.
				if ((this._MaterialJobId != value))
				{
					// Changing the key while a MaterialJob is loaded or assigned would make the
					// two disagree, so it throws; set the MaterialJob property instead.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WeighbridgeJobId
		{
			get
			{
				return this._WeighbridgeJobId;
			}
			set
			{
				if ((this._WeighbridgeJobId != value))
				{
					if (this._WeighbridgeJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WeighbridgeJobId = value;
					this.SendPropertyChanged("WeighbridgeJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Payment_PaymentBreakdown", Storage="_PaymentBreakdowns", ThisKey="Id", OtherKey="PaymentId")]
		public EntitySet<PaymentBreakdown> PaymentBreakdowns
		{
			get
			{
				return this._PaymentBreakdowns;
			}
			set
			{
				// Assign fills the existing set from the given breakdowns rather than swapping the
				// set object, so detach and attach run for the rows removed and added.
				this._PaymentBreakdowns.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_Payment", Storage="_MaterialJob", ThisKey="MaterialJobId", OtherKey="Id", IsForeignKey=true)]
		public MaterialJob MaterialJob
		{
			get
			{
				return this._MaterialJob.Entity;
			}
			set
			{
				// Only the inequality test guards this setter. Assigning null when no job was ever
				// set changes nothing and raises no events.
				if ((this._MaterialJob.Entity != value))
				{
					this.SendPropertyChanging();
					// Only this payment's side changes here: the job receives no collection
					// update, and the key is copied from its current Id or reset to null.
					this._MaterialJob.Entity = value;
					if ((value != null))
					{
						this._MaterialJobId = value.Id;
					}
					else
					{
						this._MaterialJobId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("MaterialJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJob_Payment", Storage="_RMCJob", ThisKey="RMCJobId", OtherKey="Id", IsForeignKey=true)]
		public RMCJob RMCJob
		{
			get
			{
				return this._RMCJob.Entity;
			}
			set
			{
				// This follows the same pattern as MaterialJob: the reference and RMCJobId change
				// together, and nothing on the job side is touched.
				if ((this._RMCJob.Entity != value))
				{
					this.SendPropertyChanging();
					this._RMCJob.Entity = value;
					if ((value != null))
					{
						this._RMCJobId = value.Id;
					}
					else
					{
						this._RMCJobId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("RMCJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJob_Payment", Storage="_WeighbridgeJob", ThisKey="WeighbridgeJobId", OtherKey="Id", IsForeignKey=true)]
		public WeighbridgeJob WeighbridgeJob
		{
			get
			{
				return this._WeighbridgeJob.Entity;
			}
			set
			{
				// Assigning a weighbridge job with Id 15 sets WeighbridgeJobId to 15, and
				// assigning null clears it.
				if ((this._WeighbridgeJob.Entity != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeJob.Entity = value;
					if ((value != null))
					{
						this._WeighbridgeJobId = value.Id;
					}
					else
					{
						this._WeighbridgeJobId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("WeighbridgeJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> TransactionId
		{
			get
			{
				return this._TransactionId;
			}
			set
			{
				if ((this._TransactionId != value))
				{
					// A loaded or assigned Transaction locks TransactionId against direct change;
					// the same value is accepted because it never reaches the guard.
					if (this._Transaction.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TransactionId = value;
					this.SendPropertyChanged("TransactionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Transaction_Payment", Storage="_Transaction", ThisKey="TransactionId", OtherKey="Id", IsForeignKey=true)]
		public Transaction Transaction
		{
			get
			{
				return this._Transaction.Entity;
			}
			set
			{
				// Setting this changes only the reference and TransactionId; no Payments list on
				// the transaction is updated here.
				if ((this._Transaction.Entity != value))
				{
					this.SendPropertyChanging();
					this._Transaction.Entity = value;
					if ((value != null))
					{
						this._TransactionId = value.Id;
					}
					else
					{
						this._TransactionId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("Transaction");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Payment_CreditCardTransaction", Storage="_CreditCardTransactions", ThisKey="Id", OtherKey="PaymentId")]
		public EntitySet<CreditCardTransaction> CreditCardTransactions
		{
			get
			{
				return this._CreditCardTransactions;
			}
			set
			{
				this._CreditCardTransactions.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipJobId
		{
			get
			{
				return this._SkipJobId;
			}
			set
			{
				if ((this._SkipJobId != value))
				{
					// Once SkipJob is loaded or assigned, SkipJobId can change only by assigning a
					// different SkipJob.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_Payment", Storage="_SkipJob", ThisKey="SkipJobId", OtherKey="Id", IsForeignKey=true)]
		public SkipJob SkipJob
		{
			get
			{
				return this._SkipJob.Entity;
			}
			set
			{
				SkipJob previousValue = this._SkipJob.Entity;
				// Unlike the other job references, SkipJob also runs on its first assignment even
				// when both sides are null, and it keeps the job's Payments collection in step.
				if (((previousValue != value) 
							|| (this._SkipJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so a callback from the old job's
						// Payments that sets this property to null finds nothing left to do.
						this._SkipJob.Entity = null;
						previousValue.Payments.Remove(this);
					}
					this._SkipJob.Entity = value;
					if ((value != null))
					{
						// The payment joins the new job's Payments first, and SkipJobId is then
						// set from that job's Id.
						value.Payments.Add(this);
						this._SkipJobId = value.Id;
					}
					else
					{
						this._SkipJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				if ((this._AccountId != value))
				{
					// AccountId locks once Account holds a loaded or assigned value, following the
					// same rule as the job keys.
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Guid", DbType="UniqueIdentifier", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.Guid> Guid
		{
			get
			{
				return this._Guid;
			}
			set
			{
				// This is a nullable Guid column. An unset value is null, which differs from
				// Guid.Empty, so moving between the two raises events.
				if ((this._Guid != value))
				{
					this.SendPropertyChanging();
					this._Guid = value;
					this.SendPropertyChanged("Guid");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PaymentTypeId
		{
			get
			{
				return this._PaymentTypeId;
			}
			set
			{
				if ((this._PaymentTypeId != value))
				{
					if (this._PaymentType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PaymentTypeId = value;
					this.SendPropertyChanged("PaymentTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reference", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Reference
		{
			get
			{
				return this._Reference;
			}
			set
			{
				// String comparison is by value: the same text raises nothing, and null versus an
				// empty string counts as a change.
				if ((this._Reference != value))
				{
					this.SendPropertyChanging();
					this._Reference = value;
					this.SendPropertyChanged("Reference");
				}
			}
		}
		
		/// <summary>
		/// This is a non-nullable bit, so a new payment starts with Success false until it is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Success", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Success
		{
			get
			{
				return this._Success;
			}
			set
			{
				if ((this._Success != value))
				{
					this.SendPropertyChanging();
					this._Success = value;
					this.SendPropertyChanged("Success");
				}
			}
		}
		
		/// <summary>
		/// The column keeps two decimal places. Null means no amount has been recorded, which is
		/// different from a zero amount.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Bounced and BouncedValue are separate columns; the code links neither one to Value or to
		/// the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Bounced", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Bounced
		{
			get
			{
				return this._Bounced;
			}
			set
			{
				if ((this._Bounced != value))
				{
					this.SendPropertyChanging();
					this._Bounced = value;
					this.SendPropertyChanged("Bounced");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BouncedValue", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> BouncedValue
		{
			get
			{
				return this._BouncedValue;
			}
			set
			{
				if ((this._BouncedValue != value))
				{
					this.SendPropertyChanging();
					this._BouncedValue = value;
					this.SendPropertyChanged("BouncedValue");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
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
		
		/// <summary>
		/// The value is stored as a non-nullable bit, so a new payment starts with PortalCreated
		/// false. PortalId beside it is a plain key with no reference or guard.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PortalId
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Payment_LedgerActivity", Storage="_LedgerActivities", ThisKey="Id", OtherKey="PaymentId")]
		public EntitySet<LedgerActivity> LedgerActivities
		{
			get
			{
				return this._LedgerActivities;
			}
			set
			{
				// The ledger activities set is filled in place, which fires attach and detach, and
				// those callbacks set or clear each activity's Payment.
				this._LedgerActivities.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Payment", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				// The first assignment is always applied so that the reference becomes marked,
				// after which AccountId can no longer be written directly.
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The previous account is only dropped from the reference; no collection
						// on the account is changed here.
						this._Account.Entity = null;
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						// An account whose Id is 12 gives AccountId 12, and null resets the key to
						// null.
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PaymentType_Payment", Storage="_PaymentType", ThisKey="PaymentTypeId", OtherKey="Id", IsForeignKey=true)]
		public PaymentType PaymentType
		{
			get
			{
				return this._PaymentType.Entity;
			}
			set
			{
				PaymentType previousValue = this._PaymentType.Entity;
				// PaymentType follows the Account pattern: the first assignment is forced through,
				// only the reference and PaymentTypeId change, and nothing on the type side is
				// touched.
				if (((previousValue != value) 
							|| (this._PaymentType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._PaymentType.Entity = null;
					}
					this._PaymentType.Entity = value;
					if ((value != null))
					{
						this._PaymentTypeId = value.Id;
					}
					else
					{
						this._PaymentTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("PaymentType");
				}
			}
		}
		
		/// <summary>
		/// This nullable bit has three states: null, false and true. A new payment starts at null,
		/// and null to false counts as a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsPosted", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> IsPosted
		{
			get
			{
				return this._IsPosted;
			}
			set
			{
				if ((this._IsPosted != value))
				{
					this.SendPropertyChanging();
					this._IsPosted = value;
					this.SendPropertyChanged("IsPosted");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before every field write so a tracking context can record original values. It
		/// does nothing when no handler is attached.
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
		/// Runs for each breakdown added to PaymentBreakdowns. It raises changing on this payment,
		/// then hands the breakdown a reference back to it.
		/// </summary>
		private void attach_PaymentBreakdowns(PaymentBreakdown entity)
		{
			this.SendPropertyChanging();
			entity.Payment = this;
		}
		
		/// <summary>
		/// Runs for each breakdown removed from the set. It raises changing and then clears the
		/// breakdown's Payment.
		/// </summary>
		private void detach_PaymentBreakdowns(PaymentBreakdown entity)
		{
			this.SendPropertyChanging();
			entity.Payment = null;
		}
		
		/// <summary>
		/// Runs when a credit card transaction joins the set, pointing its Payment at this payment
		/// after the changing notice.
		/// </summary>
		private void attach_CreditCardTransactions(CreditCardTransaction entity)
		{
			this.SendPropertyChanging();
			entity.Payment = this;
		}
		
		private void detach_CreditCardTransactions(CreditCardTransaction entity)
		{
			this.SendPropertyChanging();
			entity.Payment = null;
		}
		
		/// <summary>
		/// Runs for ledger activities in the same way: changing is raised on the payment first, and
		/// then the activity's Payment is set to this payment.
		/// </summary>
		private void attach_LedgerActivities(LedgerActivity entity)
		{
			this.SendPropertyChanging();
			entity.Payment = this;
		}
		
		/// <summary>
		/// Removing an activity from LedgerActivities clears its Payment after raising changing on
		/// this payment.
		/// </summary>
		private void detach_LedgerActivities(LedgerActivity entity)
		{
			this.SendPropertyChanging();
			entity.Payment = null;
		}
	}
}
