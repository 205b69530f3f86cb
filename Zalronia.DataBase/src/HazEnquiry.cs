/*
 * Maps each row of the dbo.HazEnquiry table to one HazEnquiry object for LINQ to SQL, with one
 * property per column and the column's type, length and key settings held in its mapping
 * attribute. Every setter follows the same sequence. It does nothing when the new value equals the
 * stored one. Otherwise it calls the partial OnXChanging hook with the new value, raises
 * PropertyChanging, stores the value, raises PropertyChanged with the property name and then calls
 * the partial OnXChanged hook. Raising PropertyChanging before the assignment lets a tracking
 * DataContext copy the original values first.
 */
namespace Zalronia.DataBase
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazEnquiry")]
	public partial class HazEnquiry : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One instance is shared by every object and every setter, so raising PropertyChanging
		/// allocates nothing. Because its property name is empty, a PropertyChanging listener
		/// learns that something on this object is about to change but never which property. Only
		/// PropertyChanged carries the name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// These backing fields are named in each column's Storage setting. LINQ to SQL writes
		/// query results straight into them, so values loaded from the database bypass the setters.
		/// Loading therefore runs no equality checks, raises no events and calls none of the
		/// partial hooks.
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// Nullable fields start as null, matching a column that allows NULL. Only _Id, a plain
		/// int, starts at 0 instead.
		/// </summary>
		private System.Nullable<int> _AccountId;
		
		private string _AccountNo;
		
		private string _EnquiryNo;
		
		private string _UNNo;
		
		private string _UNShippingNo;
		
		/// <summary>
		/// A nullable bool holds true, false or null. Code reading a flag such as this one must
		/// decide what null means. For example, GetValueOrDefault() turns null into false.
		/// </summary>
		private System.Nullable<bool> _SamplingRequired;
		
		private System.Nullable<System.DateTime> _DateLastSampled;
		
		private string _HazNotes;
		
		private string _Area;
		
		private string _VehicleLoadNotes;
		
		private string _Code;
		
		private string _ShortName;
		
		private string _Name;
		
		private string _Address1;
		
		private string _Address2;
		
		private string _Address3;
		
		private string _Address4;
		
		private string _Postcode;
		
		private string _TelephoneNo;
		
		private string _FaxNo;
		
		private string _SiteAddressName;
		
		private string _SiteAddress1;
		
		private string _SiteAddress2;
		
		private string _SiteAddress3;
		
		private string _SiteAddress4;
		
		private string _SitePostcode;
		
		private string _SiteContactName;
		
		private string _SiteContactInfoName;
		
		private string _SiteContactInfoJobTitle;
		
		private string _SiteContactInfoTelNo;
		
		private string _SiteContactInfoMobile;
		
		private string _SiteContactInfoFax;
		
		private string _SiteContactInfoEmail;
		
		private System.Nullable<bool> _ReceivedAtDepot;
		
		private string _EnquiryLocation;
		
		private string _EnquiryComments;
		
		private System.Nullable<System.DateTime> _QuoteDate;
		
		private System.Nullable<int> _QuoteValidForDays;
		
		private System.Nullable<System.DateTime> _QuoteSentOn;
		
		private string _QuoteSentBy;
		
		private string _QuoteSentTo;
		
		private System.Nullable<System.DateTime> _QuoteAcceptedRcvdOn;
		
		private string _QuoteAcceptedRcvdBy;
		
		private string _QuoteAcceptedOrderNo;
		
		private string _TheirReference;
		
		private string _SaleRep;
		
		private string _SalesArea;
		
		private string _SiteReference;
		
		private System.Nullable<int> _ContractTypeId;
		
		private string _VoidReason;
		
		private System.Nullable<bool> _Voided;
		
		private System.Nullable<System.DateTime> _VoidDate;
		
		private string _VoidedBy;
		
		private System.Nullable<int> _StatusId;
		
		private System.Nullable<bool> _IsJobHazardous;
		
		private System.Nullable<bool> _IsConsignmentNoteRequired;
		
		private System.Nullable<bool> _IsTransportRequired;
		
		private System.Nullable<bool> _IsDutyOfCareRequired;
		
		private string _WasteProducer;
		
		private System.Nullable<bool> _JobDetailsLFT;
		
		/// <summary>
		/// The mapped column stores this decimal with four places after the point.
		/// </summary>
		private System.Nullable<decimal> _TotalWeightKgs;

		/// <summary>
		/// The audit fields from here down are only stored by this class. Nothing here fills
		/// Created, CreatedBy, LastModified or LastModifiedBy when a property changes or a row is
		/// saved.
		/// </summary>
		private System.Nullable<bool> _Deleted;

		private System.Nullable<System.DateTime> _Created;

		private string _CreatedBy;

		private System.Nullable<System.DateTime> _LastModified;

		private string _LastModifiedBy;

		#region Extensibility Method Definitions
		/// <summary>
		/// Each pair of partial declarations gives another part of this partial class a place to
		/// react to one property. OnXChanging receives the new value while the field still holds
		/// the old one. OnXChanged runs after the field is updated and both events are raised. When
		/// no part supplies a body, the C# compiler removes the call together with the evaluation
		/// of its argument. If OnXChanging throws, the setter stops before any event or assignment,
		/// so a hook can veto a value.
		/// </summary>
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnAccountIdChanging(System.Nullable<int> value);
		partial void OnAccountIdChanged();
		partial void OnAccountNoChanging(string value);
		partial void OnAccountNoChanged();
		partial void OnEnquiryNoChanging(string value);
		partial void OnEnquiryNoChanged();
		partial void OnUNNoChanging(string value);
		partial void OnUNNoChanged();
		partial void OnUNShippingNoChanging(string value);
		partial void OnUNShippingNoChanged();
		partial void OnSamplingRequiredChanging(System.Nullable<bool> value);
		partial void OnSamplingRequiredChanged();
		partial void OnDateLastSampledChanging(System.Nullable<System.DateTime> value);
		partial void OnDateLastSampledChanged();
		partial void OnHazNotesChanging(string value);
		partial void OnHazNotesChanged();
		partial void OnAreaChanging(string value);
		partial void OnAreaChanged();
		partial void OnVehicleLoadNotesChanging(string value);
		partial void OnVehicleLoadNotesChanged();
		partial void OnCodeChanging(string value);
		partial void OnCodeChanged();
		partial void OnShortNameChanging(string value);
		partial void OnShortNameChanged();
		partial void OnNameChanging(string value);
		partial void OnNameChanged();
		partial void OnAddress1Changing(string value);
		partial void OnAddress1Changed();
		partial void OnAddress2Changing(string value);
		partial void OnAddress2Changed();
		partial void OnAddress3Changing(string value);
		partial void OnAddress3Changed();
		partial void OnAddress4Changing(string value);
		partial void OnAddress4Changed();
		partial void OnPostcodeChanging(string value);
		partial void OnPostcodeChanged();
		partial void OnTelephoneNoChanging(string value);
		partial void OnTelephoneNoChanged();
		partial void OnFaxNoChanging(string value);
		partial void OnFaxNoChanged();
		partial void OnSiteAddressNameChanging(string value);
		partial void OnSiteAddressNameChanged();
		partial void OnSiteAddress1Changing(string value);
		partial void OnSiteAddress1Changed();
		partial void OnSiteAddress2Changing(string value);
		partial void OnSiteAddress2Changed();
		partial void OnSiteAddress3Changing(string value);
		partial void OnSiteAddress3Changed();
		partial void OnSiteAddress4Changing(string value);
		partial void OnSiteAddress4Changed();
		partial void OnSitePostcodeChanging(string value);
		partial void OnSitePostcodeChanged();
		partial void OnSiteContactNameChanging(string value);
		partial void OnSiteContactNameChanged();
		partial void OnSiteContactInfoNameChanging(string value);
		partial void OnSiteContactInfoNameChanged();
		partial void OnSiteContactInfoJobTitleChanging(string value);
		partial void OnSiteContactInfoJobTitleChanged();
		partial void OnSiteContactInfoTelNoChanging(string value);
		partial void OnSiteContactInfoTelNoChanged();
		partial void OnSiteContactInfoMobileChanging(string value);
		partial void OnSiteContactInfoMobileChanged();
		partial void OnSiteContactInfoFaxChanging(string value);
		partial void OnSiteContactInfoFaxChanged();
		partial void OnSiteContactInfoEmailChanging(string value);
		partial void OnSiteContactInfoEmailChanged();
		partial void OnReceivedAtDepotChanging(System.Nullable<bool> value);
		partial void OnReceivedAtDepotChanged();
		partial void OnEnquiryLocationChanging(string value);
		partial void OnEnquiryLocationChanged();
		partial void OnEnquiryCommentsChanging(string value);
		partial void OnEnquiryCommentsChanged();
		partial void OnQuoteDateChanging(System.Nullable<System.DateTime> value);
		partial void OnQuoteDateChanged();
		partial void OnQuoteValidForDaysChanging(System.Nullable<int> value);
		partial void OnQuoteValidForDaysChanged();
		partial void OnQuoteSentOnChanging(System.Nullable<System.DateTime> value);
		partial void OnQuoteSentOnChanged();
		partial void OnQuoteSentByChanging(string value);
		partial void OnQuoteSentByChanged();
		partial void OnQuoteSentToChanging(string value);
		partial void OnQuoteSentToChanged();
		partial void OnQuoteAcceptedRcvdOnChanging(System.Nullable<System.DateTime> value);
		partial void OnQuoteAcceptedRcvdOnChanged();
		partial void OnQuoteAcceptedRcvdByChanging(string value);
		partial void OnQuoteAcceptedRcvdByChanged();
		partial void OnQuoteAcceptedOrderNoChanging(string value);
		partial void OnQuoteAcceptedOrderNoChanged();
		partial void OnTheirReferenceChanging(string value);
		partial void OnTheirReferenceChanged();
		partial void OnSaleRepChanging(string value);
		partial void OnSaleRepChanged();
		partial void OnSalesAreaChanging(string value);
		partial void OnSalesAreaChanged();
		partial void OnSiteReferenceChanging(string value);
		partial void OnSiteReferenceChanged();
		partial void OnContractTypeIdChanging(System.Nullable<int> value);
		partial void OnContractTypeIdChanged();
		partial void OnVoidReasonChanging(string value);
		partial void OnVoidReasonChanged();
		partial void OnVoidedChanging(System.Nullable<bool> value);
		partial void OnVoidedChanged();
		partial void OnVoidDateChanging(System.Nullable<System.DateTime> value);
		partial void OnVoidDateChanged();
		partial void OnVoidedByChanging(string value);
		partial void OnVoidedByChanged();
		partial void OnStatusIdChanging(System.Nullable<int> value);
		partial void OnStatusIdChanged();
		partial void OnIsJobHazardousChanging(System.Nullable<bool> value);
		partial void OnIsJobHazardousChanged();
		partial void OnIsConsignmentNoteRequiredChanging(System.Nullable<bool> value);
		partial void OnIsConsignmentNoteRequiredChanged();
		partial void OnIsTransportRequiredChanging(System.Nullable<bool> value);
		partial void OnIsTransportRequiredChanged();
		partial void OnIsDutyOfCareRequiredChanging(System.Nullable<bool> value);
		partial void OnIsDutyOfCareRequiredChanged();
		partial void OnWasteProducerChanging(string value);
		partial void OnWasteProducerChanged();
		partial void OnJobDetailsLFTChanging(System.Nullable<bool> value);
		partial void OnJobDetailsLFTChanged();
		partial void OnTotalWeightKgsChanging(System.Nullable<decimal> value);
		partial void OnTotalWeightKgsChanged();
		partial void OnDeletedChanging(System.Nullable<bool> value);
		partial void OnDeletedChanged();
		partial void OnCreatedChanging(System.Nullable<System.DateTime> value);
		partial void OnCreatedChanged();
		partial void OnCreatedByChanging(string value);
		partial void OnCreatedByChanged();
		partial void OnLastModifiedChanging(System.Nullable<System.DateTime> value);
		partial void OnLastModifiedChanged();
		partial void OnLastModifiedByChanging(string value);
		partial void OnLastModifiedByChanged();
		#endregion

		/// <summary>
		/// Leaves every field at its default: strings and nullable columns are null and Id is 0. Id
		/// only gets a real value once the object is inserted and the database generates one.
		/// </summary>
		public HazEnquiry()
		{
		}
		
		/// <summary>
		/// This is the identity primary key. IsDbGenerated keeps the column out of the INSERT
		/// statement, so any value set on a new object is not sent. AutoSync.OnInsert makes LINQ to
		/// SQL read the generated number back into the object after the insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Comparing first makes re-assigning the current value a no-op. Setting Id to 5
				// when it is already 5 raises no event and marks nothing as changed.
				if ((this._Id != value))
				{
					// The Changing hook runs first, so it sees the incoming value while _Id still
					// holds the old one.
					this.OnIdChanging(value);
					// This is raised before the field changes so that a tracking DataContext can
					// copy the original values. If it came after the assignment, that copy would
					// already hold the new value, and the change could not be told apart from the
					// original.
					this.SendPropertyChanging();
					// The assignment happens only after both the hook and PropertyChanging have
					// run without throwing.
					this._Id = value;
					// The string must match the property name exactly, because listeners such as
					// data binding look up the property by this name.
					this.SendPropertyChanged("Id");
					// The Changed hook runs last, so it sees the stored value and runs after every
					// PropertyChanged listener.
					this.OnIdChanged();
				}
			}
		}
		
		/// <summary>
		/// This is a nullable int column with no association declared in this class. AccountId is
		/// therefore a plain number, and nothing here loads or checks the account row it may refer
		/// to.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int")]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				// The lifted != on int? treats two nulls as equal and treats null as different
				// from any number. So null to null does nothing, while null to 7 or 7 to null
				// raises both events.
				if ((this._AccountId != value))
				{
					this.OnAccountIdChanging(value);
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
					this.OnAccountIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Stored in an NVarChar(50) column. The setter checks no length, so a value longer than 50
		/// characters is accepted here and only meets the column's limit when the row is saved.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountNo", DbType="NVarChar(50)")]
		public string AccountNo
		{
			get
			{
				return this._AccountNo;
			}
			set
			{
				// String != compares characters, not references, so assigning a different string
				// object with the same text raises no events. Null and the empty string count as
				// different values, so changing one to the other does raise the events.
				if ((this._AccountNo != value))
				{
					this.OnAccountNoChanging(value);
					this.SendPropertyChanging();
					this._AccountNo = value;
					this.SendPropertyChanged("AccountNo");
					this.OnAccountNoChanged();
				}
			}
		}
		
		/// <summary>
		/// EnquiryNo is an ordinary nullable NVarChar(50) column. This mapping declares no
		/// uniqueness and the class does not generate the number, so two objects can carry the same
		/// value here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnquiryNo", DbType="NVarChar(50)")]
		public string EnquiryNo
		{
			get
			{
				return this._EnquiryNo;
			}
			set
			{
				if ((this._EnquiryNo != value))
				{
					this.OnEnquiryNoChanging(value);
					this.SendPropertyChanging();
					this._EnquiryNo = value;
					this.SendPropertyChanged("EnquiryNo");
					this.OnEnquiryNoChanged();
				}
			}
		}
		
		/// <summary>
		/// This is free text of up to 50 characters, and the setter checks no format.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UNNo", DbType="NVarChar(50)")]
		public string UNNo
		{
			get
			{
				return this._UNNo;
			}
			set
			{
				if ((this._UNNo != value))
				{
					this.OnUNNoChanging(value);
					this.SendPropertyChanging();
					this._UNNo = value;
					this.SendPropertyChanged("UNNo");
					this.OnUNNoChanged();
				}
			}
		}
		
		/// <summary>
		/// This is a separate NVarChar(50) column from UNNo, and nothing here keeps the two in
		/// step.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UNShippingNo", DbType="NVarChar(50)")]
		public string UNShippingNo
		{
			get
			{
				return this._UNShippingNo;
			}
			set
			{
				if ((this._UNShippingNo != value))
				{
					this.OnUNShippingNoChanging(value);
					this.SendPropertyChanging();
					this._UNShippingNo = value;
					this.SendPropertyChanged("UNShippingNo");
					this.OnUNShippingNoChanged();
				}
			}
		}
		
		/// <summary>
		/// A Bit column mapped to bool?, so a database NULL stays distinct from false after
		/// loading.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SamplingRequired", DbType="Bit")]
		public System.Nullable<bool> SamplingRequired
		{
			get
			{
				return this._SamplingRequired;
			}
			set
			{
				if ((this._SamplingRequired != value))
				{
					this.OnSamplingRequiredChanging(value);
					this.SendPropertyChanging();
					this._SamplingRequired = value;
					this.SendPropertyChanged("SamplingRequired");
					this.OnSamplingRequiredChanged();
				}
			}
		}
		
		/// <summary>
		/// A SQL Server datetime column. It stores only dates from the year 1753 onward and rounds
		/// times to steps of about three milliseconds. As a result, DateTime.MinValue cannot be
		/// saved, and a precise time may reload slightly different.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateLastSampled", DbType="DateTime")]
		public System.Nullable<System.DateTime> DateLastSampled
		{
			get
			{
				return this._DateLastSampled;
			}
			set
			{
				if ((this._DateLastSampled != value))
				{
					this.OnDateLastSampledChanging(value);
					this.SendPropertyChanging();
					this._DateLastSampled = value;
					this.SendPropertyChanged("DateLastSampled");
					this.OnDateLastSampledChanged();
				}
			}
		}
		
		/// <summary>
		/// An NText column with UpdateCheck.Never. SQL Server cannot compare ntext values with =,
		/// so LINQ to SQL leaves this column out of the WHERE clause it builds to detect concurrent
		/// edits. Another writer's change to it is therefore overwritten without a conflict being
		/// reported.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazNotes", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string HazNotes
		{
			get
			{
				return this._HazNotes;
			}
			set
			{
				if ((this._HazNotes != value))
				{
					this.OnHazNotesChanging(value);
					this.SendPropertyChanging();
					this._HazNotes = value;
					this.SendPropertyChanged("HazNotes");
					this.OnHazNotesChanged();
				}
			}
		}
		
		/// <summary>
		/// Holds up to 250 characters. Like the other text columns, nothing in this class trims or
		/// validates it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Area", DbType="NVarChar(250)")]
		public string Area
		{
			get
			{
				return this._Area;
			}
			set
			{
				if ((this._Area != value))
				{
					this.OnAreaChanging(value);
					this.SendPropertyChanging();
					this._Area = value;
					this.SendPropertyChanged("Area");
					this.OnAreaChanged();
				}
			}
		}
		
		/// <summary>
		/// Another NText column, left out of the concurrency check for the same reason as HazNotes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleLoadNotes", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string VehicleLoadNotes
		{
			get
			{
				return this._VehicleLoadNotes;
			}
			set
			{
				if ((this._VehicleLoadNotes != value))
				{
					this.OnVehicleLoadNotesChanging(value);
					this.SendPropertyChanging();
					this._VehicleLoadNotes = value;
					this.SendPropertyChanged("VehicleLoadNotes");
					this.OnVehicleLoadNotesChanged();
				}
			}
		}
		
		/// <summary>
		/// The narrowest text column in this mapping at eight characters. A longer value is still
		/// accepted by the setter and only fails against the column when saved.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(8)")]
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
					this.OnCodeChanging(value);
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
					this.OnCodeChanged();
				}
			}
		}
		
		/// <summary>
		/// Columns without an UpdateCheck setting use the LINQ to SQL default, Always, because this
		/// mapping has no version column. Such columns take part in the conflict check: if another
		/// writer changed the column after this row was read, SubmitChanges reports a conflict
		/// instead of overwriting it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShortName", DbType="NVarChar(50)")]
		public string ShortName
		{
			get
			{
				return this._ShortName;
			}
			set
			{
				if ((this._ShortName != value))
				{
					this.OnShortNameChanging(value);
					this.SendPropertyChanging();
					this._ShortName = value;
					this.SendPropertyChanged("ShortName");
					this.OnShortNameChanged();
				}
			}
		}
		
		/// <summary>
		/// An NVarChar(250) column that takes part in the same conflict check as ShortName.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(250)")]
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
					this.OnNameChanging(value);
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
					this.OnNameChanged();
				}
			}
		}
		
		/// <summary>
		/// Address1 to Address4 are four independent NVarChar(250) columns. No rule here says which
		/// lines must be filled, and each one raises its own events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address1", DbType="NVarChar(250)")]
		public string Address1
		{
			get
			{
				return this._Address1;
			}
			set
			{
				if ((this._Address1 != value))
				{
					this.OnAddress1Changing(value);
					this.SendPropertyChanging();
					this._Address1 = value;
					this.SendPropertyChanged("Address1");
					this.OnAddress1Changed();
				}
			}
		}
		
		/// <summary>
		/// The setter is independent of the other address lines, so clearing Address1 leaves this
		/// value in place.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address2", DbType="NVarChar(250)")]
		public string Address2
		{
			get
			{
				return this._Address2;
			}
			set
			{
				if ((this._Address2 != value))
				{
					this.OnAddress2Changing(value);
					this.SendPropertyChanging();
					this._Address2 = value;
					this.SendPropertyChanged("Address2");
					this.OnAddress2Changed();
				}
			}
		}
		
		/// <summary>
		/// Follows the same change sequence as every other text property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address3", DbType="NVarChar(250)")]
		public string Address3
		{
			get
			{
				return this._Address3;
			}
			set
			{
				if ((this._Address3 != value))
				{
					this.OnAddress3Changing(value);
					this.SendPropertyChanging();
					this._Address3 = value;
					this.SendPropertyChanged("Address3");
					this.OnAddress3Changed();
				}
			}
		}
		
		/// <summary>
		/// The last of the four address lines, with the same 250-character column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address4", DbType="NVarChar(250)")]
		public string Address4
		{
			get
			{
				return this._Address4;
			}
			set
			{
				if ((this._Address4 != value))
				{
					this.OnAddress4Changing(value);
					this.SendPropertyChanging();
					this._Address4 = value;
					this.SendPropertyChanged("Address4");
					this.OnAddress4Changed();
				}
			}
		}
		
		/// <summary>
		/// Free text of up to 50 characters. The class does not normalise spacing or case, so a
		/// change in letter case alone counts as a new value and raises the events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Postcode", DbType="NVarChar(50)")]
		public string Postcode
		{
			get
			{
				return this._Postcode;
			}
			set
			{
				if ((this._Postcode != value))
				{
					this.OnPostcodeChanging(value);
					this.SendPropertyChanging();
					this._Postcode = value;
					this.SendPropertyChanged("Postcode");
					this.OnPostcodeChanged();
				}
			}
		}
		
		/// <summary>
		/// Held as a string rather than a number, so leading zeros, spaces and plus signs are kept
		/// exactly as entered.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TelephoneNo", DbType="NVarChar(50)")]
		public string TelephoneNo
		{
			get
			{
				return this._TelephoneNo;
			}
			set
			{
				if ((this._TelephoneNo != value))
				{
					this.OnTelephoneNoChanging(value);
					this.SendPropertyChanging();
					this._TelephoneNo = value;
					this.SendPropertyChanged("TelephoneNo");
					this.OnTelephoneNoChanged();
				}
			}
		}
		
		/// <summary>
		/// Held as NVarChar(50) text, like TelephoneNo.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FaxNo", DbType="NVarChar(50)")]
		public string FaxNo
		{
			get
			{
				return this._FaxNo;
			}
			set
			{
				if ((this._FaxNo != value))
				{
					this.OnFaxNoChanging(value);
					this.SendPropertyChanging();
					this._FaxNo = value;
					this.SendPropertyChanged("FaxNo");
					this.OnFaxNoChanged();
				}
			}
		}
		
		/// <summary>
		/// The Site columns form their own address set with separate fields. Changing the
		/// account-side address never updates these, and the reverse is also true.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteAddressName", DbType="NVarChar(250)")]
		public string SiteAddressName
		{
			get
			{
				return this._SiteAddressName;
			}
			set
			{
				if ((this._SiteAddressName != value))
				{
					this.OnSiteAddressNameChanging(value);
					this.SendPropertyChanging();
					this._SiteAddressName = value;
					this.SendPropertyChanged("SiteAddressName");
					this.OnSiteAddressNameChanged();
				}
			}
		}
		
		/// <summary>
		/// The first site address line, with the same 250-character limit as the account-side
		/// Address1.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteAddress1", DbType="NVarChar(250)")]
		public string SiteAddress1
		{
			get
			{
				return this._SiteAddress1;
			}
			set
			{
				if ((this._SiteAddress1 != value))
				{
					this.OnSiteAddress1Changing(value);
					this.SendPropertyChanging();
					this._SiteAddress1 = value;
					this.SendPropertyChanged("SiteAddress1");
					this.OnSiteAddress1Changed();
				}
			}
		}
		
		/// <summary>
		/// Changed independently of the other site lines.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteAddress2", DbType="NVarChar(250)")]
		public string SiteAddress2
		{
			get
			{
				return this._SiteAddress2;
			}
			set
			{
				if ((this._SiteAddress2 != value))
				{
					this.OnSiteAddress2Changing(value);
					this.SendPropertyChanging();
					this._SiteAddress2 = value;
					this.SendPropertyChanged("SiteAddress2");
					this.OnSiteAddress2Changed();
				}
			}
		}
		
		/// <summary>
		/// Follows the same change sequence as every other text property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteAddress3", DbType="NVarChar(250)")]
		public string SiteAddress3
		{
			get
			{
				return this._SiteAddress3;
			}
			set
			{
				if ((this._SiteAddress3 != value))
				{
					this.OnSiteAddress3Changing(value);
					this.SendPropertyChanging();
					this._SiteAddress3 = value;
					this.SendPropertyChanged("SiteAddress3");
					this.OnSiteAddress3Changed();
				}
			}
		}
		
		/// <summary>
		/// The last site address line.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteAddress4", DbType="NVarChar(250)")]
		public string SiteAddress4
		{
			get
			{
				return this._SiteAddress4;
			}
			set
			{
				if ((this._SiteAddress4 != value))
				{
					this.OnSiteAddress4Changing(value);
					this.SendPropertyChanging();
					this._SiteAddress4 = value;
					this.SendPropertyChanged("SiteAddress4");
					this.OnSiteAddress4Changed();
				}
			}
		}
		
		/// <summary>
		/// The site postcode column, limited to 50 characters like Postcode.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SitePostcode", DbType="NVarChar(50)")]
		public string SitePostcode
		{
			get
			{
				return this._SitePostcode;
			}
			set
			{
				if ((this._SitePostcode != value))
				{
					this.OnSitePostcodeChanging(value);
					this.SendPropertyChanging();
					this._SitePostcode = value;
					this.SendPropertyChanged("SitePostcode");
					this.OnSitePostcodeChanged();
				}
			}
		}
		
		/// <summary>
		/// A separate column from SiteContactInfoName, and no code in this class keeps the two in
		/// step.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactName", DbType="NVarChar(250)")]
		public string SiteContactName
		{
			get
			{
				return this._SiteContactName;
			}
			set
			{
				if ((this._SiteContactName != value))
				{
					this.OnSiteContactNameChanging(value);
					this.SendPropertyChanging();
					this._SiteContactName = value;
					this.SendPropertyChanged("SiteContactName");
					this.OnSiteContactNameChanged();
				}
			}
		}
		
		/// <summary>
		/// SiteContactInfoName begins a group of contact columns, each stored and tracked on its
		/// own.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactInfoName", DbType="NVarChar(250)")]
		public string SiteContactInfoName
		{
			get
			{
				return this._SiteContactInfoName;
			}
			set
			{
				if ((this._SiteContactInfoName != value))
				{
					this.OnSiteContactInfoNameChanging(value);
					this.SendPropertyChanging();
					this._SiteContactInfoName = value;
					this.SendPropertyChanged("SiteContactInfoName");
					this.OnSiteContactInfoNameChanged();
				}
			}
		}
		
		/// <summary>
		/// Free text of up to 250 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactInfoJobTitle", DbType="NVarChar(250)")]
		public string SiteContactInfoJobTitle
		{
			get
			{
				return this._SiteContactInfoJobTitle;
			}
			set
			{
				if ((this._SiteContactInfoJobTitle != value))
				{
					this.OnSiteContactInfoJobTitleChanging(value);
					this.SendPropertyChanging();
					this._SiteContactInfoJobTitle = value;
					this.SendPropertyChanged("SiteContactInfoJobTitle");
					this.OnSiteContactInfoJobTitleChanged();
				}
			}
		}
		
		/// <summary>
		/// Stored as text, so formatting such as spaces is preserved.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactInfoTelNo", DbType="NVarChar(50)")]
		public string SiteContactInfoTelNo
		{
			get
			{
				return this._SiteContactInfoTelNo;
			}
			set
			{
				if ((this._SiteContactInfoTelNo != value))
				{
					this.OnSiteContactInfoTelNoChanging(value);
					this.SendPropertyChanging();
					this._SiteContactInfoTelNo = value;
					this.SendPropertyChanged("SiteContactInfoTelNo");
					this.OnSiteContactInfoTelNoChanged();
				}
			}
		}
		
		/// <summary>
		/// A 50-character text column, handled like the other numbers kept as strings.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactInfoMobile", DbType="NVarChar(50)")]
		public string SiteContactInfoMobile
		{
			get
			{
				return this._SiteContactInfoMobile;
			}
			set
			{
				if ((this._SiteContactInfoMobile != value))
				{
					this.OnSiteContactInfoMobileChanging(value);
					this.SendPropertyChanging();
					this._SiteContactInfoMobile = value;
					this.SendPropertyChanged("SiteContactInfoMobile");
					this.OnSiteContactInfoMobileChanged();
				}
			}
		}
		
		/// <summary>
		/// A 50-character text column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactInfoFax", DbType="NVarChar(50)")]
		public string SiteContactInfoFax
		{
			get
			{
				return this._SiteContactInfoFax;
			}
			set
			{
				if ((this._SiteContactInfoFax != value))
				{
					this.OnSiteContactInfoFaxChanging(value);
					this.SendPropertyChanging();
					this._SiteContactInfoFax = value;
					this.SendPropertyChanged("SiteContactInfoFax");
					this.OnSiteContactInfoFaxChanged();
				}
			}
		}
		
		/// <summary>
		/// Up to 250 characters. The setter does no address format check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactInfoEmail", DbType="NVarChar(250)")]
		public string SiteContactInfoEmail
		{
			get
			{
				return this._SiteContactInfoEmail;
			}
			set
			{
				if ((this._SiteContactInfoEmail != value))
				{
					this.OnSiteContactInfoEmailChanging(value);
					this.SendPropertyChanging();
					this._SiteContactInfoEmail = value;
					this.SendPropertyChanged("SiteContactInfoEmail");
					this.OnSiteContactInfoEmailChanged();
				}
			}
		}
		
		/// <summary>
		/// Another three-state Bit flag. Setting it from null to false counts as a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReceivedAtDepot", DbType="Bit")]
		public System.Nullable<bool> ReceivedAtDepot
		{
			get
			{
				return this._ReceivedAtDepot;
			}
			set
			{
				if ((this._ReceivedAtDepot != value))
				{
					this.OnReceivedAtDepotChanging(value);
					this.SendPropertyChanging();
					this._ReceivedAtDepot = value;
					this.SendPropertyChanged("ReceivedAtDepot");
					this.OnReceivedAtDepotChanged();
				}
			}
		}
		
		/// <summary>
		/// Free text of up to 250 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnquiryLocation", DbType="NVarChar(250)")]
		public string EnquiryLocation
		{
			get
			{
				return this._EnquiryLocation;
			}
			set
			{
				if ((this._EnquiryLocation != value))
				{
					this.OnEnquiryLocationChanging(value);
					this.SendPropertyChanging();
					this._EnquiryLocation = value;
					this.SendPropertyChanged("EnquiryLocation");
					this.OnEnquiryLocationChanged();
				}
			}
		}
		
		/// <summary>
		/// An NText column, excluded from the concurrency check like HazNotes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnquiryComments", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string EnquiryComments
		{
			get
			{
				return this._EnquiryComments;
			}
			set
			{
				if ((this._EnquiryComments != value))
				{
					this.OnEnquiryCommentsChanging(value);
					this.SendPropertyChanging();
					this._EnquiryComments = value;
					this.SendPropertyChanged("EnquiryComments");
					this.OnEnquiryCommentsChanged();
				}
			}
		}
		
		/// <summary>
		/// QuoteDate and QuoteValidForDays are separate columns, and nothing here computes an
		/// expiry from them. A caller doing so must handle null in either one; for example,
		/// QuoteDate.Value.AddDays(QuoteValidForDays.Value) with 30 days lands thirty days later.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> QuoteDate
		{
			get
			{
				return this._QuoteDate;
			}
			set
			{
				if ((this._QuoteDate != value))
				{
					this.OnQuoteDateChanging(value);
					this.SendPropertyChanging();
					this._QuoteDate = value;
					this.SendPropertyChanged("QuoteDate");
					this.OnQuoteDateChanged();
				}
			}
		}
		
		/// <summary>
		/// An int? that the setter does not range-check, so zero or a negative count is stored as
		/// given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteValidForDays", DbType="Int")]
		public System.Nullable<int> QuoteValidForDays
		{
			get
			{
				return this._QuoteValidForDays;
			}
			set
			{
				if ((this._QuoteValidForDays != value))
				{
					this.OnQuoteValidForDaysChanging(value);
					this.SendPropertyChanging();
					this._QuoteValidForDays = value;
					this.SendPropertyChanged("QuoteValidForDays");
					this.OnQuoteValidForDaysChanged();
				}
			}
		}
		
		/// <summary>
		/// Another SQL Server datetime column, with the same range and rounding as DateTime columns
		/// above.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteSentOn", DbType="DateTime")]
		public System.Nullable<System.DateTime> QuoteSentOn
		{
			get
			{
				return this._QuoteSentOn;
			}
			set
			{
				if ((this._QuoteSentOn != value))
				{
					this.OnQuoteSentOnChanging(value);
					this.SendPropertyChanging();
					this._QuoteSentOn = value;
					this.SendPropertyChanged("QuoteSentOn");
					this.OnQuoteSentOnChanged();
				}
			}
		}
		
		/// <summary>
		/// Up to 250 characters, with no link to any user record.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteSentBy", DbType="NVarChar(250)")]
		public string QuoteSentBy
		{
			get
			{
				return this._QuoteSentBy;
			}
			set
			{
				if ((this._QuoteSentBy != value))
				{
					this.OnQuoteSentByChanging(value);
					this.SendPropertyChanging();
					this._QuoteSentBy = value;
					this.SendPropertyChanged("QuoteSentBy");
					this.OnQuoteSentByChanged();
				}
			}
		}
		
		/// <summary>
		/// Free text of up to 250 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteSentTo", DbType="NVarChar(250)")]
		public string QuoteSentTo
		{
			get
			{
				return this._QuoteSentTo;
			}
			set
			{
				if ((this._QuoteSentTo != value))
				{
					this.OnQuoteSentToChanging(value);
					this.SendPropertyChanging();
					this._QuoteSentTo = value;
					this.SendPropertyChanged("QuoteSentTo");
					this.OnQuoteSentToChanged();
				}
			}
		}
		
		/// <summary>
		/// A datetime column that is set independently of the quote-sent columns. Nothing here
		/// enforces any order between them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteAcceptedRcvdOn", DbType="DateTime")]
		public System.Nullable<System.DateTime> QuoteAcceptedRcvdOn
		{
			get
			{
				return this._QuoteAcceptedRcvdOn;
			}
			set
			{
				if ((this._QuoteAcceptedRcvdOn != value))
				{
					this.OnQuoteAcceptedRcvdOnChanging(value);
					this.SendPropertyChanging();
					this._QuoteAcceptedRcvdOn = value;
					this.SendPropertyChanged("QuoteAcceptedRcvdOn");
					this.OnQuoteAcceptedRcvdOnChanged();
				}
			}
		}
		
		/// <summary>
		/// Free text of up to 250 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteAcceptedRcvdBy", DbType="NVarChar(250)")]
		public string QuoteAcceptedRcvdBy
		{
			get
			{
				return this._QuoteAcceptedRcvdBy;
			}
			set
			{
				if ((this._QuoteAcceptedRcvdBy != value))
				{
					this.OnQuoteAcceptedRcvdByChanging(value);
					this.SendPropertyChanging();
					this._QuoteAcceptedRcvdBy = value;
					this.SendPropertyChanged("QuoteAcceptedRcvdBy");
					this.OnQuoteAcceptedRcvdByChanged();
				}
			}
		}
		
		/// <summary>
		/// Limited to 50 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteAcceptedOrderNo", DbType="NVarChar(50)")]
		public string QuoteAcceptedOrderNo
		{
			get
			{
				return this._QuoteAcceptedOrderNo;
			}
			set
			{
				if ((this._QuoteAcceptedOrderNo != value))
				{
					this.OnQuoteAcceptedOrderNoChanging(value);
					this.SendPropertyChanging();
					this._QuoteAcceptedOrderNo = value;
					this.SendPropertyChanged("QuoteAcceptedOrderNo");
					this.OnQuoteAcceptedOrderNoChanged();
				}
			}
		}
		
		/// <summary>
		/// Free text of up to 50 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TheirReference", DbType="NVarChar(50)")]
		public string TheirReference
		{
			get
			{
				return this._TheirReference;
			}
			set
			{
				if ((this._TheirReference != value))
				{
					this.OnTheirReferenceChanging(value);
					this.SendPropertyChanging();
					this._TheirReference = value;
					this.SendPropertyChanged("TheirReference");
					this.OnTheirReferenceChanged();
				}
			}
		}
		
		/// <summary>
		/// A 50-character text column, separate from SalesArea.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SaleRep", DbType="NVarChar(50)")]
		public string SaleRep
		{
			get
			{
				return this._SaleRep;
			}
			set
			{
				if ((this._SaleRep != value))
				{
					this.OnSaleRepChanging(value);
					this.SendPropertyChanging();
					this._SaleRep = value;
					this.SendPropertyChanged("SaleRep");
					this.OnSaleRepChanged();
				}
			}
		}
		
		/// <summary>
		/// A 50-character text column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SalesArea", DbType="NVarChar(50)")]
		public string SalesArea
		{
			get
			{
				return this._SalesArea;
			}
			set
			{
				if ((this._SalesArea != value))
				{
					this.OnSalesAreaChanging(value);
					this.SendPropertyChanging();
					this._SalesArea = value;
					this.SendPropertyChanged("SalesArea");
					this.OnSalesAreaChanged();
				}
			}
		}
		
		/// <summary>
		/// Up to 250 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteReference", DbType="NVarChar(250)")]
		public string SiteReference
		{
			get
			{
				return this._SiteReference;
			}
			set
			{
				if ((this._SiteReference != value))
				{
					this.OnSiteReferenceChanging(value);
					this.SendPropertyChanging();
					this._SiteReference = value;
					this.SendPropertyChanged("SiteReference");
					this.OnSiteReferenceChanged();
				}
			}
		}
		
		/// <summary>
		/// A plain nullable int with no association declared here, so the class neither loads nor
		/// validates a matching row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractTypeId", DbType="Int")]
		public System.Nullable<int> ContractTypeId
		{
			get
			{
				return this._ContractTypeId;
			}
			set
			{
				if ((this._ContractTypeId != value))
				{
					this.OnContractTypeIdChanging(value);
					this.SendPropertyChanging();
					this._ContractTypeId = value;
					this.SendPropertyChanged("ContractTypeId");
					this.OnContractTypeIdChanged();
				}
			}
		}
		
		/// <summary>
		/// An NText column, excluded from the concurrency check like HazNotes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VoidReason", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string VoidReason
		{
			get
			{
				return this._VoidReason;
			}
			set
			{
				if ((this._VoidReason != value))
				{
					this.OnVoidReasonChanging(value);
					this.SendPropertyChanging();
					this._VoidReason = value;
					this.SendPropertyChanged("VoidReason");
					this.OnVoidReasonChanged();
				}
			}
		}
		
		/// <summary>
		/// Voided, VoidDate, VoidedBy and VoidReason are independent columns. Setting Voided to
		/// true fills none of the others, so a caller voiding a row must set each one itself.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Voided", DbType="Bit")]
		public System.Nullable<bool> Voided
		{
			get
			{
				return this._Voided;
			}
			set
			{
				if ((this._Voided != value))
				{
					this.OnVoidedChanging(value);
					this.SendPropertyChanging();
					this._Voided = value;
					this.SendPropertyChanged("Voided");
					this.OnVoidedChanged();
				}
			}
		}
		
		/// <summary>
		/// A datetime column that no setter here fills automatically.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VoidDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> VoidDate
		{
			get
			{
				return this._VoidDate;
			}
			set
			{
				if ((this._VoidDate != value))
				{
					this.OnVoidDateChanging(value);
					this.SendPropertyChanging();
					this._VoidDate = value;
					this.SendPropertyChanged("VoidDate");
					this.OnVoidDateChanged();
				}
			}
		}
		
		/// <summary>
		/// Limited to 50 characters, unlike CreatedBy and LastModifiedBy, which allow 250.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VoidedBy", DbType="NVarChar(50)")]
		public string VoidedBy
		{
			get
			{
				return this._VoidedBy;
			}
			set
			{
				if ((this._VoidedBy != value))
				{
					this.OnVoidedByChanging(value);
					this.SendPropertyChanging();
					this._VoidedBy = value;
					this.SendPropertyChanged("VoidedBy");
					this.OnVoidedByChanged();
				}
			}
		}
		
		/// <summary>
		/// A plain nullable int. This class does not restrict which numbers it may hold.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusId", DbType="Int")]
		public System.Nullable<int> StatusId
		{
			get
			{
				return this._StatusId;
			}
			set
			{
				if ((this._StatusId != value))
				{
					this.OnStatusIdChanging(value);
					this.SendPropertyChanging();
					this._StatusId = value;
					this.SendPropertyChanged("StatusId");
					this.OnStatusIdChanged();
				}
			}
		}
		
		/// <summary>
		/// A three-state flag whose null value is kept distinct from false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsJobHazardous", DbType="Bit")]
		public System.Nullable<bool> IsJobHazardous
		{
			get
			{
				return this._IsJobHazardous;
			}
			set
			{
				if ((this._IsJobHazardous != value))
				{
					this.OnIsJobHazardousChanging(value);
					this.SendPropertyChanging();
					this._IsJobHazardous = value;
					this.SendPropertyChanged("IsJobHazardous");
					this.OnIsJobHazardousChanged();
				}
			}
		}
		
		/// <summary>
		/// Set independently of IsJobHazardous. No flag in this class changes another.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsConsignmentNoteRequired", DbType="Bit")]
		public System.Nullable<bool> IsConsignmentNoteRequired
		{
			get
			{
				return this._IsConsignmentNoteRequired;
			}
			set
			{
				if ((this._IsConsignmentNoteRequired != value))
				{
					this.OnIsConsignmentNoteRequiredChanging(value);
					this.SendPropertyChanging();
					this._IsConsignmentNoteRequired = value;
					this.SendPropertyChanged("IsConsignmentNoteRequired");
					this.OnIsConsignmentNoteRequiredChanged();
				}
			}
		}
		
		/// <summary>
		/// Another independent nullable Bit flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsTransportRequired", DbType="Bit")]
		public System.Nullable<bool> IsTransportRequired
		{
			get
			{
				return this._IsTransportRequired;
			}
			set
			{
				if ((this._IsTransportRequired != value))
				{
					this.OnIsTransportRequiredChanging(value);
					this.SendPropertyChanging();
					this._IsTransportRequired = value;
					this.SendPropertyChanged("IsTransportRequired");
					this.OnIsTransportRequiredChanged();
				}
			}
		}
		
		/// <summary>
		/// Another independent nullable Bit flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDutyOfCareRequired", DbType="Bit")]
		public System.Nullable<bool> IsDutyOfCareRequired
		{
			get
			{
				return this._IsDutyOfCareRequired;
			}
			set
			{
				if ((this._IsDutyOfCareRequired != value))
				{
					this.OnIsDutyOfCareRequiredChanging(value);
					this.SendPropertyChanging();
					this._IsDutyOfCareRequired = value;
					this.SendPropertyChanged("IsDutyOfCareRequired");
					this.OnIsDutyOfCareRequiredChanged();
				}
			}
		}
		
		/// <summary>
		/// An NText column, excluded from the concurrency check like HazNotes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteProducer", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string WasteProducer
		{
			get
			{
				return this._WasteProducer;
			}
			set
			{
				if ((this._WasteProducer != value))
				{
					this.OnWasteProducerChanging(value);
					this.SendPropertyChanging();
					this._WasteProducer = value;
					this.SendPropertyChanged("WasteProducer");
					this.OnWasteProducerChanged();
				}
			}
		}
		
		/// <summary>
		/// A nullable Bit flag, tracked like the others.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobDetailsLFT", DbType="Bit")]
		public System.Nullable<bool> JobDetailsLFT
		{
			get
			{
				return this._JobDetailsLFT;
			}
			set
			{
				if ((this._JobDetailsLFT != value))
				{
					this.OnJobDetailsLFTChanging(value);
					this.SendPropertyChanging();
					this._JobDetailsLFT = value;
					this.SendPropertyChanged("JobDetailsLFT");
					this.OnJobDetailsLFTChanged();
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,4) keeps four places after the point and at most fourteen before it. SQL
		/// Server rounds extra places on save, so 12.34567 reloads as 12.3457.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalWeightKgs", DbType="Decimal(18,4)")]
		public System.Nullable<decimal> TotalWeightKgs
		{
			get
			{
				return this._TotalWeightKgs;
			}
			set
			{
				if ((this._TotalWeightKgs != value))
				{
					this.OnTotalWeightKgsChanging(value);
					this.SendPropertyChanging();
					this._TotalWeightKgs = value;
					this.SendPropertyChanged("TotalWeightKgs");
					this.OnTotalWeightKgsChanged();
				}
			}
		}
		
		/// <summary>
		/// Setting Deleted only changes this column when saved; the row stays in the table. Nothing
		/// in this class hides rows with Deleted set to true.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit")]
		public System.Nullable<bool> Deleted
		{
			get
			{
				return this._Deleted;
			}
			set
			{
				if ((this._Deleted != value))
				{
					this.OnDeletedChanging(value);
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
					this.OnDeletedChanged();
				}
			}
		}

		/// <summary>
		/// Not filled automatically. A caller must set it before the first save if it should have a
		/// value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime")]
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
					this.OnCreatedChanging(value);
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
					this.OnCreatedChanged();
				}
			}
		}

		/// <summary>
		/// Free text of up to 250 characters, set only by the caller.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)")]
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
					this.OnCreatedByChanging(value);
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
					this.OnCreatedByChanged();
				}
			}
		}

		/// <summary>
		/// Not updated when other properties change. The caller must set it for each save where it
		/// matters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime")]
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
					this.OnLastModifiedChanging(value);
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
					this.OnLastModifiedChanged();
				}
			}
		}

		/// <summary>
		/// Free text of up to 250 characters, set only by the caller.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)")]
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
					this.OnLastModifiedByChanging(value);
					this.SendPropertyChanging();
					this._LastModifiedBy = value;
					this.SendPropertyChanged("LastModifiedBy");
					this.OnLastModifiedByChanged();
				}
			}
		}
		
		/// <summary>
		/// Raised by every setter before its field changes, always with the shared empty-name
		/// arguments.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised by every setter after its field changes, carrying that property's name.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual so that a derived class can change how the notification is raised. Every setter
		/// routes through it.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// With no subscriber, such as on an object not attached to a DataContext, the setter
			// simply skips the event.
			if ((this.PropertyChanging != null))
			{
				// Passes this object as sender and the shared arguments.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Virtual like SendPropertyChanging. It is called after the assignment with the exact
		/// property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Creates new arguments on each call, because each one carries a different
				// property name.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
