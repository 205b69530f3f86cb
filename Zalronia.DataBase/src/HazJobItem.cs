/*
 * Maps one row of the dbo.HazJobItem table to an object that LINQ to SQL can load, track and write
 * back. Each column property stores its value in a private field and raises PropertyChanging
 * before and PropertyChanged after a real change, which lets a DataContext record edits. Four
 * foreign-key ids (HazOrderItemId, SkipJobId, TreatmentMethodId, VATCodeId) are each paired with
 * an EntityRef reference. The reference setters keep the id field and the other entity's
 * HazJobItems collection in step. The id setters throw once their reference has been loaded or
 * assigned, so callers should change the relation through the reference after that point.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;

namespace Zalronia.DataBase
{
	/// <summary>
	/// Every column below carries UpdateCheck.Never, so LINQ to SQL leaves them all out of its
	/// optimistic concurrency check when it builds UPDATE statements.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazJobItem")]
	public class HazJobItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single shared instance with an empty property name is passed on every PropertyChanging
		/// event, so no allocation happens per set; listeners cannot tell from it which property is
		/// about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private System.Nullable<long> _SkipJobId;
		
		private System.Nullable<int> _HazOrderItemId;
		
		private System.Nullable<decimal> _Qty;
		
		private System.Nullable<bool> _Accepted;
		
		private System.Nullable<bool> _Selected;
		
		private string _Reason;
		
		private System.Nullable<int> _DisposalSiteId;
		
		private System.Nullable<decimal> _Price;
		
		private System.Nullable<decimal> _TotalPrice;
		
		private System.Nullable<decimal> _DisposalRate;
		
		private System.Nullable<decimal> _Margin;
		
		private System.Nullable<decimal> _Minimum;
		
		private System.Nullable<decimal> _Maximum;
		
		private System.Nullable<decimal> _TotalCost;
		
		private System.Nullable<int> _MinTypeUnitOfSaleId;
		
		private System.Nullable<int> _MaxTypeUnitOfSaleId;
		
		private System.Nullable<int> _TaxCodeId;
		
		private System.Nullable<decimal> _GrossWeight;
		
		private System.Nullable<decimal> _TareWeight;
		
		private System.Nullable<decimal> _NetWeight;
		
		private System.Nullable<int> _TreatmentMethodId;
		
		private System.Nullable<decimal> _HaulageSell;
		
		private System.Nullable<int> _HaulageSellUnitOfSaleId;
		
		private System.Nullable<decimal> _HaulageBuy;
		
		private System.Nullable<int> _HaulageBuyUnitOfSaleId;
		
		private System.Nullable<System.DateTime> _SampleReceived;
		
		private string _ProductDescription;
		
		private string _Analysis1;
		
		private string _Analysis2;
		
		private string _Analysis3;
		
		private System.Nullable<int> _UnitOfSaleId;
		
		private System.Nullable<int> _VATCodeId;
		
		private System.Nullable<decimal> _RequestedQty;
		
		/// <summary>
		/// Lazily loaded or explicitly assigned HazOrderItem row; its HasLoadedOrAssignedValue flag
		/// decides whether HazOrderItemId may still be set directly.
		/// </summary>
		private EntityRef<HazOrderItem> _HazOrderItem;
		
		/// <summary>
		/// Holds the related SkipJob; once it is loaded or assigned, direct writes to SkipJobId are
		/// refused.
		/// </summary>
		private EntityRef<SkipJob> _SkipJob;
		
		/// <summary>
		/// Holds the related WasteOperationCode, which is keyed by TreatmentMethodId rather than by
		/// a field of the same name.
		/// </summary>
		private EntityRef<WasteOperationCode> _WasteOperationCode;

        /// <summary>
        /// Holds the related VATCode; its state guards the VATCodeId setter.
        /// </summary>
        private EntityRef<VATCode> _VATCode;

        /// <summary>
        /// Each EntityRef starts in its default, empty state, with nothing loaded or assigned, so
        /// every foreign-key id setter is free to run until a reference is set.
        /// </summary>
        public HazJobItem()
		{
            this._HazOrderItem = default(EntityRef<HazOrderItem>);
            this._SkipJob = default(EntityRef<SkipJob>);
            this._WasteOperationCode = default(EntityRef<WasteOperationCode>);
            this._VATCode = default(EntityRef<VATCode>);
        }

        /// <summary>
        /// An identity column generated by the database; AutoSync.OnInsert makes LINQ to SQL read
        /// the new value back into _Id after the insert is submitted.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = UpdateCheck.Never)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Setting an equal value does nothing, so no change events fire and the row is not
				// marked dirty; every setter in the class follows this pattern.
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
				// Lifted nullable comparison: null to null counts as equal and skips the events,
				// while null to any date counts as a change.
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
				// String inequality compares contents, so assigning a new string with the same
				// text raises no events.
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
		
		/// <summary>
		/// Non-nullable in both the class and the column, so a new instance starts as false rather
		/// than null.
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
		/// Maps a BigInt column, so the key is a nullable long while the other foreign keys here
		/// are nullable ints.
		/// </summary>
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
					// The equality test runs first, so re-assigning the current id is allowed; any
					// other value throws once the SkipJob reference is loaded or assigned, and the
					// relation must then be changed through the SkipJob property.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazOrderItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HazOrderItemId
		{
			get
			{
				return this._HazOrderItemId;
			}
			set
			{
				if ((this._HazOrderItemId != value))
				{
					// Same guard as SkipJobId: after HazOrderItem has been loaded or assigned,
					// change the link through that property instead.
					if (this._HazOrderItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazOrderItemId = value;
					this.SendPropertyChanged("HazOrderItemId");
				}
			}
		}
		
		/// <summary>
		/// The column scale is two decimal places, while the property itself can hold a decimal of
		/// any scale.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Qty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Qty
		{
			get
			{
				return this._Qty;
			}
			set
			{
				if ((this._Qty != value))
				{
					this.SendPropertyChanging();
					this._Qty = value;
					this.SendPropertyChanged("Qty");
				}
			}
		}
		
		/// <summary>
		/// Three-state flag: null is kept apart from false and compares unequal to it in the
		/// setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Accepted", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Accepted
		{
			get
			{
				return this._Accepted;
			}
			set
			{
				if ((this._Accepted != value))
				{
					this.SendPropertyChanging();
					this._Accepted = value;
					this.SendPropertyChanged("Accepted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Selected", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Selected
		{
			get
			{
				return this._Selected;
			}
			set
			{
				if ((this._Selected != value))
				{
					this.SendPropertyChanging();
					this._Selected = value;
					this.SendPropertyChanged("Selected");
				}
			}
		}
		
		/// <summary>
		/// Unbounded text column; null and the empty string are distinct values and switching
		/// between them raises change events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reason", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Reason
		{
			get
			{
				return this._Reason;
			}
			set
			{
				if ((this._Reason != value))
				{
					this.SendPropertyChanging();
					this._Reason = value;
					this.SendPropertyChanged("Reason");
				}
			}
		}
		
		/// <summary>
		/// Plain integer column with no association or guard here, unlike the four keyed ids.
		/// </summary>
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
					this.SendPropertyChanging();
					this._DisposalSiteId = value;
					this.SendPropertyChanged("DisposalSiteId");
				}
			}
		}
		
		/// <summary>
		/// Mapped to the SQL Money type, while the other monetary-looking amounts in this class use
		/// Decimal(18,2).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Price", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Price
		{
			get
			{
				return this._Price;
			}
			set
			{
				if ((this._Price != value))
				{
					this.SendPropertyChanging();
					this._Price = value;
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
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
		/// Minimum and Maximum are independent columns; no setter here checks one against the
		/// other.
		/// </summary>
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
		
		/// <summary>
		/// Nothing in this class links this id to another entity, so its setter has no foreign-key
		/// guard.
		/// </summary>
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
		/// Gross, tare and net weight are stored separately; no setter here derives one from the
		/// others.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> GrossWeight
		{
			get
			{
				return this._GrossWeight;
			}
			set
			{
				if ((this._GrossWeight != value))
				{
					this.SendPropertyChanging();
					this._GrossWeight = value;
					this.SendPropertyChanged("GrossWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TareWeight
		{
			get
			{
				return this._TareWeight;
			}
			set
			{
				if ((this._TareWeight != value))
				{
					this.SendPropertyChanging();
					this._TareWeight = value;
					this.SendPropertyChanged("TareWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NetWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> NetWeight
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
		
		/// <summary>
		/// Acts as the foreign key for the WasteOperationCode association
		/// (ThisKey="TreatmentMethodId").
		/// </summary>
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
					// Guarded by the WasteOperationCode reference, so the id is fixed once that
					// related row is loaded or assigned.
					if (this._WasteOperationCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TreatmentMethodId = value;
					this.SendPropertyChanged("TreatmentMethodId");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,0) has no fractional digits in the column, unlike the Decimal(18,2) amounts
		/// elsewhere, even though the property holds a full decimal.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageSell", DbType="Decimal(18,0)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageBuy", DbType="Decimal(18,0)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Unbounded text; the lowercase type name here and in the Analysis columns is only
		/// spelling, and SQL Server treats it the same as the uppercase form.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductDescription", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Each of the three Analysis columns is limited to 100 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis1", DbType="nvarchar(100)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis1
		{
			get
			{
				return this._Analysis1;
			}
			set
			{
				if ((this._Analysis1 != value))
				{
					this.SendPropertyChanging();
					this._Analysis1 = value;
					this.SendPropertyChanged("Analysis1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis2", DbType="nvarchar(100)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis3", DbType="nvarchar(100)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitOfSaleId
		{
			get
			{
				return this._UnitOfSaleId;
			}
			set
			{
				if ((this._UnitOfSaleId != value))
				{
					this.SendPropertyChanging();
					this._UnitOfSaleId = value;
					this.SendPropertyChanged("UnitOfSaleId");
				}
			}
		}
		
		/// <summary>
		/// No DbType is given, so the column type is inferred from the nullable int property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VATCodeId", UpdateCheck=UpdateCheck.Never)]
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
					// Once VATCode is loaded or assigned, changing this id directly throws; set
					// VATCode instead.
					if (this._VATCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VATCodeId = value;
					this.SendPropertyChanged("VATCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RequestedQty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> RequestedQty
		{
			get
			{
				return this._RequestedQty;
			}
			set
			{
				if ((this._RequestedQty != value))
				{
					this.SendPropertyChanging();
					this._RequestedQty = value;
					this.SendPropertyChanged("RequestedQty");
				}
			}
		}
		
		/// <summary>
		/// Links HazOrderItemId on this row to Id on HazOrderItem; marked as the foreign-key side,
		/// so this row holds the key value.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazOrderItem_HazJobItem", Storage="_HazOrderItem", ThisKey="HazOrderItemId", OtherKey="Id", IsForeignKey=true)]
		public HazOrderItem HazOrderItem
		{
			get
			{
				return this._HazOrderItem.Entity;
			}
			set
			{
				HazOrderItem previousValue = this._HazOrderItem.Entity;
				// The block runs when the reference really changes, or when nothing has been
				// loaded or assigned yet; so even assigning null to a fresh instance goes through
				// and marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._HazOrderItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Entity is cleared before the old parent's collection is touched, so
						// during Remove this item already reports no parent.
						this._HazOrderItem.Entity = null;
						previousValue.HazJobItems.Remove(this);
					}
					// Assigning Entity marks the reference as assigned, and from then on
					// HazOrderItemId's own setter throws on any new value.
					this._HazOrderItem.Entity = value;
					if ((value != null))
					{
						// Adds this item to the new parent's collection, keeping both sides of the
						// relation in step.
						value.HazJobItems.Add(this);
						// Writes the field, not the property, because the id setter would throw
						// now that a reference is assigned; no HazOrderItemId change event is
						// raised. For example, a parent whose Id is 42 leaves _HazOrderItemId at
						// 42, and the Id is read at this moment.
						this._HazOrderItemId = value.Id;
					}
					else
					{
						// Clearing the reference also clears the key to null, so the row is saved
						// without a parent.
						this._HazOrderItemId = default(Nullable<int>);
					}
					// Only "HazOrderItem" is announced; listeners watching "HazOrderItemId" get no
					// notice of the key change made above.
					this.SendPropertyChanged("HazOrderItem");
				}
			}
		}
		
		/// <summary>
		/// Links SkipJobId to SkipJob.Id; the setter follows the same detach, attach and copy-key
		/// steps as HazOrderItem.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_HazJobItem", Storage="_SkipJob", ThisKey="SkipJobId", OtherKey="Id", IsForeignKey=true)]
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
						// The old SkipJob's link is cleared before it drops this item from its
						// HazJobItems collection.
						this._SkipJob.Entity = null;
						previousValue.HazJobItems.Remove(this);
					}
					this._SkipJob.Entity = value;
					if ((value != null))
					{
						value.HazJobItems.Add(this);
						// The new SkipJob's Id is stored straight into the nullable long key
						// field, bypassing the guarded SkipJobId setter.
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
		
		/// <summary>
		/// The association key on this side is TreatmentMethodId, so setting WasteOperationCode is
		/// what writes that id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WasteOperationCode_HazJobItem", Storage="_WasteOperationCode", ThisKey="TreatmentMethodId", OtherKey="Id", IsForeignKey=true)]
		public WasteOperationCode WasteOperationCode
		{
			get
			{
				return this._WasteOperationCode.Entity;
			}
			set
			{
				WasteOperationCode previousValue = this._WasteOperationCode.Entity;
				if (((previousValue != value) 
							|| (this._WasteOperationCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The old WasteOperationCode is unlinked before this item leaves its
						// collection.
						this._WasteOperationCode.Entity = null;
						previousValue.HazJobItems.Remove(this);
					}
					this._WasteOperationCode.Entity = value;
					if ((value != null))
					{
						value.HazJobItems.Add(this);
						// The code's Id becomes TreatmentMethodId; for example, a
						// WasteOperationCode with Id 7 leaves _TreatmentMethodId at 7.
						this._TreatmentMethodId = value.Id;
					}
					else
					{
						// Setting WasteOperationCode to null also sets TreatmentMethodId to null.
						this._TreatmentMethodId = default(Nullable<int>);
					}
					this.SendPropertyChanged("WasteOperationCode");
				}
			}
		}
		
		/// <summary>
		/// Links VATCodeId to VATCode.Id and moves this item between the VAT codes' HazJobItems
		/// collections.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_HazJobItem", Storage="_VATCode", ThisKey="VATCodeId", OtherKey="Id", IsForeignKey=true)]
		public VATCode VATCode
		{
			get
			{
				return this._VATCode.Entity;
			}
			set
			{
				VATCode previousValue = this._VATCode.Entity;
				if (((previousValue != value) 
							|| (this._VATCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The old VAT code is unlinked before this item is removed from its
						// collection.
						this._VATCode.Entity = null;
						previousValue.HazJobItems.Remove(this);
					}
					this._VATCode.Entity = value;
					if ((value != null))
					{
						value.HazJobItems.Add(this);
						// Copies the VAT code's Id into the key field directly, since the
						// VATCodeId setter would now throw.
						this._VATCodeId = value.Id;
					}
					else
					{
						// Clearing VATCode leaves VATCodeId null as well.
						this._VATCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("VATCode");
				}
			}
		}
		
		/// <summary>
		/// Raised before a value changes, always with the shared empty-name arguments.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a value changes, carrying the name of the changed property.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// With no subscribers nothing happens; a property is still changed whether or not anyone
		/// listens. Virtual, so a subclass can add work before each change.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// New arguments are built on each call because the property name differs from one setter
		/// to the next; with no subscribers the call does nothing.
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
