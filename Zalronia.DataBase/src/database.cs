/*
 * Gives the rest of the program typed LINQ to SQL access to one SQL Server database through a
 * DataContext subclass. It exposes one queryable table property per mapped entity type and one
 * wrapper method per stored procedure. Each of the five constructors hands a connection and a
 * mapping source to the base DataContext, then copies the process-wide NewDefaultCommandTimeout
 * onto the new instance if it is positive, so that static must be set before a context is built to
 * affect it. Table queries and procedure calls made through one instance share its connection and
 * command timeout, and entities read from its tables are written back only when the base
 * SubmitChanges is called on that instance.
 */
using Zalronia.DataBase;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace Zalronia.DataBase
{
	using System.Configuration;
	using System.Data;
	using System.Data.Linq.Mapping;
	using System.Reflection;
	using Zalronia.DataBase.SProcs;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="Zalronia")]
	public partial class ZalroniaDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// One AttributeMappingSource kept in a static field and handed to the base class by the
		/// first three constructors. Every context built that way reads its table, column and
		/// procedure mappings from the attributes through the same source object, instead of each
		/// instance creating its own. The last two constructors declare a parameter with the same
		/// name, which hides this field inside them, so they pass the caller's source instead.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		/// <summary>
		/// Command timeout, in seconds, that each new context takes; 0 leaves the provider's default.
		/// </summary>
		public static int NewDefaultCommandTimeout;
		
		/// <summary>
		/// Looks up the connection string in the application configuration under the same name the
		/// Database attribute carries. If that entry is missing, the ConnectionStrings indexer
		/// yields null and reading ConnectionString throws NullReferenceException while the
		/// base-constructor argument is evaluated. A missing configuration entry therefore fails at
		/// construction, not at the first query.
		/// </summary>
		public ZalroniaDataContext() : 
				base(global::System.Configuration.ConfigurationManager.ConnectionStrings["Zalronia"].ConnectionString, mappingSource)
		{
			// A constructor body runs only after the base constructor returns, so the connection
			// and provider already exist when the timeout is applied. All five constructors end
			// with this same call, so no construction path misses the shared timeout.
			this.ApplyDefaultCommandTimeout();
		}
		
		/// <summary>
		/// The string is passed straight to the base DataContext, which accepts a full connection
		/// string as well as a file or server name. No connection is opened here; the base class
		/// opens one when a query or procedure call first needs it.
		/// </summary>
		public ZalroniaDataContext(string connection) : 
				base(connection, mappingSource)
		{
			// Applied here as in every other constructor, so a context built from an explicit
			// connection string gets the same timeout as one built from configuration.
			this.ApplyDefaultCommandTimeout();
		}
		
		/// <summary>
		/// Wraps an existing IDbConnection instead of creating one. The caller keeps ownership of
		/// that connection and must keep it usable for as long as this context runs queries or
		/// procedures through it. A connection that is already open when passed in is left open by
		/// the context.
		/// </summary>
		public ZalroniaDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
			this.ApplyDefaultCommandTimeout();
		}
		
		/// <summary>
		/// Inside this constructor, the mappingSource parameter hides the static field of the same
		/// name, so the base class receives the caller's source. Table and procedure mapping then
		/// follows that source rather than the shared attribute source.
		/// </summary>
		public ZalroniaDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			this.ApplyDefaultCommandTimeout();
		}
		
		/// <summary>
		/// Combines a caller-supplied connection with a caller-supplied mapping source. As in the
		/// string overload, the parameter name hides the static mappingSource field, and connection
		/// ownership stays with the caller.
		/// </summary>
		public ZalroniaDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			this.ApplyDefaultCommandTimeout();
		}
		
		/// <summary>
		/// Copies the static NewDefaultCommandTimeout onto this instance's CommandTimeout only when
		/// it is greater than zero; negative values are ignored just like zero. For example, with
		/// the static at 120 each new context gives its commands 120 seconds, while at -5 the check
		/// fails and the base default stays. The static is read once per construction, so changing
		/// it later leaves existing contexts untouched.
		/// </summary>
		private void ApplyDefaultCommandTimeout()
		{
			if ((NewDefaultCommandTimeout > 0))
			{
				// The context's CommandTimeout applies to every command it issues afterwards. That
				// covers both the SQL translated from LINQ queries on the table properties and the
				// stored procedure calls in the wrapper methods, so this one assignment sets the
				// limit for both.
				this.CommandTimeout = NewDefaultCommandTimeout;
			}
		}
		
		/// <summary>
		/// Every table property works the same way: it calls GetTable&lt;T&gt;, which returns the
		/// Table&lt;T&gt; the context keeps for that entity type. Repeated reads of a property on
		/// one instance therefore give back the same table object. Nothing reaches the database at
		/// this point. A query built on the table is translated to SQL and run only when it is
		/// enumerated or forced by an operator such as First, Count or ToList.
		/// </summary>
		public System.Data.Linq.Table<AccountAddress> AccountAddresses
		{
			get
			{
				return this.GetTable<AccountAddress>();
			}
		}
		
		public System.Data.Linq.Table<AccountManager> AccountManagers
		{
			get
			{
				return this.GetTable<AccountManager>();
			}
		}
		
		public System.Data.Linq.Table<AccountSegment> AccountSegments
		{
			get
			{
				return this.GetTable<AccountSegment>();
			}
		}
		
		public System.Data.Linq.Table<AccountSyncConflict> AccountSyncConflicts
		{
			get
			{
				return this.GetTable<AccountSyncConflict>();
			}
		}
		
		public System.Data.Linq.Table<AccountTerm> AccountTerms
		{
			get
			{
				return this.GetTable<AccountTerm>();
			}
		}
		
		/// <summary>
		/// Entities read through this or any other table property are tracked by this context
		/// instance. Edits to them reach the database only through SubmitChanges on the same
		/// instance; an object fetched by one context is not tracked by another unless it is
		/// explicitly attached there.
		/// </summary>
		public System.Data.Linq.Table<Account> Accounts
		{
			get
			{
				return this.GetTable<Account>();
			}
		}
		
		public System.Data.Linq.Table<ActionEvent> ActionEvents
		{
			get
			{
				return this.GetTable<ActionEvent>();
			}
		}
		
		public System.Data.Linq.Table<ActivityCode> ActivityCodes
		{
			get
			{
				return this.GetTable<ActivityCode>();
			}
		}
		
		public System.Data.Linq.Table<AddressAccessTime> AddressAccessTimes
		{
			get
			{
				return this.GetTable<AddressAccessTime>();
			}
		}
		
		public System.Data.Linq.Table<AddressHaulageRate> AddressHaulageRates
		{
			get
			{
				return this.GetTable<AddressHaulageRate>();
			}
		}
		
		public System.Data.Linq.Table<AddressOutletProductCompany> AddressOutletProductCompanies
		{
			get
			{
				return this.GetTable<AddressOutletProductCompany>();
			}
		}
		
		public System.Data.Linq.Table<AddressOutletZone> AddressOutletZones
		{
			get
			{
				return this.GetTable<AddressOutletZone>();
			}
		}
		
		public System.Data.Linq.Table<AddressOutlet> AddressOutlets
		{
			get
			{
				return this.GetTable<AddressOutlet>();
			}
		}
		
		public System.Data.Linq.Table<AddressProjectPhase> AddressProjectPhases
		{
			get
			{
				return this.GetTable<AddressProjectPhase>();
			}
		}
		
		public System.Data.Linq.Table<AddressReportGroup> AddressReportGroups
		{
			get
			{
				return this.GetTable<AddressReportGroup>();
			}
		}
		
		public System.Data.Linq.Table<AddressRiskAssessment> AddressRiskAssessments
		{
			get
			{
				return this.GetTable<AddressRiskAssessment>();
			}
		}
		
		public System.Data.Linq.Table<AddressType> AddressTypes
		{
			get
			{
				return this.GetTable<AddressType>();
			}
		}
		
		/// <summary>
		/// Reading the same row twice through one context returns the same object, because the base
		/// identity cache maps each primary key to a single entity instance. Values changed in the
		/// database after the first read are not copied into that object unless Refresh is called
		/// or a new context is used.
		/// </summary>
		public System.Data.Linq.Table<Address> Addresses
		{
			get
			{
				return this.GetTable<Address>();
			}
		}
		
		public System.Data.Linq.Table<AdobeSignAgreement> AdobeSignAgreements
		{
			get
			{
				return this.GetTable<AdobeSignAgreement>();
			}
		}
		
		public System.Data.Linq.Table<AreaCode> AreaCodes
		{
			get
			{
				return this.GetTable<AreaCode>();
			}
		}
		
		public System.Data.Linq.Table<AreaPostcode> AreaPostcodes
		{
			get
			{
				return this.GetTable<AreaPostcode>();
			}
		}
		
		/// <summary>
		/// The property has the same name as its entity type. Inside the generic argument only
		/// types are looked up, so GetTable&lt;BackendServiceStatus&gt; still binds to the entity
		/// class rather than to this property. The same holds for EventStatus, QuoteStatus,
		/// SupplierStatus and the other properties named exactly like their types.
		/// </summary>
		public System.Data.Linq.Table<BackendServiceStatus> BackendServiceStatus
		{
			get
			{
				return this.GetTable<BackendServiceStatus>();
			}
		}
		
		public System.Data.Linq.Table<BatchPlantOutlet> BatchPlantOutlets
		{
			get
			{
				return this.GetTable<BatchPlantOutlet>();
			}
		}
		
		public System.Data.Linq.Table<BatchPlant> BatchPlants
		{
			get
			{
				return this.GetTable<BatchPlant>();
			}
		}
		
		public System.Data.Linq.Table<BatchTicket> BatchTickets
		{
			get
			{
				return this.GetTable<BatchTicket>();
			}
		}
		
		public System.Data.Linq.Table<Batch> Batches
		{
			get
			{
				return this.GetTable<Batch>();
			}
		}
		
		public System.Data.Linq.Table<BayOutlet> BayOutlets
		{
			get
			{
				return this.GetTable<BayOutlet>();
			}
		}
		
		public System.Data.Linq.Table<Bay> Bays
		{
			get
			{
				return this.GetTable<Bay>();
			}
		}
		
		public System.Data.Linq.Table<BinLift> BinLifts
		{
			get
			{
				return this.GetTable<BinLift>();
			}
		}
		
		public System.Data.Linq.Table<Bin> Bins
		{
			get
			{
				return this.GetTable<Bin>();
			}
		}
		
		public System.Data.Linq.Table<CancellationType> CancellationTypes
		{
			get
			{
				return this.GetTable<CancellationType>();
			}
		}
		
		public System.Data.Linq.Table<CaseCategory> CaseCategories
		{
			get
			{
				return this.GetTable<CaseCategory>();
			}
		}
		
		public System.Data.Linq.Table<CaseFlowItem> CaseFlowItems
		{
			get
			{
				return this.GetTable<CaseFlowItem>();
			}
		}
		
		public System.Data.Linq.Table<CaseFlow> CaseFlows
		{
			get
			{
				return this.GetTable<CaseFlow>();
			}
		}
		
		public System.Data.Linq.Table<CaseSLA> CaseSLAs
		{
			get
			{
				return this.GetTable<CaseSLA>();
			}
		}
		
		public System.Data.Linq.Table<CaseUserAssignedDefault> CaseUserAssignedDefaults
		{
			get
			{
				return this.GetTable<CaseUserAssignedDefault>();
			}
		}
		
		public System.Data.Linq.Table<CaseUserLastViewed> CaseUserLastVieweds
		{
			get
			{
				return this.GetTable<CaseUserLastViewed>();
			}
		}
		
		public System.Data.Linq.Table<Case> Cases
		{
			get
			{
				return this.GetTable<Case>();
			}
		}
		
		public System.Data.Linq.Table<CollectionPrice> CollectionPrices
		{
			get
			{
				return this.GetTable<CollectionPrice>();
			}
		}
		
		public System.Data.Linq.Table<Collection> Collections
		{
			get
			{
				return this.GetTable<Collection>();
			}
		}
		
		public System.Data.Linq.Table<Comment> Comments
		{
			get
			{
				return this.GetTable<Comment>();
			}
		}
		
		public System.Data.Linq.Table<Company> Companies
		{
			get
			{
				return this.GetTable<Company>();
			}
		}
		
		public System.Data.Linq.Table<Competitor> Competitors
		{
			get
			{
				return this.GetTable<Competitor>();
			}
		}
		
		public System.Data.Linq.Table<CompletedCollection> CompletedCollections
		{
			get
			{
				return this.GetTable<CompletedCollection>();
			}
		}
		
		public System.Data.Linq.Table<CongestionPostcode> CongestionPostcodes
		{
			get
			{
				return this.GetTable<CongestionPostcode>();
			}
		}
		
		public System.Data.Linq.Table<Consignment> Consignments
		{
			get
			{
				return this.GetTable<Consignment>();
			}
		}
		
		public System.Data.Linq.Table<ContactType> ContactTypes
		{
			get
			{
				return this.GetTable<ContactType>();
			}
		}
		
		public System.Data.Linq.Table<Contact> Contacts
		{
			get
			{
				return this.GetTable<Contact>();
			}
		}
		
		public System.Data.Linq.Table<ContainerMovement> ContainerMovements
		{
			get
			{
				return this.GetTable<ContainerMovement>();
			}
		}
		
		public System.Data.Linq.Table<ContainerWeightAlert> ContainerWeightAlerts
		{
			get
			{
				return this.GetTable<ContainerWeightAlert>();
			}
		}
		
		public System.Data.Linq.Table<Container> Containers
		{
			get
			{
				return this.GetTable<Container>();
			}
		}
		
		public System.Data.Linq.Table<Coupling> Couplings
		{
			get
			{
				return this.GetTable<Coupling>();
			}
		}
		
		public System.Data.Linq.Table<CreditCardTransaction> CreditCardTransactions
		{
			get
			{
				return this.GetTable<CreditCardTransaction>();
			}
		}
		
		public System.Data.Linq.Table<CreditCardType> CreditCardTypes
		{
			get
			{
				return this.GetTable<CreditCardType>();
			}
		}
		
		public System.Data.Linq.Table<CreditCard> CreditCards
		{
			get
			{
				return this.GetTable<CreditCard>();
			}
		}
		
		public System.Data.Linq.Table<CreditControl> CreditControls
		{
			get
			{
				return this.GetTable<CreditControl>();
			}
		}
		
		public System.Data.Linq.Table<CreditReason> CreditReasons
		{
			get
			{
				return this.GetTable<CreditReason>();
			}
		}
		
		public System.Data.Linq.Table<Currency> Currencies
		{
			get
			{
				return this.GetTable<Currency>();
			}
		}
		
		public System.Data.Linq.Table<DataCleanRunTracker> DataCleanRunTrackers
		{
			get
			{
				return this.GetTable<DataCleanRunTracker>();
			}
		}
		
		public System.Data.Linq.Table<DataCleanRun> DataCleanRuns
		{
			get
			{
				return this.GetTable<DataCleanRun>();
			}
		}
		
		public System.Data.Linq.Table<DocRunTracker> DocRunTrackers
		{
			get
			{
				return this.GetTable<DocRunTracker>();
			}
		}
		
		public System.Data.Linq.Table<DriverCompany> DriverCompanies
		{
			get
			{
				return this.GetTable<DriverCompany>();
			}
		}
		
		public System.Data.Linq.Table<Driver> Drivers
		{
			get
			{
				return this.GetTable<Driver>();
			}
		}
		
		public System.Data.Linq.Table<DutyOfCareItem> DutyOfCareItems
		{
			get
			{
				return this.GetTable<DutyOfCareItem>();
			}
		}
		
		public System.Data.Linq.Table<DutyofCareUnsigned> DutyofCareUnsigneds
		{
			get
			{
				return this.GetTable<DutyofCareUnsigned>();
			}
		}
		
		public System.Data.Linq.Table<DutyofCare> DutyofCares
		{
			get
			{
				return this.GetTable<DutyofCare>();
			}
		}
		
		public System.Data.Linq.Table<DynamicStatsWasteCompletion> DynamicStatsWasteCompletions
		{
			get
			{
				return this.GetTable<DynamicStatsWasteCompletion>();
			}
		}
		
		public System.Data.Linq.Table<EAArea> EAAreas
		{
			get
			{
				return this.GetTable<EAArea>();
			}
		}
		
		public System.Data.Linq.Table<EALocation> EALocations
		{
			get
			{
				return this.GetTable<EALocation>();
			}
		}
		
		public System.Data.Linq.Table<EWCCode> EWCCodes
		{
			get
			{
				return this.GetTable<EWCCode>();
			}
		}
		
		public System.Data.Linq.Table<EWCWasteStream> EWCWasteStreams
		{
			get
			{
				return this.GetTable<EWCWasteStream>();
			}
		}
		
		public System.Data.Linq.Table<EmailOpenRate> EmailOpenRates
		{
			get
			{
				return this.GetTable<EmailOpenRate>();
			}
		}
		
		public System.Data.Linq.Table<EmailRule> EmailRules
		{
			get
			{
				return this.GetTable<EmailRule>();
			}
		}
		
		public System.Data.Linq.Table<Email> Emails
		{
			get
			{
				return this.GetTable<Email>();
			}
		}
		
		public System.Data.Linq.Table<EventActionType> EventActionTypes
		{
			get
			{
				return this.GetTable<EventActionType>();
			}
		}
		
		public System.Data.Linq.Table<EventAssigneeAsignee> EventAssigneeAsignees
		{
			get
			{
				return this.GetTable<EventAssigneeAsignee>();
			}
		}
		
		public System.Data.Linq.Table<EventAssignee> EventAssignees
		{
			get
			{
				return this.GetTable<EventAssignee>();
			}
		}
		
		/// <summary>
		/// As with the other properties named after their types, the type argument resolves to the
		/// entity class. Elsewhere in this class, the bare name EventStatus in an expression means
		/// this property.
		/// </summary>
		public System.Data.Linq.Table<EventStatus> EventStatus
		{
			get
			{
				return this.GetTable<EventStatus>();
			}
		}
		
		public System.Data.Linq.Table<EventUpdateHistory> EventUpdateHistories
		{
			get
			{
				return this.GetTable<EventUpdateHistory>();
			}
		}
		
		public System.Data.Linq.Table<Event> Events
		{
			get
			{
				return this.GetTable<Event>();
			}
		}
		
		public System.Data.Linq.Table<ExceptionType> ExceptionTypes
		{
			get
			{
				return this.GetTable<ExceptionType>();
			}
		}
		
		public System.Data.Linq.Table<ExcludedProduct> ExcludedProducts
		{
			get
			{
				return this.GetTable<ExcludedProduct>();
			}
		}
		
		public System.Data.Linq.Table<ExternalImportException> ExternalImportExceptions
		{
			get
			{
				return this.GetTable<ExternalImportException>();
			}
		}
		
		public System.Data.Linq.Table<ExternalMsg> ExternalMsgs
		{
			get
			{
				return this.GetTable<ExternalMsg>();
			}
		}
		
		public System.Data.Linq.Table<ExternalMsgItem> ExternalMsgItems
		{
			get
			{
				return this.GetTable<ExternalMsgItem>();
			}
		}
		
		public System.Data.Linq.Table<ExternalTableReference> ExternalTableReferences
		{
			get
			{
				return this.GetTable<ExternalTableReference>();
			}
		}
		
		public System.Data.Linq.Table<ExternalTicket> ExternalTickets
		{
			get
			{
				return this.GetTable<ExternalTicket>();
			}
		}
		
		public System.Data.Linq.Table<FacilityType> FacilityTypes
		{
			get
			{
				return this.GetTable<FacilityType>();
			}
		}
		
		public System.Data.Linq.Table<FrequencySetup> FrequencySetups
		{
			get
			{
				return this.GetTable<FrequencySetup>();
			}
		}
		
		public System.Data.Linq.Table<GreyList> GreyLists
		{
			get
			{
				return this.GetTable<GreyList>();
			}
		}
		
		public System.Data.Linq.Table<GroupingLevel1Sub> GroupingLevel1Subs
		{
			get
			{
				return this.GetTable<GroupingLevel1Sub>();
			}
		}
		
		public System.Data.Linq.Table<HazCOMAH> HazCOMAHs
		{
			get
			{
				return this.GetTable<HazCOMAH>();
			}
		}
		
		public System.Data.Linq.Table<HazComponentStatementLink> HazComponentStatementLinks
		{
			get
			{
				return this.GetTable<HazComponentStatementLink>();
			}
		}
		
		public System.Data.Linq.Table<HazComponent> HazComponents
		{
			get
			{
				return this.GetTable<HazComponent>();
			}
		}
		
		public System.Data.Linq.Table<HazConsignmentNote> HazConsignmentNotes
		{
			get
			{
				return this.GetTable<HazConsignmentNote>();
			}
		}
		
		public System.Data.Linq.Table<HazCustomLabel> HazCustomLabels
		{
			get
			{
				return this.GetTable<HazCustomLabel>();
			}
		}
		
		public System.Data.Linq.Table<HazEnquiry> HazEnquiries
		{
			get
			{
				return this.GetTable<HazEnquiry>();
			}
		}
		
		public System.Data.Linq.Table<HazHazardCode> HazHazardCodes
		{
			get
			{
				return this.GetTable<HazHazardCode>();
			}
		}
		
		public System.Data.Linq.Table<HazJobItem> HazJobItems
		{
			get
			{
				return this.GetTable<HazJobItem>();
			}
		}
		
		public System.Data.Linq.Table<HazJobType> HazJobTypes
		{
			get
			{
				return this.GetTable<HazJobType>();
			}
		}
		
		public System.Data.Linq.Table<HazJobWasteStreamOffShore> HazJobWasteStreamOffShores
		{
			get
			{
				return this.GetTable<HazJobWasteStreamOffShore>();
			}
		}
		
		public System.Data.Linq.Table<HazOrderItem> HazOrderItems
		{
			get
			{
				return this.GetTable<HazOrderItem>();
			}
		}
		
		public System.Data.Linq.Table<HazOrder> HazOrders
		{
			get
			{
				return this.GetTable<HazOrder>();
			}
		}
		
		public System.Data.Linq.Table<HazPPEGroup> HazPPEGroups
		{
			get
			{
				return this.GetTable<HazPPEGroup>();
			}
		}
		
		public System.Data.Linq.Table<HazPPEType> HazPPETypes
		{
			get
			{
				return this.GetTable<HazPPEType>();
			}
		}
		
		public System.Data.Linq.Table<HazPPETypesLink> HazPPETypesLinks
		{
			get
			{
				return this.GetTable<HazPPETypesLink>();
			}
		}
		
		public System.Data.Linq.Table<HazRiskPhrase> HazRiskPhrases
		{
			get
			{
				return this.GetTable<HazRiskPhrase>();
			}
		}
		
		public System.Data.Linq.Table<HazSample> HazSamples
		{
			get
			{
				return this.GetTable<HazSample>();
			}
		}
		
		public System.Data.Linq.Table<HazStatementLink> HazStatementLinks
		{
			get
			{
				return this.GetTable<HazStatementLink>();
			}
		}
		
		public System.Data.Linq.Table<HazStatement> HazStatements
		{
			get
			{
				return this.GetTable<HazStatement>();
			}
		}
		
		public System.Data.Linq.Table<HazTechnicalAssessor> HazTechnicalAssessors
		{
			get
			{
				return this.GetTable<HazTechnicalAssessor>();
			}
		}
		
		public System.Data.Linq.Table<HazTypeLink> HazTypeLinks
		{
			get
			{
				return this.GetTable<HazTypeLink>();
			}
		}
		
		public System.Data.Linq.Table<HazType> HazTypes
		{
			get
			{
				return this.GetTable<HazType>();
			}
		}
		
		public System.Data.Linq.Table<HazWasteStream> HazWasteStreams
		{
			get
			{
				return this.GetTable<HazWasteStream>();
			}
		}
		
		public System.Data.Linq.Table<InQueryType> InQueryTypes
		{
			get
			{
				return this.GetTable<InQueryType>();
			}
		}
		
		public System.Data.Linq.Table<IndustryStandardWeight> IndustryStandardWeights
		{
			get
			{
				return this.GetTable<IndustryStandardWeight>();
			}
		}
		
		public System.Data.Linq.Table<InvoiceCategory> InvoiceCategories
		{
			get
			{
				return this.GetTable<InvoiceCategory>();
			}
		}
		
		public System.Data.Linq.Table<InvoiceItemScheduledLog> InvoiceItemScheduledLogs
		{
			get
			{
				return this.GetTable<InvoiceItemScheduledLog>();
			}
		}
		
		public System.Data.Linq.Table<InvoiceItem> InvoiceItems
		{
			get
			{
				return this.GetTable<InvoiceItem>();
			}
		}
		
		public System.Data.Linq.Table<InvoiceRunTracker> InvoiceRunTrackers
		{
			get
			{
				return this.GetTable<InvoiceRunTracker>();
			}
		}
		
		public System.Data.Linq.Table<Invoice> Invoices
		{
			get
			{
				return this.GetTable<Invoice>();
			}
		}
		
		public System.Data.Linq.Table<JobAssociatedTicketNo> JobAssociatedTicketNos
		{
			get
			{
				return this.GetTable<JobAssociatedTicketNo>();
			}
		}
		
		public System.Data.Linq.Table<JobException> JobExceptions
		{
			get
			{
				return this.GetTable<JobException>();
			}
		}
		
		public System.Data.Linq.Table<JobTicket> JobTickets
		{
			get
			{
				return this.GetTable<JobTicket>();
			}
		}
		
		public System.Data.Linq.Table<LedgerActivity> LedgerActivities
		{
			get
			{
				return this.GetTable<LedgerActivity>();
			}
		}
		
		public System.Data.Linq.Table<Leg> Legs
		{
			get
			{
				return this.GetTable<Leg>();
			}
		}
		
		public System.Data.Linq.Table<LetterOption> LetterOptions
		{
			get
			{
				return this.GetTable<LetterOption>();
			}
		}
		
		public System.Data.Linq.Table<LicenceProduct> LicenceProducts
		{
			get
			{
				return this.GetTable<LicenceProduct>();
			}
		}
		
		public System.Data.Linq.Table<License> Licenses
		{
			get
			{
				return this.GetTable<License>();
			}
		}
		
		public System.Data.Linq.Table<LoadingPoint> LoadingPoints
		{
			get
			{
				return this.GetTable<LoadingPoint>();
			}
		}
		
		public System.Data.Linq.Table<Location> Locations
		{
			get
			{
				return this.GetTable<Location>();
			}
		}
		
		public System.Data.Linq.Table<LoggedData> LoggedDatas
		{
			get
			{
				return this.GetTable<LoggedData>();
			}
		}
		
		public System.Data.Linq.Table<LoggedTableData> LoggedTableDatas
		{
			get
			{
				return this.GetTable<LoggedTableData>();
			}
		}
		
		public System.Data.Linq.Table<LoggedValue> LoggedValues
		{
			get
			{
				return this.GetTable<LoggedValue>();
			}
		}
		
		public System.Data.Linq.Table<MailQue> MailQues
		{
			get
			{
				return this.GetTable<MailQue>();
			}
		}
		
		public System.Data.Linq.Table<MailRunTracker> MailRunTrackers
		{
			get
			{
				return this.GetTable<MailRunTracker>();
			}
		}
		
		public System.Data.Linq.Table<MailTemplate> MailTemplates
		{
			get
			{
				return this.GetTable<MailTemplate>();
			}
		}
		
		public System.Data.Linq.Table<MaterialJobItem> MaterialJobItems
		{
			get
			{
				return this.GetTable<MaterialJobItem>();
			}
		}
		
		public System.Data.Linq.Table<MaterialJob> MaterialJobs
		{
			get
			{
				return this.GetTable<MaterialJob>();
			}
		}
		
		public System.Data.Linq.Table<MaterialOrderItem> MaterialOrderItems
		{
			get
			{
				return this.GetTable<MaterialOrderItem>();
			}
		}
		
		public System.Data.Linq.Table<MaterialOrder> MaterialOrders
		{
			get
			{
				return this.GetTable<MaterialOrder>();
			}
		}
		
		public System.Data.Linq.Table<MaterialScreenSignature> MaterialScreenSignatures
		{
			get
			{
				return this.GetTable<MaterialScreenSignature>();
			}
		}
		
		public System.Data.Linq.Table<MobileDevice> MobileDevices
		{
			get
			{
				return this.GetTable<MobileDevice>();
			}
		}
		
		public System.Data.Linq.Table<MobileSetting> MobileSettings
		{
			get
			{
				return this.GetTable<MobileSetting>();
			}
		}
		
		public System.Data.Linq.Table<NominalCode> NominalCodes
		{
			get
			{
				return this.GetTable<NominalCode>();
			}
		}
		
		public System.Data.Linq.Table<NominalParamater> NominalParamaters
		{
			get
			{
				return this.GetTable<NominalParamater>();
			}
		}
		
		public System.Data.Linq.Table<Note> Notes
		{
			get
			{
				return this.GetTable<Note>();
			}
		}
		
		public System.Data.Linq.Table<NotificationMobileResponse> NotificationMobileResponses
		{
			get
			{
				return this.GetTable<NotificationMobileResponse>();
			}
		}
		
		public System.Data.Linq.Table<NotificationParam> NotificationParams
		{
			get
			{
				return this.GetTable<NotificationParam>();
			}
		}
		
		public System.Data.Linq.Table<NotificationUser> NotificationUsers
		{
			get
			{
				return this.GetTable<NotificationUser>();
			}
		}
		
		public System.Data.Linq.Table<Notification> Notifications
		{
			get
			{
				return this.GetTable<Notification>();
			}
		}
		
		public System.Data.Linq.Table<OutletLicence> OutletLicences
		{
			get
			{
				return this.GetTable<OutletLicence>();
			}
		}
		
		public System.Data.Linq.Table<OutletPostcode> OutletPostcodes
		{
			get
			{
				return this.GetTable<OutletPostcode>();
			}
		}
		
		public System.Data.Linq.Table<OutletWasteRatio> OutletWasteRatios
		{
			get
			{
				return this.GetTable<OutletWasteRatio>();
			}
		}
		
		public System.Data.Linq.Table<Outlet> Outlets
		{
			get
			{
				return this.GetTable<Outlet>();
			}
		}
		
		public System.Data.Linq.Table<OutletProduct> OutletProducts
		{
			get
			{
				return this.GetTable<OutletProduct>();
			}
		}
		
		public System.Data.Linq.Table<PBWRunTrackerItem> PBWRunTrackerItems
		{
			get
			{
				return this.GetTable<PBWRunTrackerItem>();
			}
		}
		
		public System.Data.Linq.Table<PBWRunTracker> PBWRunTrackers
		{
			get
			{
				return this.GetTable<PBWRunTracker>();
			}
		}
		
		public System.Data.Linq.Table<PaymentBreakdown> PaymentBreakdowns
		{
			get
			{
				return this.GetTable<PaymentBreakdown>();
			}
		}
		
		public System.Data.Linq.Table<PaymentType> PaymentTypes
		{
			get
			{
				return this.GetTable<PaymentType>();
			}
		}
		
		public System.Data.Linq.Table<Payment> Payments
		{
			get
			{
				return this.GetTable<Payment>();
			}
		}
		
		public System.Data.Linq.Table<Pen> Pens
		{
			get
			{
				return this.GetTable<Pen>();
			}
		}
		
		public System.Data.Linq.Table<PeriodicChargeItem> PeriodicChargeItems
		{
			get
			{
				return this.GetTable<PeriodicChargeItem>();
			}
		}
		
		public System.Data.Linq.Table<PeriodicChargeRunTracker> PeriodicChargeRunTrackers
		{
			get
			{
				return this.GetTable<PeriodicChargeRunTracker>();
			}
		}
		
		public System.Data.Linq.Table<PermitArea> PermitAreas
		{
			get
			{
				return this.GetTable<PermitArea>();
			}
		}
		
		public System.Data.Linq.Table<Permit> Permits
		{
			get
			{
				return this.GetTable<Permit>();
			}
		}
		
		public System.Data.Linq.Table<PortalRequest> PortalRequests
		{
			get
			{
				return this.GetTable<PortalRequest>();
			}
		}
		
		public System.Data.Linq.Table<PortalStatsAccount> PortalStatsAccounts
		{
			get
			{
				return this.GetTable<PortalStatsAccount>();
			}
		}
		
		public System.Data.Linq.Table<PortalStatsAddress> PortalStatsAddresses
		{
			get
			{
				return this.GetTable<PortalStatsAddress>();
			}
		}
		
		public System.Data.Linq.Table<PostingItem> PostingItems
		{
			get
			{
				return this.GetTable<PostingItem>();
			}
		}
		
		public System.Data.Linq.Table<Posting> Postings
		{
			get
			{
				return this.GetTable<Posting>();
			}
		}
		
		public System.Data.Linq.Table<PriceBanding> PriceBandings
		{
			get
			{
				return this.GetTable<PriceBanding>();
			}
		}
		
		public System.Data.Linq.Table<PriceBandingLog> PriceBandingLogs
		{
			get
			{
				return this.GetTable<PriceBandingLog>();
			}
		}
		
		public System.Data.Linq.Table<PriceGroup> PriceGroups
		{
			get
			{
				return this.GetTable<PriceGroup>();
			}
		}
		
		public System.Data.Linq.Table<PriceUpdate2RunItem> PriceUpdate2RunItems
		{
			get
			{
				return this.GetTable<PriceUpdate2RunItem>();
			}
		}
		
		public System.Data.Linq.Table<PriceUpdate2> PriceUpdate2s
		{
			get
			{
				return this.GetTable<PriceUpdate2>();
			}
		}
		
		public System.Data.Linq.Table<PriceUpdateExclusionList> PriceUpdateExclusionLists
		{
			get
			{
				return this.GetTable<PriceUpdateExclusionList>();
			}
		}
		
		public System.Data.Linq.Table<Price> Prices
		{
			get
			{
				return this.GetTable<Price>();
			}
		}
		
		public System.Data.Linq.Table<ProductCharge> ProductCharges
		{
			get
			{
				return this.GetTable<ProductCharge>();
			}
		}
		
		public System.Data.Linq.Table<ProductComponent> ProductComponents
		{
			get
			{
				return this.GetTable<ProductComponent>();
			}
		}
		
		public System.Data.Linq.Table<ProductContract> ProductContracts
		{
			get
			{
				return this.GetTable<ProductContract>();
			}
		}
		
		public System.Data.Linq.Table<ProductEstimatedWeight> ProductEstimatedWeights
		{
			get
			{
				return this.GetTable<ProductEstimatedWeight>();
			}
		}
		
		public System.Data.Linq.Table<ProductRecyclePercentage> ProductRecyclePercentages
		{
			get
			{
				return this.GetTable<ProductRecyclePercentage>();
			}
		}
		
		public System.Data.Linq.Table<ProductType> ProductTypes
		{
			get
			{
				return this.GetTable<ProductType>();
			}
		}
		
		public System.Data.Linq.Table<ProductZone> ProductZones
		{
			get
			{
				return this.GetTable<ProductZone>();
			}
		}
		
		/// <summary>
		/// Besides being queried, the returned Table&lt;T&gt; is where new rows are queued with
		/// InsertOnSubmit and removals with DeleteOnSubmit. Neither touches the database until
		/// SubmitChanges, which sends all pending inserts, updates and deletes from this context
		/// together inside a transaction, unless a transaction is already in place.
		/// </summary>
		public System.Data.Linq.Table<Product> Products
		{
			get
			{
				return this.GetTable<Product>();
			}
		}
		
		public System.Data.Linq.Table<ProhibitedUrlGroup> ProhibitedUrlGroups
		{
			get
			{
				return this.GetTable<ProhibitedUrlGroup>();
			}
		}
		
		public System.Data.Linq.Table<ProhibitedUrlUrlGroup> ProhibitedUrlUrlGroups
		{
			get
			{
				return this.GetTable<ProhibitedUrlUrlGroup>();
			}
		}
		
		public System.Data.Linq.Table<ProhibitedUrl> ProhibitedUrls
		{
			get
			{
				return this.GetTable<ProhibitedUrl>();
			}
		}
		
		public System.Data.Linq.Table<ProjectPhase> ProjectPhases
		{
			get
			{
				return this.GetTable<ProjectPhase>();
			}
		}
		
		public System.Data.Linq.Table<PurchaseOrder> PurchaseOrders
		{
			get
			{
				return this.GetTable<PurchaseOrder>();
			}
		}
		
		public System.Data.Linq.Table<PurchaseRunTracker> PurchaseRunTrackers
		{
			get
			{
				return this.GetTable<PurchaseRunTracker>();
			}
		}
		
		public System.Data.Linq.Table<QuestionnaireQuestion> QuestionnaireQuestions
		{
			get
			{
				return this.GetTable<QuestionnaireQuestion>();
			}
		}
		
		public System.Data.Linq.Table<QuestionnaireResult> QuestionnaireResults
		{
			get
			{
				return this.GetTable<QuestionnaireResult>();
			}
		}
		
		public System.Data.Linq.Table<Questionnaire> Questionnaires
		{
			get
			{
				return this.GetTable<Questionnaire>();
			}
		}
		
		public System.Data.Linq.Table<QuoteItem> QuoteItems
		{
			get
			{
				return this.GetTable<QuoteItem>();
			}
		}
		
		public System.Data.Linq.Table<QuoteLostReason> QuoteLostReasons
		{
			get
			{
				return this.GetTable<QuoteLostReason>();
			}
		}
		
		public System.Data.Linq.Table<QuoteStatus> QuoteStatus
		{
			get
			{
				return this.GetTable<QuoteStatus>();
			}
		}
		
		public System.Data.Linq.Table<Quote> Quotes
		{
			get
			{
				return this.GetTable<Quote>();
			}
		}
		
		public System.Data.Linq.Table<RMCAggregateSize> RMCAggregateSizes
		{
			get
			{
				return this.GetTable<RMCAggregateSize>();
			}
		}
		
		public System.Data.Linq.Table<RMCAggregateType> RMCAggregateTypes
		{
			get
			{
				return this.GetTable<RMCAggregateType>();
			}
		}
		
		public System.Data.Linq.Table<RMCBatchBook> RMCBatchBooks
		{
			get
			{
				return this.GetTable<RMCBatchBook>();
			}
		}
		
		public System.Data.Linq.Table<RMCCementType> RMCCementTypes
		{
			get
			{
				return this.GetTable<RMCCementType>();
			}
		}
		
		public System.Data.Linq.Table<RMCClass> RMCClasses
		{
			get
			{
				return this.GetTable<RMCClass>();
			}
		}
		
		public System.Data.Linq.Table<RMCConcreteGrade> RMCConcreteGrades
		{
			get
			{
				return this.GetTable<RMCConcreteGrade>();
			}
		}
		
		public System.Data.Linq.Table<RMCJobItem> RMCJobItems
		{
			get
			{
				return this.GetTable<RMCJobItem>();
			}
		}
		
		public System.Data.Linq.Table<RMCJobItemItem> RMCJobItemItems
		{
			get
			{
				return this.GetTable<RMCJobItemItem>();
			}
		}
		
		public System.Data.Linq.Table<RMCJob> RMCJobs
		{
			get
			{
				return this.GetTable<RMCJob>();
			}
		}
		
		public System.Data.Linq.Table<RMCMixType> RMCMixTypes
		{
			get
			{
				return this.GetTable<RMCMixType>();
			}
		}
		
		public System.Data.Linq.Table<RMCNewtonStrengthChart> RMCNewtonStrengthCharts
		{
			get
			{
				return this.GetTable<RMCNewtonStrengthChart>();
			}
		}
		
		public System.Data.Linq.Table<RMCNewtonStrength> RMCNewtonStrengths
		{
			get
			{
				return this.GetTable<RMCNewtonStrength>();
			}
		}
		
		public System.Data.Linq.Table<RMCOrderItem> RMCOrderItems
		{
			get
			{
				return this.GetTable<RMCOrderItem>();
			}
		}
		
		public System.Data.Linq.Table<RMCOrderItemItem> RMCOrderItemItems
		{
			get
			{
				return this.GetTable<RMCOrderItemItem>();
			}
		}
		
		public System.Data.Linq.Table<RMCOrder> RMCOrders
		{
			get
			{
				return this.GetTable<RMCOrder>();
			}
		}
		
		public System.Data.Linq.Table<RMCPolynomialItem> RMCPolynomialItems
		{
			get
			{
				return this.GetTable<RMCPolynomialItem>();
			}
		}
		
		public System.Data.Linq.Table<RMCPolynomial> RMCPolynomials
		{
			get
			{
				return this.GetTable<RMCPolynomial>();
			}
		}
		
		public System.Data.Linq.Table<RMCProduct> RMCProducts
		{
			get
			{
				return this.GetTable<RMCProduct>();
			}
		}
		
		public System.Data.Linq.Table<RMCSlump> RMCSlumps
		{
			get
			{
				return this.GetTable<RMCSlump>();
			}
		}
		
		public System.Data.Linq.Table<RMCWaterCementRatio> RMCWaterCementRatios
		{
			get
			{
				return this.GetTable<RMCWaterCementRatio>();
			}
		}
		
		public System.Data.Linq.Table<RebatePercentage> RebatePercentages
		{
			get
			{
				return this.GetTable<RebatePercentage>();
			}
		}
		
		public System.Data.Linq.Table<Recurrence> Recurrences
		{
			get
			{
				return this.GetTable<Recurrence>();
			}
		}
		
		public System.Data.Linq.Table<RiskIcon> RiskIcons
		{
			get
			{
				return this.GetTable<RiskIcon>();
			}
		}
		
		public System.Data.Linq.Table<RoundCost> RoundCosts
		{
			get
			{
				return this.GetTable<RoundCost>();
			}
		}
		
		public System.Data.Linq.Table<RoundLeg> RoundLegs
		{
			get
			{
				return this.GetTable<RoundLeg>();
			}
		}
		
		public System.Data.Linq.Table<RoundNote> RoundNotes
		{
			get
			{
				return this.GetTable<RoundNote>();
			}
		}
		
		public System.Data.Linq.Table<RoundPending> RoundPendings
		{
			get
			{
				return this.GetTable<RoundPending>();
			}
		}
		
		public System.Data.Linq.Table<RoundTemplateOrder> RoundTemplateOrders
		{
			get
			{
				return this.GetTable<RoundTemplateOrder>();
			}
		}
		
		public System.Data.Linq.Table<RoundTemplate> RoundTemplates
		{
			get
			{
				return this.GetTable<RoundTemplate>();
			}
		}
		
		public System.Data.Linq.Table<RoundType> RoundTypes
		{
			get
			{
				return this.GetTable<RoundType>();
			}
		}
		
		public System.Data.Linq.Table<Round> Rounds
		{
			get
			{
				return this.GetTable<Round>();
			}
		}
		
		public System.Data.Linq.Table<RoyaltyPercentage> RoyaltyPercentages
		{
			get
			{
				return this.GetTable<RoyaltyPercentage>();
			}
		}
		
		public System.Data.Linq.Table<RunTrackerItem> RunTrackerItems
		{
			get
			{
				return this.GetTable<RunTrackerItem>();
			}
		}
		
		public System.Data.Linq.Table<RunTracker> RunTrackers
		{
			get
			{
				return this.GetTable<RunTracker>();
			}
		}
		
		public System.Data.Linq.Table<SageAccountStatus> SageAccountStatus
		{
			get
			{
				return this.GetTable<SageAccountStatus>();
			}
		}
		
		public System.Data.Linq.Table<SalesRep> SalesReps
		{
			get
			{
				return this.GetTable<SalesRep>();
			}
		}
		
		public System.Data.Linq.Table<ScheduleBinTypeWasteType> ScheduleBinTypeWasteTypes
		{
			get
			{
				return this.GetTable<ScheduleBinTypeWasteType>();
			}
		}
		
		public System.Data.Linq.Table<ScheduleDay> ScheduleDays
		{
			get
			{
				return this.GetTable<ScheduleDay>();
			}
		}
		
		public System.Data.Linq.Table<ScheduleLegBin> ScheduleLegBins
		{
			get
			{
				return this.GetTable<ScheduleLegBin>();
			}
		}
		
		public System.Data.Linq.Table<ScheduleLeg> ScheduleLegs
		{
			get
			{
				return this.GetTable<ScheduleLeg>();
			}
		}
		
		public System.Data.Linq.Table<ScheduleWeek> ScheduleWeeks
		{
			get
			{
				return this.GetTable<ScheduleWeek>();
			}
		}
		
		public System.Data.Linq.Table<ScheduledExternalMsg> ScheduledExternalMsgs
		{
			get
			{
				return this.GetTable<ScheduledExternalMsg>();
			}
		}
		
		public System.Data.Linq.Table<Schedule> Schedules
		{
			get
			{
				return this.GetTable<Schedule>();
			}
		}
		
		public System.Data.Linq.Table<SelfBillRunTracker> SelfBillRunTrackers
		{
			get
			{
				return this.GetTable<SelfBillRunTracker>();
			}
		}
		
		public System.Data.Linq.Table<SelfContainedChargeItem> SelfContainedChargeItems
		{
			get
			{
				return this.GetTable<SelfContainedChargeItem>();
			}
		}
		
		public System.Data.Linq.Table<SelfContainedChargeRunTracker> SelfContainedChargeRunTrackers
		{
			get
			{
				return this.GetTable<SelfContainedChargeRunTracker>();
			}
		}
		
		public System.Data.Linq.Table<Service> Services
		{
			get
			{
				return this.GetTable<Service>();
			}
		}
		
		public System.Data.Linq.Table<Setting> Settings
		{
			get
			{
				return this.GetTable<Setting>();
			}
		}
		
		public System.Data.Linq.Table<SettingsDefinition> SettingsDefinitions
		{
			get
			{
				return this.GetTable<SettingsDefinition>();
			}
		}
		
		public System.Data.Linq.Table<SicCode> SicCodes
		{
			get
			{
				return this.GetTable<SicCode>();
			}
		}
		
		public System.Data.Linq.Table<SiteStyleIcon> SiteStyleIcons
		{
			get
			{
				return this.GetTable<SiteStyleIcon>();
			}
		}
		
		public System.Data.Linq.Table<SkipJobCharge> SkipJobCharges
		{
			get
			{
				return this.GetTable<SkipJobCharge>();
			}
		}
		
		public System.Data.Linq.Table<SkipJob> SkipJobs
		{
			get
			{
				return this.GetTable<SkipJob>();
			}
		}
		
		public System.Data.Linq.Table<SkipOrderCharge> SkipOrderCharges
		{
			get
			{
				return this.GetTable<SkipOrderCharge>();
			}
		}
		
		public System.Data.Linq.Table<SkipOrder> SkipOrders
		{
			get
			{
				return this.GetTable<SkipOrder>();
			}
		}
		
		public System.Data.Linq.Table<SkipRentalChargeItem> SkipRentalChargeItems
		{
			get
			{
				return this.GetTable<SkipRentalChargeItem>();
			}
		}
		
		public System.Data.Linq.Table<SkipRentalRunTracker> SkipRentalRunTrackers
		{
			get
			{
				return this.GetTable<SkipRentalRunTracker>();
			}
		}
		
		public System.Data.Linq.Table<SmartWasteCompany> SmartWasteCompanies
		{
			get
			{
				return this.GetTable<SmartWasteCompany>();
			}
		}
		
		public System.Data.Linq.Table<SmartWasteCompanyAccount> SmartWasteCompanyAccounts
		{
			get
			{
				return this.GetTable<SmartWasteCompanyAccount>();
			}
		}
		
		public System.Data.Linq.Table<SmartWasteCompanyUser> SmartWasteCompanyUsers
		{
			get
			{
				return this.GetTable<SmartWasteCompanyUser>();
			}
		}
		
		public System.Data.Linq.Table<SmartWasteProductMapping> SmartWasteProductMappings
		{
			get
			{
				return this.GetTable<SmartWasteProductMapping>();
			}
		}
		
		public System.Data.Linq.Table<SmartWasteProduct> SmartWasteProducts
		{
			get
			{
				return this.GetTable<SmartWasteProduct>();
			}
		}
		
		public System.Data.Linq.Table<SmartWasteProjectAddress> SmartWasteProjectAddresses
		{
			get
			{
				return this.GetTable<SmartWasteProjectAddress>();
			}
		}
		
		public System.Data.Linq.Table<SmartWasteProject> SmartWasteProjects
		{
			get
			{
				return this.GetTable<SmartWasteProject>();
			}
		}
		
		public System.Data.Linq.Table<SmartWasteUserAccount> SmartWasteUserAccounts
		{
			get
			{
				return this.GetTable<SmartWasteUserAccount>();
			}
		}
		
		public System.Data.Linq.Table<SmartWasteUser> SmartWasteUsers
		{
			get
			{
				return this.GetTable<SmartWasteUser>();
			}
		}
		
		public System.Data.Linq.Table<SmartWasteWasteCarrier> SmartWasteWasteCarriers
		{
			get
			{
				return this.GetTable<SmartWasteWasteCarrier>();
			}
		}
		
		public System.Data.Linq.Table<SmartWasteWasteDestination> SmartWasteWasteDestinations
		{
			get
			{
				return this.GetTable<SmartWasteWasteDestination>();
			}
		}
		
		public System.Data.Linq.Table<SolderiaJob> SolderiaJobs
		{
			get
			{
				return this.GetTable<SolderiaJob>();
			}
		}
		
		public System.Data.Linq.Table<Source> Sources
		{
			get
			{
				return this.GetTable<Source>();
			}
		}
		
		public System.Data.Linq.Table<StockEntity> StockEntities
		{
			get
			{
				return this.GetTable<StockEntity>();
			}
		}
		
		public System.Data.Linq.Table<StockItem> StockItems
		{
			get
			{
				return this.GetTable<StockItem>();
			}
		}
		
		public System.Data.Linq.Table<StockLog> StockLogs
		{
			get
			{
				return this.GetTable<StockLog>();
			}
		}
		
		public System.Data.Linq.Table<StockProcessType> StockProcessTypes
		{
			get
			{
				return this.GetTable<StockProcessType>();
			}
		}
		
		public System.Data.Linq.Table<SupplierGroup> SupplierGroups
		{
			get
			{
				return this.GetTable<SupplierGroup>();
			}
		}
		
		public System.Data.Linq.Table<SupplierService> SupplierServices
		{
			get
			{
				return this.GetTable<SupplierService>();
			}
		}
		
		public System.Data.Linq.Table<SupplierStatus> SupplierStatus
		{
			get
			{
				return this.GetTable<SupplierStatus>();
			}
		}
		
		public System.Data.Linq.Table<Supplier> Suppliers
		{
			get
			{
				return this.GetTable<Supplier>();
			}
		}
		
		public System.Data.Linq.Table<SuspensionByDate> SuspensionByDates
		{
			get
			{
				return this.GetTable<SuspensionByDate>();
			}
		}
		
		public System.Data.Linq.Table<SuspensionItem> SuspensionItems
		{
			get
			{
				return this.GetTable<SuspensionItem>();
			}
		}
		
		public System.Data.Linq.Table<Suspension> Suspensions
		{
			get
			{
				return this.GetTable<Suspension>();
			}
		}
		
		public System.Data.Linq.Table<TareWeight> TareWeights
		{
			get
			{
				return this.GetTable<TareWeight>();
			}
		}
		
		public System.Data.Linq.Table<TaxCode> TaxCodes
		{
			get
			{
				return this.GetTable<TaxCode>();
			}
		}
		
		public System.Data.Linq.Table<TaxExcemptionCertificate> TaxExcemptionCertificates
		{
			get
			{
				return this.GetTable<TaxExcemptionCertificate>();
			}
		}
		
		public System.Data.Linq.Table<TaxRate> TaxRates
		{
			get
			{
				return this.GetTable<TaxRate>();
			}
		}
		
		public System.Data.Linq.Table<ThirdPartyLookup> ThirdPartyLookups
		{
			get
			{
				return this.GetTable<ThirdPartyLookup>();
			}
		}
		
		public System.Data.Linq.Table<TicketDeAssignLog> TicketDeAssignLogs
		{
			get
			{
				return this.GetTable<TicketDeAssignLog>();
			}
		}
		
		public System.Data.Linq.Table<TimeSlot> TimeSlots
		{
			get
			{
				return this.GetTable<TimeSlot>();
			}
		}
		
		public System.Data.Linq.Table<TradeContractItemLink> TradeContractItemLinks
		{
			get
			{
				return this.GetTable<TradeContractItemLink>();
			}
		}
		
		public System.Data.Linq.Table<TradeContractItem> TradeContractItems
		{
			get
			{
				return this.GetTable<TradeContractItem>();
			}
		}
		
		public System.Data.Linq.Table<TradeContract> TradeContracts
		{
			get
			{
				return this.GetTable<TradeContract>();
			}
		}
		
		public System.Data.Linq.Table<TradeDisposal> TradeDisposals
		{
			get
			{
				return this.GetTable<TradeDisposal>();
			}
		}
		
		public System.Data.Linq.Table<TradeImportReassignRunItem> TradeImportReassignRunItems
		{
			get
			{
				return this.GetTable<TradeImportReassignRunItem>();
			}
		}
		
		public System.Data.Linq.Table<TradeImportReassignRun> TradeImportReassignRuns
		{
			get
			{
				return this.GetTable<TradeImportReassignRun>();
			}
		}
		
		public System.Data.Linq.Table<TradeSingleCharge> TradeSingleCharges
		{
			get
			{
				return this.GetTable<TradeSingleCharge>();
			}
		}
		
		public System.Data.Linq.Table<TrailerTanker> TrailerTankers
		{
			get
			{
				return this.GetTable<TrailerTanker>();
			}
		}
		
		public System.Data.Linq.Table<TransactionAssociatedTicketNo> TransactionAssociatedTicketNos
		{
			get
			{
				return this.GetTable<TransactionAssociatedTicketNo>();
			}
		}
		
		public System.Data.Linq.Table<TransactionException> TransactionExceptions
		{
			get
			{
				return this.GetTable<TransactionException>();
			}
		}
		
		public System.Data.Linq.Table<TransactionItemComponent> TransactionItemComponents
		{
			get
			{
				return this.GetTable<TransactionItemComponent>();
			}
		}
		
		public System.Data.Linq.Table<TransactionItem> TransactionItems
		{
			get
			{
				return this.GetTable<TransactionItem>();
			}
		}
		
		public System.Data.Linq.Table<TransactionModified> TransactionModifieds
		{
			get
			{
				return this.GetTable<TransactionModified>();
			}
		}
		
		public System.Data.Linq.Table<TransactionReportParam> TransactionReportParams
		{
			get
			{
				return this.GetTable<TransactionReportParam>();
			}
		}
		
		/// <summary>
		/// Here the type argument means the entity class named Transaction. Within this class, the
		/// bare name Transaction in an expression refers to the inherited DataContext.Transaction
		/// property, which is a different member from this table.
		/// </summary>
		public System.Data.Linq.Table<Transaction> Transactions
		{
			get
			{
				return this.GetTable<Transaction>();
			}
		}
		
		public System.Data.Linq.Table<Treatment> Treatments
		{
			get
			{
				return this.GetTable<Treatment>();
			}
		}
		
		public System.Data.Linq.Table<UNNumber> UNNumbers
		{
			get
			{
				return this.GetTable<UNNumber>();
			}
		}
		
		public System.Data.Linq.Table<UnitOfSale> UnitOfSales
		{
			get
			{
				return this.GetTable<UnitOfSale>();
			}
		}
		
		public System.Data.Linq.Table<UserCompany> UserCompanies
		{
			get
			{
				return this.GetTable<UserCompany>();
			}
		}
		
		public System.Data.Linq.Table<UserLocation> UserLocations
		{
			get
			{
				return this.GetTable<UserLocation>();
			}
		}
		
		public System.Data.Linq.Table<UserOutlet> UserOutlets
		{
			get
			{
				return this.GetTable<UserOutlet>();
			}
		}
		
		public System.Data.Linq.Table<UserProhibitedUrlUrlGroup> UserProhibitedUrlUrlGroups
		{
			get
			{
				return this.GetTable<UserProhibitedUrlUrlGroup>();
			}
		}
		
		public System.Data.Linq.Table<VATCode> VATCodes
		{
			get
			{
				return this.GetTable<VATCode>();
			}
		}
		
		public System.Data.Linq.Table<VATRate> VATRates
		{
			get
			{
				return this.GetTable<VATRate>();
			}
		}
		
		public System.Data.Linq.Table<VehicleCompany> VehicleCompanies
		{
			get
			{
				return this.GetTable<VehicleCompany>();
			}
		}
		
		public System.Data.Linq.Table<VehicleGreyList> VehicleGreyLists
		{
			get
			{
				return this.GetTable<VehicleGreyList>();
			}
		}
		
		public System.Data.Linq.Table<VehicleLoadPosition> VehicleLoadPositions
		{
			get
			{
				return this.GetTable<VehicleLoadPosition>();
			}
		}
		
		public System.Data.Linq.Table<VehicleOwner> VehicleOwners
		{
			get
			{
				return this.GetTable<VehicleOwner>();
			}
		}
		
		public System.Data.Linq.Table<VehicleSchedule> VehicleSchedules
		{
			get
			{
				return this.GetTable<VehicleSchedule>();
			}
		}
		
		public System.Data.Linq.Table<VehicleType> VehicleTypes
		{
			get
			{
				return this.GetTable<VehicleType>();
			}
		}
		
		public System.Data.Linq.Table<Vehicle> Vehicles
		{
			get
			{
				return this.GetTable<Vehicle>();
			}
		}
		
		public System.Data.Linq.Table<WasteActivity> WasteActivities
		{
			get
			{
				return this.GetTable<WasteActivity>();
			}
		}
		
		public System.Data.Linq.Table<WasteFromOtherActivity> WasteFromOtherActivities
		{
			get
			{
				return this.GetTable<WasteFromOtherActivity>();
			}
		}
		
		public System.Data.Linq.Table<WasteOperationCode> WasteOperationCodes
		{
			get
			{
				return this.GetTable<WasteOperationCode>();
			}
		}
		
		public System.Data.Linq.Table<WasteReturnManagementMethod> WasteReturnManagementMethods
		{
			get
			{
				return this.GetTable<WasteReturnManagementMethod>();
			}
		}
		
		public System.Data.Linq.Table<WebPortalUserAccount> WebPortalUserAccounts
		{
			get
			{
				return this.GetTable<WebPortalUserAccount>();
			}
		}
		
		public System.Data.Linq.Table<WebPortalUser> WebPortalUsers
		{
			get
			{
				return this.GetTable<WebPortalUser>();
			}
		}
		
		/// <summary>
		/// Returns the same Table&lt;WeighbridgeJob&gt; as the WeighbridgeJobs property further
		/// down. Both call GetTable for one entity type, and the context keeps one table per type,
		/// so queries through either name see the same rows and the same tracked objects.
		/// </summary>
		public System.Data.Linq.Table<WeighbridgeJob> WeighBridgeJobs
		{
			get
			{
				return this.GetTable<WeighbridgeJob>();
			}
		}
		
		public System.Data.Linq.Table<WeighbridgeContract> WeighbridgeContracts
		{
			get
			{
				return this.GetTable<WeighbridgeContract>();
			}
		}
		
		public System.Data.Linq.Table<WeighbridgeDevice> WeighbridgeDevices
		{
			get
			{
				return this.GetTable<WeighbridgeDevice>();
			}
		}
		
		public System.Data.Linq.Table<WeighbridgeJobItemCustomerLink> WeighbridgeJobItemCustomerLinks
		{
			get
			{
				return this.GetTable<WeighbridgeJobItemCustomerLink>();
			}
		}
		
		public System.Data.Linq.Table<WeighbridgeJobItem> WeighbridgeJobItems
		{
			get
			{
				return this.GetTable<WeighbridgeJobItem>();
			}
		}
		
		/// <summary>
		/// Same table object as WeighBridgeJobs above; the two property names differ only in the
		/// case of the letter after Weigh.
		/// </summary>
		public System.Data.Linq.Table<WeighbridgeJob> WeighbridgeJobs
		{
			get
			{
				return this.GetTable<WeighbridgeJob>();
			}
		}
		
		public System.Data.Linq.Table<WeighbridgeTemplateItem> WeighbridgeTemplateItems
		{
			get
			{
				return this.GetTable<WeighbridgeTemplateItem>();
			}
		}
		
		public System.Data.Linq.Table<WeighbridgeTemplate> WeighbridgeTemplates
		{
			get
			{
				return this.GetTable<WeighbridgeTemplate>();
			}
		}
		
		public System.Data.Linq.Table<XmlInvoiceProperty> XmlInvoiceProperties
		{
			get
			{
				return this.GetTable<XmlInvoiceProperty>();
			}
		}
		
		public System.Data.Linq.Table<XmlPostingTemplate> XmlPostingTemplates
		{
			get
			{
				return this.GetTable<XmlPostingTemplate>();
			}
		}
		
		public System.Data.Linq.Table<ZalroniaLiveDevice> ZalroniaLiveDevices
		{
			get
			{
				return this.GetTable<ZalroniaLiveDevice>();
			}
		}
		
		public System.Data.Linq.Table<ZonePostcode> ZonePostcodes
		{
			get
			{
				return this.GetTable<ZonePostcode>();
			}
		}
		
		public System.Data.Linq.Table<ZoneRate> ZoneRates
		{
			get
			{
				return this.GetTable<ZoneRate>();
			}
		}
		
		public System.Data.Linq.Table<Zone> Zones
		{
			get
			{
				return this.GetTable<Zone>();
			}
		}
		
		/// <summary>
		/// Runs the stored procedure named in the Function attribute and returns only its integer
		/// RETURN status; no result set is read. Null arguments are sent as SQL NULL, and the user
		/// string is passed through unchanged as NVarChar(MAX).
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.CalcCreditControlValues")]
		public int CalcCreditControlValues([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> accountId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> includeCashAccounts, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string user)
		{
			// GetCurrentMethod gives ExecuteMethodCall this method's own MethodInfo, from which
			// the base class reads the Function and Parameter attributes to name the procedure and
			// type each parameter. The argument values are matched to the method's parameters by
			// position, so they must follow the signature's order. Renaming the C# method is
			// harmless because the Function Name fixes the procedure. Renaming a C# parameter,
			// however, changes the SQL parameter name that is sent, because the Parameter
			// attributes give only a DbType and no Name.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), accountId, includeCashAccounts, user);
			// For a wrapper declared to return int, ReturnValue holds the procedure's RETURN value
			// boxed as an int, which this cast unboxes. A procedure that ends without an explicit
			// RETURN reports 0 under SQL Server's rules.
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Same call shape as CalcCreditControlValues with one more Int parameter, companyId,
		/// placed last. It calls a separate database procedure, so the two may behave differently
		/// even though their first three arguments match.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.CalcCreditControlValuesMulti")]
		public int CalcCreditControlValuesMulti([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> accountId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> includeCashAccounts, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string user, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> companyId)
		{
			// companyId goes last, matching its position in the signature. A null companyId is
			// still sent as a parameter with the value SQL NULL; it is not left out.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), accountId, includeCashAccounts, user, companyId);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// The single BigInt parameter is passed by ref, which LINQ to SQL treats as an
		/// input-output parameter. The caller's current value is sent in, and whatever the
		/// procedure leaves in that parameter comes back through newIdentity. The int result is the
		/// procedure's RETURN status, separate from the number returned through the ref argument.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetNextAccountNo")]
		public int GetNextAccountNo([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="BigInt")] ref System.Nullable<long> newIdentity)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), newIdentity);
			// GetParameterValue(0) reads the first parameter's output after the command has run.
			// The cast to Nullable<long> means a NULL left by the procedure arrives as a null
			// newIdentity rather than causing an error. The BigInt DbType and the long type must
			// stay paired for this unboxing to succeed.
			newIdentity = ((System.Nullable<long>)(result.GetParameterValue(0)));
			// If the procedure sets the parameter to 1001 and returns 0, the caller's variable
			// holds 1001 and the method returns 0. Both values are available because the output is
			// copied before the status is returned.
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Same input-output pattern as GetNextAccountNo, with a BigInt parameter named rnd.
		/// Because it is ref, the caller must pass a variable, not a literal, and the number is
		/// read from that variable after the call, not from the return value.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetNextAddressNo")]
		public int GetNextAddressNo([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="BigInt")] ref System.Nullable<long> rnd)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), rnd);
			// This assignment is what delivers the procedure's output to the caller.
			// ExecuteMethodCall receives the argument as a boxed copy, so without this line the
			// caller's variable would keep the value it had before the call.
			rnd = ((System.Nullable<long>)(result.GetParameterValue(0)));
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Another BigInt input-output number fetch. This wrapper only passes the value through and
		/// adds no locking, so when two contexts call it at the same moment each gets whatever the
		/// procedure returns to it.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetNextCertificateOfDestructionNo")]
		public int GetNextCertificateOfDestructionNo([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="BigInt")] ref System.Nullable<long> rnd)
		{
			// The procedure is named by the Function attribute above, and rnd is sent under its
			// own name, so this line needs only the MethodInfo and the current value.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), rnd);
			rnd = ((System.Nullable<long>)(result.GetParameterValue(0)));
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Unlike the BigInt wrappers, this one declares its parameter as Int and
		/// Nullable&lt;int&gt;. A number above 2,147,483,647 cannot pass through it in either
		/// direction.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetNextMaterialOrderNo")]
		public int GetNextMaterialOrderNo([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] ref System.Nullable<int> rnd)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), rnd);
			// The cast target is Nullable<int> to match the Int DbType. Unboxing the value as long
			// would throw InvalidCastException, because the boxed value is an int.
			rnd = ((System.Nullable<int>)(result.GetParameterValue(0)));
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Int input-output wrapper whose parameter is named quoteno. The procedure's number
		/// reaches the caller through quoteno, while the returned int is only the procedure's
		/// status.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetNextQuoteNo")]
		public int GetNextQuoteNo([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] ref System.Nullable<int> quoteno)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), quoteno);
			// Copied back the same way as in the other GetNext wrappers; a NULL from the procedure
			// sets quoteno to null.
			quoteno = ((System.Nullable<int>)(result.GetParameterValue(0)));
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// BigInt input-output wrapper. The value comes back as Nullable&lt;long&gt;, so a caller
		/// that narrows it to int gets a wrong number for anything above 2,147,483,647 unless it
		/// checks the range first.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetNextRMCOrderNo")]
		public int GetNextRMCOrderNo([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="BigInt")] ref System.Nullable<long> rnd)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), rnd);
			rnd = ((System.Nullable<long>)(result.GetParameterValue(0)));
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Int-typed input-output wrapper, like GetNextMaterialOrderNo and GetNextQuoteNo, so its
		/// output is limited to the Int range.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetNextSkipOrderNo")]
		public int GetNextSkipOrderNo([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] ref System.Nullable<int> rnd)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), rnd);
			// Reads parameter 0 as Nullable<int>; the index is 0 because rnd is the only
			// parameter.
			rnd = ((System.Nullable<int>)(result.GetParameterValue(0)));
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// BigInt input-output wrapper with the same shape as GetNextAccountNo; the caller reads
		/// the number from rnd after the call returns.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetNextTicketNo")]
		public int GetNextTicketNo([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="BigInt")] ref System.Nullable<long> rnd)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), rnd);
			// The copy back to rnd happens before the status is returned, so the caller sees the
			// output even when the RETURN status is non-zero.
			rnd = ((System.Nullable<long>)(result.GetParameterValue(0)));
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Returns the procedure's result set as GetPricesResult objects, one per row, with columns
		/// matched to the result type's mapped members by name. Every filter is nullable and may be
		/// sent as SQL NULL. The procedure decides what a NULL filter means and how the sortBy and
		/// sortWay strings are interpreted.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetPrices")]
		public ISingleResult<GetPricesResult> GetPrices([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> addressId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> accountId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> fromDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> toDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> productId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> unitId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> outletId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> zoneId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> wasteTypeId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> active, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> showAddressPrices, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string sortBy, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string sortWay, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> onlyLatest)
		{
			// Fourteen arguments, in signature order. The command runs here, but rows are pulled
			// from the open data reader only as the returned sequence is enumerated.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), addressId, accountId, fromDate, toDate, productId, unitId, outletId, zoneId, wasteTypeId, active, showAddressPrices, sortBy, sortWay, onlyLatest);
			// The returned ISingleResult can be enumerated only once; a second pass throws
			// InvalidOperationException, so callers that need the rows again should copy them with
			// ToList. Until the reader is fully consumed or disposed, it keeps the context's
			// connection busy.
			return ((ISingleResult<GetPricesResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Three nullable filters: an Int roundId, a Bit showCompleted and an Int supplierId. The
		/// rows come back as GetRoundDataResult objects under the same single-enumeration rule as
		/// GetPrices.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetRoundData")]
		public ISingleResult<GetRoundDataResult> GetRoundData([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> roundId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> showCompleted, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> supplierId)
		{
			// Arguments follow the signature order roundId, showCompleted, supplierId, and each is
			// bound to the SQL parameter with the same name.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), roundId, showCompleted, supplierId);
			return ((ISingleResult<GetRoundDataResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Several filters travel as NVarChar(MAX) strings rather than typed values: invoiced,
		/// type, tipOutletIds, paymentTypeIds and outletIdsStringCommaSep. Their format is whatever
		/// the procedure parses; this wrapper passes them through unchanged, without splitting or
		/// checking them.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetSkipTransactions")]
		public ISingleResult<GetSkipTransactionsResult> GetSkipTransactions([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> fromDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> toDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> addId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> accId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string invoiced, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string type, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string tipOutletIds, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> useInvoiceDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string paymentTypeIds, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> incExtraCharges, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> incCreditNotes, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string outletIdsStringCommaSep)
		{
			// Twelve arguments in signature order. The useInvoiceDate, incExtraCharges and
			// incCreditNotes flags go as Bit, so a null flag reaches the procedure as SQL NULL
			// rather than false.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), fromDate, toDate, addId, accId, invoiced, type, tipOutletIds, useInvoiceDate, paymentTypeIds, incExtraCharges, incCreditNotes, outletIdsStringCommaSep);
			// Rows are read lazily as GetSkipTransactionsResult objects, and the sequence can be
			// iterated only once.
			return ((ISingleResult<GetSkipTransactionsResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Takes one Int, upcomingDays. A null value is sent as SQL NULL; any default for it would
		/// have to come from the procedure, since this wrapper supplies none.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetTradeFirstCollections")]
		public ISingleResult<GetTradeFirstCollectionsResult> GetTradeFirstCollections([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> upcomingDays)
		{
			// Only the MethodInfo and upcomingDays are passed; the procedure name comes from the
			// Function attribute.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), upcomingDays);
			return ((ISingleResult<GetTradeFirstCollectionsResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Returns GetUserInfoResult rows for the given user string, with a null user sent as SQL
		/// NULL. Nothing in the wrapper limits the result to one row, so a caller expecting exactly
		/// one must choose between First and Single itself.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetUserInfo")]
		public ISingleResult<GetUserInfoResult> GetUserInfo([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string user)
		{
			// The user string travels as an NVarChar(MAX) parameter value bound to the SQL
			// parameter named user.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), user);
			return ((ISingleResult<GetUserInfoResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Takes free searchText as NVarChar(MAX), an Int userCompanyId and a Bit flag, and returns
		/// GetWeighbridgeTicketsResult rows. The procedure decides how the search text is matched.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.GetWeighbridgeTickets")]
		public ISingleResult<GetWeighbridgeTicketsResult> GetWeighbridgeTickets([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string searchText, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> userCompanyId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> retrieveCompanyViaOutletForWeighbridge)
		{
			// Three arguments in signature order; an empty searchText and a null one reach the
			// procedure as different values, the first as an empty string and the second as SQL
			// NULL.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), searchText, userCompanyId, retrieveCompanyViaOutletForWeighbridge);
			return ((ISingleResult<GetWeighbridgeTicketsResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Takes two Int ids and returns only the procedure's status. Changes the procedure makes
		/// are not reflected in entities this context has already loaded, so account or address
		/// objects read earlier keep their old values until they are refreshed or reloaded in a new
		/// context.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.LinkAccountPrimaryAddress")]
		public int LinkAccountPrimaryAddress([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> accountId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> addressId)
		{
			// Both ids are sent even when null, so a null id reaches the procedure as SQL NULL,
			// not as a missing parameter.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), accountId, addressId);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Parameterless procedure call that returns only its RETURN status. It runs under this
		/// context's CommandTimeout, so a long run needs NewDefaultCommandTimeout raised before the
		/// context is constructed.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.ReGenerateSkipRecycleWasteComponents")]
		public int ReGenerateSkipRecycleWasteComponents()
		{
			// Nothing follows the MethodInfo, matching the empty signature; adding a parameter to
			// the method would also require adding it here.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Nine filters: two DateTime bounds, Int address, account and daysOver values, two Bit
		/// flags, and two NVarChar(MAX) strings, strProductIds and outlet. The procedure parses
		/// those strings; this wrapper passes them through unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.SkipsOnSite")]
		public ISingleResult<SkipsOnSiteResult> SkipsOnSite([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> fromDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> toDate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> addressId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> accountId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> daysOver, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> incSuppliers, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> includeImportedOrders, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string strProductIds, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string outlet)
		{
			// Arguments follow the signature order, and each is sent under its C# parameter name,
			// so the names must match the procedure's parameters.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), fromDate, toDate, addressId, accountId, daysOver, incSuppliers, includeImportedOrders, strProductIds, outlet);
			// Rows arrive as SkipsOnSiteResult objects read lazily from the reader, and the
			// sequence can be enumerated only once.
			return ((ISingleResult<SkipsOnSiteResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Thirteen parameters, including both a single Int locationId and an NVarChar(MAX)
		/// locationIds, plus Bit flags such as scheduled and fullSearchTicketNo. The procedure
		/// decides how the single id and the id string combine. The rows come back as
		/// sp_Get_MaterialJobsForWeighbridgeResult objects.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_Get_MaterialJobsForWeighbridge")]
		public ISingleResult<sp_Get_MaterialJobsForWeighbridgeResult> sp_Get_MaterialJobsForWeighbridge([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> fromD, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> toD, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> hideMaterialsCompletionOnHold, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> showAcrossAllLocations, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> allowMaterialWithSupplier, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> scheduled, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> fullSearchTicketNo, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string outletIds, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> vehicleId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> locationId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string locationIds, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string freeText, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> userCompanyId)
		{
			// All thirteen values go in signature order; any that are null are sent as SQL NULL,
			// so flags left unset are not treated as false by this wrapper.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), fromD, toD, hideMaterialsCompletionOnHold, showAcrossAllLocations, allowMaterialWithSupplier, scheduled, fullSearchTicketNo, outletIds, vehicleId, locationId, locationIds, freeText, userCompanyId);
			return ((ISingleResult<sp_Get_MaterialJobsForWeighbridgeResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Takes the same thirteen parameters, in the same order and with the same types, as the
		/// material-jobs wrapper above. Only the procedure called and the result type differ.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_Get_RMCJobsForWeighbridge")]
		public ISingleResult<sp_Get_RMCJobsForWeighbridgeResult> sp_Get_RMCJobsForWeighbridge([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> fromD, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> toD, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> hideMaterialsCompletionOnHold, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> showAcrossAllLocations, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> allowMaterialWithSupplier, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> scheduled, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> fullSearchTicketNo, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string outletIds, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> vehicleId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> locationId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string locationIds, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string freeText, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> userCompanyId)
		{
			// The argument list is identical to the material-jobs call, so both wrappers need the
			// same change whenever a shared parameter is added or renamed.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), fromD, toD, hideMaterialsCompletionOnHold, showAcrossAllLocations, allowMaterialWithSupplier, scheduled, fullSearchTicketNo, outletIds, vehicleId, locationId, locationIds, freeText, userCompanyId);
			return ((ISingleResult<sp_Get_RMCJobsForWeighbridgeResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Also thirteen parameters, but hideSkipServiceJobs takes the place of
		/// hideMaterialsCompletionOnHold, there is no allowMaterialWithSupplier, and an
		/// NVarChar(MAX) defaultProductCode is added last. Rows come back as
		/// sp_Get_SkipJobsForWeighbridgeResult objects.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_Get_SkipJobsForWeighbridge")]
		public ISingleResult<sp_Get_SkipJobsForWeighbridgeResult> sp_Get_SkipJobsForWeighbridge([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> fromD, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> toD, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> hideSkipServiceJobs, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> showAcrossAllLocations, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> scheduled, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> fullSearchTicketNo, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string outletIds, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> vehicleId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> locationId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string locationIds, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string freeText, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> userCompanyId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string defaultProductCode)
		{
			// defaultProductCode is the last argument here, matching its last place in the
			// signature.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), fromD, toD, hideSkipServiceJobs, showAcrossAllLocations, scheduled, fullSearchTicketNo, outletIds, vehicleId, locationId, locationIds, freeText, userCompanyId, defaultProductCode);
			return ((ISingleResult<sp_Get_SkipJobsForWeighbridgeResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// The smallest of the weighbridge job queries, with ten parameters: it has no hide,
		/// scheduled or allowMaterialWithSupplier flags. The location, vehicle, free-text and
		/// userCompanyId filters are kept in the same relative order as in the other weighbridge
		/// wrappers.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_Get_TradeJobsForWeighbridge")]
		public ISingleResult<sp_Get_TradeJobsForWeighbridgeResult> sp_Get_TradeJobsForWeighbridge([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> fromD, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> toD, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> showAcrossAllLocations, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> fullSearchTicketNo, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string outletIds, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> vehicleId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> locationId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string locationIds, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string freeText, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> userCompanyId)
		{
			// Ten arguments in signature order, each bound by name to the procedure's parameter.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), fromD, toD, showAcrossAllLocations, fullSearchTicketNo, outletIds, vehicleId, locationId, locationIds, freeText, userCompanyId);
			// The returned sequence can be enumerated only once and holds the context's connection
			// until it is fully read or disposed.
			return ((ISingleResult<sp_Get_TradeJobsForWeighbridgeResult>)(result.ReturnValue));
		}
	}
}
