/*
 * Maps dbo.HazOrderItem rows for LINQ to SQL: pricing and quantity decimals, flags, notes, audit
 * stamps and many nullable ids, seven of which are paired with an object reference. For Outlet,
 * EWCCode, HazOrder and UnitOfSale, the reference setter copies the referenced Id into the
 * matching key and moves this item between the referenced objects' HazOrderItems collections.
 * FrequencySetup is kept one-to-one through a single HazOrderItems reference, while Product,
 * WasteOperationCode and HazTechnicalAssessor only sync their key. HazJobItems is the child side;
 * its attach and detach callbacks set each job item's HazOrderItem, and key setters with a paired
 * reference throw once that reference is loaded or assigned.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazOrderItem")]
	public partial class HazOrderItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single empty-named argument object is reused for every PropertyChanging raise in this
		/// class, so listeners cannot tell which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Key behind the Outlet reference (ThisKey DisposalSiteId); it is written both by its own
		/// setter and by the Outlet setter.
		/// </summary>
		private System.Nullable<int> _DisposalSiteId;
		
		/// <summary>
		/// Empty until loaded or assigned; its HasLoadedOrAssignedValue flag is what locks
		/// DisposalSiteId against direct writes.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _EWCId;
		
		private EntityRef<EWCCode> _EWCCode;
		
		/// <summary>
		/// OrderId together with HazOrder links this item to its parent order, which lists its
		/// items in HazOrderItems.
		/// </summary>
		private System.Nullable<int> _OrderId;
		
		private EntityRef<HazOrder> _HazOrder;
		
		/// <summary>
		/// Child rows whose HazOrderItemId points at this item. Unlike the EntityRef fields, this
		/// is a collection object created in the constructor, so it is never null.
		/// </summary>
		private EntitySet<HazJobItem> _HazJobItems;
		
		private System.Nullable<int> _UnitId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		/// <summary>
		/// FrequencySetupId and its reference form a one-to-one pair: the FrequencySetup setter
		/// stores this object in the other side's single HazOrderItems reference rather than adding
		/// it to a collection.
		/// </summary>
		private System.Nullable<int> _FrequencySetupId;
		
		private EntityRef<FrequencySetup> _FrequencySetup;
		
		private string _Analysis1;
		
		private string _Analysis2;
		
		private string _Analysis3;
		
		private System.Nullable<int> _COMAHId;
		
		private string _CaveatNotes;
		
		private bool _ChargeAutoSelect;
		
		private bool _ChargeItem;
		
		private System.Nullable<int> _ContainerId;
		
		private string _CostCentre;
		
		private bool _Deleted;
		
		private System.Nullable<decimal> _DisposalRate;
		
		private bool _EHSRequired;
		
		private string _Form;
		
		private System.Nullable<decimal> _HaulageBuy;
		
		private System.Nullable<int> _HaulageBuyUnitOfSaleId;
		
		private System.Nullable<decimal> _HaulageSell;
		
		private System.Nullable<int> _HaulageSellUnitOfSaleId;
		
		/// <summary>
		/// Reference to the HazWasteStream whose HazOrderItemId equals this Id; this class holds no
		/// key for it.
		/// </summary>
		private EntityRef<HazWasteStream> _HazWasteStreams;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _LastTechnicalAssessmentAssessorId;
		
		private bool _MSDSRecieved;
		
		private bool _MSDSRequired;
		
		private System.Nullable<decimal> _Margin;
		
		private System.Nullable<int> _MaxTypeUnitOfSaleId;
		
		private System.Nullable<decimal> _Maximum;
		
		private System.Nullable<int> _MinTypeUnitOfSaleId;
		
		private System.Nullable<decimal> _Minimum;
		
		private string _Notes;
		
		private System.Nullable<decimal> _Price;
		
		private System.Nullable<int> _PriceUnitId;
		
		private System.Nullable<int> _ProductId;
		
		private EntityRef<Product> _Product;
		
		private string _ProductDescription;
		
		private System.Nullable<decimal> _Quantity;
		
		private string _Reference;
		
		private System.Nullable<System.DateTime> _SampleReceived;
		
		private bool _SampleRequired;
		
		private System.Nullable<System.DateTime> _TAAuthorizationLastDate;
		
		private bool _TIF;
		
		private System.Nullable<int> _TaxCodeId;
		
		private System.Nullable<decimal> _TotalCost;
		
		private System.Nullable<decimal> _TotalPrice;
		
		private System.Nullable<int> _TreatmentMethodId;
		
		private System.Nullable<int> _VATCodeId;
		
		private System.Nullable<int> _WasteOperationCodeId;
		
		private EntityRef<WasteOperationCode> _WasteOperationCode;
		
		private System.Nullable<int> _HazTechnicalAssessorId;
		
		private EntityRef<HazTechnicalAssessor> _HazTechnicalAssessor;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		public HazOrderItem()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._EWCCode = default(EntityRef<EWCCode>);
			this._HazOrder = default(EntityRef<HazOrder>);
			// The EntitySet is built with attach and detach callbacks, so every item added to or
			// removed from HazJobItems has its HazOrderItem reference set to this object or to
			// null without the caller doing it.
			this._HazJobItems = new EntitySet<HazJobItem>(new Action<HazJobItem>(this.attach_HazJobItems), new Action<HazJobItem>(this.detach_HazJobItems));
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._FrequencySetup = default(EntityRef<FrequencySetup>);
			this._HazWasteStreams = default(EntityRef<HazWasteStream>);
			this._Product = default(EntityRef<Product>);
			this._WasteOperationCode = default(EntityRef<WasteOperationCode>);
			this._HazTechnicalAssessor = default(EntityRef<HazTechnicalAssessor>);
		}
		
		/// <summary>
		/// Database identity: 0 on a new object until SubmitChanges inserts the row, when
		/// AutoSync.OnInsert reads the generated value back into _Id.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisposalSiteId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DisposalSiteId
		{
			get
			{
				return this._DisposalSiteId;
			}
			set
			{
				if ((this._DisposalSiteId != value))
				{
					// Throws ForeignKeyReferenceAlreadyHasValueException once Outlet is loaded or
					// assigned, because the id would then disagree with the Outlet object. After
					// that point DisposalSiteId can only change through the Outlet property; an
					// equal value never reaches this check.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DisposalSiteId = value;
					this.SendPropertyChanged("DisposalSiteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EWCId
		{
			get
			{
				return this._EWCId;
			}
			set
			{
				if ((this._EWCId != value))
				{
					// Same guard for EWCCode: with the reference loaded or assigned, set EWCCode
					// instead of EWCId.
					if (this._EWCCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._EWCId = value;
					this.SendPropertyChanged("EWCId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OrderId
		{
			get
			{
				return this._OrderId;
			}
			set
			{
				if ((this._OrderId != value))
				{
					// OrderId is locked the same way once HazOrder has been loaded or assigned;
					// reassign HazOrder to move the item to another order.
					if (this._HazOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._OrderId = value;
					this.SendPropertyChanged("OrderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitId
		{
			get
			{
				return this._UnitId;
			}
			set
			{
				if ((this._UnitId != value))
				{
					// UnitId follows UnitOfSale: changing it directly throws once that reference
					// is loaded or assigned.
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitId = value;
					this.SendPropertyChanged("UnitId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FrequencySetupId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> FrequencySetupId
		{
			get
			{
				return this._FrequencySetupId;
			}
			set
			{
				if ((this._FrequencySetupId != value))
				{
					// Guard for the one-to-one FrequencySetup pair; once that reference has been
					// loaded or assigned, set FrequencySetup instead.
					if (this._FrequencySetup.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._FrequencySetupId = value;
					this.SendPropertyChanged("FrequencySetupId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis1
		{
			get
			{
				return this._Analysis1;
			}
			set
			{
				// String != compares contents, so assigning an equal but separate string raises
				// nothing; null and the empty string count as different values here.
				if ((this._Analysis1 != value))
				{
					this.SendPropertyChanging();
					this._Analysis1 = value;
					this.SendPropertyChanged("Analysis1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis2
		{
			get
			{
				return this._Analysis2;
			}
			set
			{
				if ((this._Analysis2 != value))
				{
					this.SendPropertyChanging();
					this._Analysis2 = value;
					this.SendPropertyChanged("Analysis2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis3
		{
			get
			{
				return this._Analysis3;
			}
			set
			{
				if ((this._Analysis3 != value))
				{
					this.SendPropertyChanging();
					this._Analysis3 = value;
					this.SendPropertyChanged("Analysis3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_COMAHId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> COMAHId
		{
			get
			{
				return this._COMAHId;
			}
			set
			{
				if ((this._COMAHId != value))
				{
					this.SendPropertyChanging();
					this._COMAHId = value;
					this.SendPropertyChanged("COMAHId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CaveatNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CaveatNotes
		{
			get
			{
				return this._CaveatNotes;
			}
			set
			{
				if ((this._CaveatNotes != value))
				{
					this.SendPropertyChanging();
					this._CaveatNotes = value;
					this.SendPropertyChanged("CaveatNotes");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a non-nullable bool, so a new item starts false and the column is
		/// never written as null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChargeAutoSelect", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ChargeAutoSelect
		{
			get
			{
				return this._ChargeAutoSelect;
			}
			set
			{
				if ((this._ChargeAutoSelect != value))
				{
					this.SendPropertyChanging();
					this._ChargeAutoSelect = value;
					this.SendPropertyChanged("ChargeAutoSelect");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChargeItem", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ChargeItem
		{
			get
			{
				return this._ChargeItem;
			}
			set
			{
				if ((this._ChargeItem != value))
				{
					this.SendPropertyChanging();
					this._ChargeItem = value;
					this.SendPropertyChanged("ChargeItem");
				}
			}
		}
		
		/// <summary>
		/// Bare id with no mapped reference, like COMAHId, TreatmentMethodId and the other ids that
		/// have no EntityRef field beside them, so it can be written at any time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContainerId
		{
			get
			{
				return this._ContainerId;
			}
			set
			{
				if ((this._ContainerId != value))
				{
					this.SendPropertyChanging();
					this._ContainerId = value;
					this.SendPropertyChanged("ContainerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CostCentre", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CostCentre
		{
			get
			{
				return this._CostCentre;
			}
			set
			{
				if ((this._CostCentre != value))
				{
					this.SendPropertyChanging();
					this._CostCentre = value;
					this.SendPropertyChanged("CostCentre");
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
		/// Decimal(18,2) columns such as this one hold up to 18 digits, 2 of them after the point.
		/// The C# value is nullable, so null is stored as a database null rather than 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisposalRate", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> DisposalRate
		{
			get
			{
				return this._DisposalRate;
			}
			set
			{
				if ((this._DisposalRate != value))
				{
					this.SendPropertyChanging();
					this._DisposalRate = value;
					this.SendPropertyChanged("DisposalRate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EHSRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EHSRequired
		{
			get
			{
				return this._EHSRequired;
			}
			set
			{
				if ((this._EHSRequired != value))
				{
					this.SendPropertyChanging();
					this._EHSRequired = value;
					this.SendPropertyChanged("EHSRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Form", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Form
		{
			get
			{
				return this._Form;
			}
			set
			{
				if ((this._Form != value))
				{
					this.SendPropertyChanging();
					this._Form = value;
					this.SendPropertyChanged("Form");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageBuy", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulageBuy
		{
			get
			{
				return this._HaulageBuy;
			}
			set
			{
				if ((this._HaulageBuy != value))
				{
					this.SendPropertyChanging();
					this._HaulageBuy = value;
					this.SendPropertyChanged("HaulageBuy");
				}
			}
		}
		
		/// <summary>
		/// Plain column with no association attribute: no reference object exists for it, so it can
		/// be changed freely and nothing is looked up or checked against it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageBuyUnitOfSaleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HaulageBuyUnitOfSaleId
		{
			get
			{
				return this._HaulageBuyUnitOfSaleId;
			}
			set
			{
				if ((this._HaulageBuyUnitOfSaleId != value))
				{
					this.SendPropertyChanging();
					this._HaulageBuyUnitOfSaleId = value;
					this.SendPropertyChanged("HaulageBuyUnitOfSaleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageSell", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulageSell
		{
			get
			{
				return this._HaulageSell;
			}
			set
			{
				if ((this._HaulageSell != value))
				{
					this.SendPropertyChanging();
					this._HaulageSell = value;
					this.SendPropertyChanged("HaulageSell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageSellUnitOfSaleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HaulageSellUnitOfSaleId
		{
			get
			{
				return this._HaulageSellUnitOfSaleId;
			}
			set
			{
				if ((this._HaulageSellUnitOfSaleId != value))
				{
					this.SendPropertyChanging();
					this._HaulageSellUnitOfSaleId = value;
					this.SendPropertyChanged("HaulageSellUnitOfSaleId");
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
		/// No reference is mapped for this id, unlike HazTechnicalAssessorId, so writing it has no
		/// effect on any associated object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastTechnicalAssessmentAssessorId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LastTechnicalAssessmentAssessorId
		{
			get
			{
				return this._LastTechnicalAssessmentAssessorId;
			}
			set
			{
				if ((this._LastTechnicalAssessmentAssessorId != value))
				{
					this.SendPropertyChanging();
					this._LastTechnicalAssessmentAssessorId = value;
					this.SendPropertyChanged("LastTechnicalAssessmentAssessorId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MSDSRecieved", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MSDSRecieved
		{
			get
			{
				return this._MSDSRecieved;
			}
			set
			{
				if ((this._MSDSRecieved != value))
				{
					this.SendPropertyChanging();
					this._MSDSRecieved = value;
					this.SendPropertyChanged("MSDSRecieved");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MSDSRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MSDSRequired
		{
			get
			{
				return this._MSDSRequired;
			}
			set
			{
				if ((this._MSDSRequired != value))
				{
					this.SendPropertyChanging();
					this._MSDSRequired = value;
					this.SendPropertyChanged("MSDSRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Margin", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Margin
		{
			get
			{
				return this._Margin;
			}
			set
			{
				if ((this._Margin != value))
				{
					this.SendPropertyChanging();
					this._Margin = value;
					this.SendPropertyChanged("Margin");
				}
			}
		}
		
		/// <summary>
		/// Like the haulage unit ids, MaxTypeUnitOfSaleId and MinTypeUnitOfSaleId are bare ints
		/// with no mapped UnitOfSale reference; only UnitId is tied to the UnitOfSale property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaxTypeUnitOfSaleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MaxTypeUnitOfSaleId
		{
			get
			{
				return this._MaxTypeUnitOfSaleId;
			}
			set
			{
				if ((this._MaxTypeUnitOfSaleId != value))
				{
					this.SendPropertyChanging();
					this._MaxTypeUnitOfSaleId = value;
					this.SendPropertyChanged("MaxTypeUnitOfSaleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Maximum", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Maximum
		{
			get
			{
				return this._Maximum;
			}
			set
			{
				if ((this._Maximum != value))
				{
					this.SendPropertyChanging();
					this._Maximum = value;
					this.SendPropertyChanged("Maximum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MinTypeUnitOfSaleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MinTypeUnitOfSaleId
		{
			get
			{
				return this._MinTypeUnitOfSaleId;
			}
			set
			{
				if ((this._MinTypeUnitOfSaleId != value))
				{
					this.SendPropertyChanging();
					this._MinTypeUnitOfSaleId = value;
					this.SendPropertyChanged("MinTypeUnitOfSaleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Minimum", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Minimum
		{
			get
			{
				return this._Minimum;
			}
			set
			{
				if ((this._Minimum != value))
				{
					this.SendPropertyChanging();
					this._Minimum = value;
					this.SendPropertyChanged("Minimum");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Price", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Price
		{
			get
			{
				return this._Price;
			}
			set
			{
				// Nullable decimal comparison is by value: setting Price from 10.50 to 10.5 raises
				// nothing, while 10.50 to null raises both events.
				if ((this._Price != value))
				{
					this.SendPropertyChanging();
					this._Price = value;
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		/// <summary>
		/// Also unlinked: PriceUnitId is not the key behind UnitOfSale, which uses UnitId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceUnitId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceUnitId
		{
			get
			{
				return this._PriceUnitId;
			}
			set
			{
				if ((this._PriceUnitId != value))
				{
					this.SendPropertyChanging();
					this._PriceUnitId = value;
					this.SendPropertyChanged("PriceUnitId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					// Product guard: once Product has been loaded or assigned, ProductId can only
					// change by setting Product.
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProductDescription
		{
			get
			{
				return this._ProductDescription;
			}
			set
			{
				if ((this._ProductDescription != value))
				{
					this.SendPropertyChanging();
					this._ProductDescription = value;
					this.SendPropertyChanged("ProductDescription");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Quantity", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Quantity
		{
			get
			{
				return this._Quantity;
			}
			set
			{
				if ((this._Quantity != value))
				{
					this.SendPropertyChanging();
					this._Quantity = value;
					this.SendPropertyChanged("Quantity");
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
				if ((this._Reference != value))
				{
					this.SendPropertyChanging();
					this._Reference = value;
					this.SendPropertyChanged("Reference");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SampleReceived", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> SampleReceived
		{
			get
			{
				return this._SampleReceived;
			}
			set
			{
				if ((this._SampleReceived != value))
				{
					this.SendPropertyChanging();
					this._SampleReceived = value;
					this.SendPropertyChanged("SampleReceived");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SampleRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SampleRequired
		{
			get
			{
				return this._SampleRequired;
			}
			set
			{
				if ((this._SampleRequired != value))
				{
					this.SendPropertyChanging();
					this._SampleRequired = value;
					this.SendPropertyChanged("SampleRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TAAuthorizationLastDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TAAuthorizationLastDate
		{
			get
			{
				return this._TAAuthorizationLastDate;
			}
			set
			{
				if ((this._TAAuthorizationLastDate != value))
				{
					this.SendPropertyChanging();
					this._TAAuthorizationLastDate = value;
					this.SendPropertyChanged("TAAuthorizationLastDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TIF", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool TIF
		{
			get
			{
				return this._TIF;
			}
			set
			{
				if ((this._TIF != value))
				{
					this.SendPropertyChanging();
					this._TIF = value;
					this.SendPropertyChanged("TIF");
				}
			}
		}
		
		/// <summary>
		/// TaxCodeId and VATCodeId are separate plain columns; nothing here keeps them in step with
		/// each other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TaxCodeId
		{
			get
			{
				return this._TaxCodeId;
			}
			set
			{
				if ((this._TaxCodeId != value))
				{
					this.SendPropertyChanging();
					this._TaxCodeId = value;
					this.SendPropertyChanged("TaxCodeId");
				}
			}
		}
		
		/// <summary>
		/// Stored as given: no setter here derives TotalCost or TotalPrice from Quantity, Price or
		/// Margin.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalCost", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TotalCost
		{
			get
			{
				return this._TotalCost;
			}
			set
			{
				if ((this._TotalCost != value))
				{
					this.SendPropertyChanging();
					this._TotalCost = value;
					this.SendPropertyChanged("TotalCost");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TotalPrice
		{
			get
			{
				return this._TotalPrice;
			}
			set
			{
				if ((this._TotalPrice != value))
				{
					this.SendPropertyChanging();
					this._TotalPrice = value;
					this.SendPropertyChanged("TotalPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TreatmentMethodId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TreatmentMethodId
		{
			get
			{
				return this._TreatmentMethodId;
			}
			set
			{
				if ((this._TreatmentMethodId != value))
				{
					this.SendPropertyChanging();
					this._TreatmentMethodId = value;
					this.SendPropertyChanged("TreatmentMethodId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VATCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VATCodeId
		{
			get
			{
				return this._VATCodeId;
			}
			set
			{
				if ((this._VATCodeId != value))
				{
					this.SendPropertyChanging();
					this._VATCodeId = value;
					this.SendPropertyChanged("VATCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteOperationCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteOperationCodeId
		{
			get
			{
				return this._WasteOperationCodeId;
			}
			set
			{
				if ((this._WasteOperationCodeId != value))
				{
					// WasteOperationCodeId is locked once WasteOperationCode has been loaded or
					// assigned.
					if (this._WasteOperationCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WasteOperationCodeId = value;
					this.SendPropertyChanged("WasteOperationCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazTechnicalAssessorId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HazTechnicalAssessorId
		{
			get
			{
				return this._HazTechnicalAssessorId;
			}
			set
			{
				if ((this._HazTechnicalAssessorId != value))
				{
					// Throws if HazTechnicalAssessor is already loaded or assigned; set the
					// reference instead.
					if (this._HazTechnicalAssessor.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazTechnicalAssessorId = value;
					this.SendPropertyChanged("HazTechnicalAssessorId");
				}
			}
		}
		
		/// <summary>
		/// Outlet reached through DisposalSiteId. The Outlet keeps this item in its HazOrderItems
		/// collection, and this setter keeps both sides and the key in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_HazOrderItem", Storage="_Outlet", ThisKey="DisposalSiteId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// Runs for a different Outlet, or for any assignment while the reference is still
				// unloaded. In that second case even assigning null marks the reference as set and
				// locks DisposalSiteId against direct writes.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					// Raised once per reassignment, before either the old collection or the key is
					// touched.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before removing this item from the old Outlet's
						// collection. Any write-back from that collection into this property then
						// meets null on both sides and returns at once instead of recursing.
						this._Outlet.Entity = null;
						previousValue.HazOrderItems.Remove(this);
					}
					// The new value is stored before joining its collection. If that collection
					// writes back into this property, the setter finds the same object already
					// loaded and does nothing.
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.HazOrderItems.Add(this);
						// The key follows the new Outlet: assigning an Outlet with Id 4 sets
						// DisposalSiteId to 4, and assigning null sets it to null below.
						this._DisposalSiteId = value.Id;
					}
					else
					{
						this._DisposalSiteId = default(System.Nullable<int>);
					}
					// Only "Outlet" is announced; DisposalSiteId changes here without an event of
					// its own.
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// EWCCode association over EWCId; its setter repeats the Outlet sequence using the
		/// EWCCode's HazOrderItems collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_HazOrderItem", Storage="_EWCCode", ThisKey="EWCId", OtherKey="Id", IsForeignKey=true)]
		public EWCCode EWCCode
		{
			get
			{
				return this._EWCCode.Entity;
			}
			set
			{
				EWCCode previousValue = this._EWCCode.Entity;
				if (((previousValue != value) 
							|| (this._EWCCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._EWCCode.Entity = null;
						previousValue.HazOrderItems.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.HazOrderItems.Add(this);
						this._EWCId = value.Id;
					}
					else
					{
						this._EWCId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		/// <summary>
		/// Owning order, where ThisKey OrderId matches HazOrder.Id. Reassigning moves this item
		/// from the old order's HazOrderItems to the new one's and copies the new order's Id into
		/// OrderId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazOrder_HazOrderItem", Storage="_HazOrder", ThisKey="OrderId", OtherKey="Id", IsForeignKey=true)]
		public HazOrder HazOrder
		{
			get
			{
				return this._HazOrder.Entity;
			}
			set
			{
				HazOrder previousValue = this._HazOrder.Entity;
				if (((previousValue != value) 
							|| (this._HazOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._HazOrder.Entity = null;
						previousValue.HazOrderItems.Remove(this);
					}
					this._HazOrder.Entity = value;
					if ((value != null))
					{
						value.HazOrderItems.Add(this);
						// For example, moving an item from order 3 to order 5 removes it from
						// order 3's HazOrderItems, adds it to order 5's and changes OrderId from 3
						// to 5 in one assignment.
						this._OrderId = value.Id;
					}
					else
					{
						// Clearing HazOrder leaves OrderId null, so the item is detached from any
						// order at the key level as well.
						this._OrderId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("HazOrder");
				}
			}
		}
		
		/// <summary>
		/// Child side of HazJobItem.HazOrderItemId. This class has no key for it, so no id is
		/// written here; the EntitySet callbacks keep each child's reference in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazOrderItem_HazJobItem", Storage="_HazJobItems", ThisKey="Id", OtherKey="HazOrderItemId")]
		public EntitySet<HazJobItem> HazJobItems
		{
			// Returns the live set itself; changes made to it go through the attach and detach
			// callbacks.
			get
			{
				return this._HazJobItems;
			}
			set
			{
				// Assign replaces the set's contents with the given items instead of swapping the
				// EntitySet object, so the attach and detach callbacks run for items that join or
				// leave.
				this._HazJobItems.Assign(value);
			}
		}
		
		/// <summary>
		/// UnitOfSale over UnitId, kept in step the same way as Outlet through the UnitOfSale's
		/// HazOrderItems collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_HazOrderItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UnitOfSale.Entity = null;
						previousValue.HazOrderItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.HazOrderItems.Add(this);
						this._UnitId = value.Id;
					}
					else
					{
						this._UnitId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		/// <summary>
		/// One-to-one form of the association: FrequencySetup.HazOrderItems holds a single
		/// HazOrderItem rather than a collection, so the setter sets or clears that reference
		/// instead of adding or removing.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FrequencySetup_HazOrderItem", Storage="_FrequencySetup", ThisKey="FrequencySetupId", OtherKey="Id", IsForeignKey=true)]
		public FrequencySetup FrequencySetup
		{
			get
			{
				return this._FrequencySetup.Entity;
			}
			set
			{
				FrequencySetup previousValue = this._FrequencySetup.Entity;
				// Same condition as the collection-backed references: a different object, or any
				// assignment before the reference has been loaded or assigned.
				if (((previousValue != value) 
							|| (this._FrequencySetup.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._FrequencySetup.Entity = null;
						// The previous FrequencySetup is released by clearing its HazOrderItems
						// reference. This object's own reference is cleared first, so any
						// write-back from there finds nothing left to change.
						previousValue.HazOrderItems = null;
					}
					this._FrequencySetup.Entity = value;
					if ((value != null))
					{
						// The new FrequencySetup points back here and its Id is copied: a
						// FrequencySetup with Id 9 leaves FrequencySetupId at 9.
						value.HazOrderItems = this;
						this._FrequencySetupId = value.Id;
					}
					else
					{
						// Clearing FrequencySetup nulls FrequencySetupId as well.
						this._FrequencySetupId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("FrequencySetup");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey=false with IsUnique=true: the key lives on HazWasteStream.HazOrderItemId
		/// and is matched against this Id, and the mapping treats the result as a single stream
		/// rather than a set.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazOrderItem_HazWasteStream1", Storage="_HazWasteStreams", ThisKey="Id", OtherKey="HazOrderItemId", IsUnique=true, IsForeignKey=false)]
		public HazWasteStream HazWasteStreams
		{
			get
			{
				return this._HazWasteStreams.Entity;
			}
			set
			{
				// Only the reference is stored: there is no local key to copy, and this setter
				// neither reads nor writes anything on the HazWasteStream.
				if ((this._HazWasteStreams.Entity != value))
				{
					this.SendPropertyChanging();
					this._HazWasteStreams.Entity = value;
					this.SendPropertyChanged("HazWasteStreams");
				}
			}
		}
		
		/// <summary>
		/// Product needs only its key kept in step: this setter touches nothing on the Product
		/// object and just copies its Id into ProductId, or null when cleared.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_HazOrderItem", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				// Unlike the collection-backed references, this check has no unloaded-reference
				// case, so assigning null while nothing is loaded returns without raising events.
				if ((this._Product.Entity != value))
				{
					this.SendPropertyChanging();
					this._Product.Entity = value;
					if ((value != null))
					{
						this._ProductId = value.Id;
					}
					else
					{
						this._ProductId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		/// <summary>
		/// Same key-only sync as Product: an assigned WasteOperationCode's Id goes into
		/// WasteOperationCodeId, and null clears it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WasteOperationCode_HazOrderItem", Storage="_WasteOperationCode", ThisKey="WasteOperationCodeId", OtherKey="Id", IsForeignKey=true)]
		public WasteOperationCode WasteOperationCode
		{
			get
			{
				return this._WasteOperationCode.Entity;
			}
			set
			{
				if ((this._WasteOperationCode.Entity != value))
				{
					this.SendPropertyChanging();
					this._WasteOperationCode.Entity = value;
					if ((value != null))
					{
						this._WasteOperationCodeId = value.Id;
					}
					else
					{
						this._WasteOperationCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("WasteOperationCode");
				}
			}
		}
		
		/// <summary>
		/// Key-only sync into HazTechnicalAssessorId, as for Product; nothing on the assessor
		/// object is changed.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazTechnicalAssessor_HazOrderItem", Storage="_HazTechnicalAssessor", ThisKey="HazTechnicalAssessorId", OtherKey="Id", IsForeignKey=true)]
		public HazTechnicalAssessor HazTechnicalAssessor
		{
			get
			{
				return this._HazTechnicalAssessor.Entity;
			}
			set
			{
				if ((this._HazTechnicalAssessor.Entity != value))
				{
					this.SendPropertyChanging();
					this._HazTechnicalAssessor.Entity = value;
					if ((value != null))
					{
						this._HazTechnicalAssessorId = value.Id;
					}
					else
					{
						this._HazTechnicalAssessorId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("HazTechnicalAssessor");
				}
			}
		}
		
		/// <summary>
		/// Audit column mapped like the others; nothing in this class fills Created or CreatedBy,
		/// so the caller sets them.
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// PropertyChanging comes before every field write, including those made on behalf of
		/// HazJobItems, so a tracking DataContext can save original values first.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Creates a fresh argument carrying the property name on each change, unlike the shared
		/// empty one used for PropertyChanging.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the HazJobItems EntitySet when an item is added. This object is announced as
		/// changing, then the job item's HazOrderItem is pointed here, which leaves the
		/// back-reference to HazJobItem's own setter.
		/// </summary>
		private void attach_HazJobItems(HazJobItem entity)
		{
			this.SendPropertyChanging();
			entity.HazOrderItem = this;
		}
		
		/// <summary>
		/// Called when an item leaves HazJobItems, including through Assign; clears the job item's
		/// HazOrderItem so it no longer refers to this order item.
		/// </summary>
		private void detach_HazJobItems(HazJobItem entity)
		{
			this.SendPropertyChanging();
			entity.HazOrderItem = null;
		}
	}
}
