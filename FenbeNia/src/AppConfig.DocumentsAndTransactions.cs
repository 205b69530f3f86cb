/*
 * Holds report, document, transaction and email-rule settings as nested classes of AppConfig, each
 * backed by private fields that start at fixed default values. Every property getter returns its
 * field directly and never re-reads storage. Every setter first compares the new value with the
 * field and does nothing when they are equal. Otherwise it calls SettingsHelper.SaveSetting with a
 * fixed lowercase key, the value as text and dc, and only then assigns the field. Because of that
 * order, an exception from SaveSetting leaves the field at its old value.
 */
using System.Linq;
using Zalronia.Core.Settings;
using System.Web;
using System.Data.Entity;
using Zalronia.Core.Reports;
using System.Data.SqlClient;

namespace FenbeNia
{
    /// <summary>
    /// A wrapper around .net's appsettings static class, allowing for better type checking and defaults returns.
    /// </summary>
    public partial class AppConfig
    {
        public partial class ReportObject
        {
            private int _reportScheduler = 0; // the current report scheduler
            /// <summary>
            /// The heading size starts one point above the content size of 7 below. Neither field
            /// has a range check here, so any int assigned to them is kept as it is.
            /// </summary>
            private int _headingFontSize = 8;  // the heading font size similar to _contentFontSize
            private int _contentFontSize = 7;
            private bool _DisplaySegregatedCol = false;
            /// <summary>
            /// In this block of waste-analysis flags, _WasteAnalysisByVolume is the only one that
            /// starts true; the six around it start false.
            /// </summary>
            private bool _WasteAnalysisByVolume = true;
            private bool _includeZeroWeightRecords = false;
            private bool _wasteAnalysisUseCrystalReport = false;
            private bool _showAddressNameInMovementReport = false;
            private bool _wasteReportIncludeTradeComponenets = false;
            private bool _wasteReportIncludeMaterialComponents = false;

            /// <summary>
            /// Starts false, so energy-recovered output stays off until the field is assigned true.
            /// </summary>
            private bool _advancedReportShowEnergyRecovered = false;

            /// <summary>
            /// _advancedWasteReport_ShowLandfilled starts true, while _advancedWasteReport_HideM3
            /// on the next line starts false.
            /// </summary>
            private bool _advancedWasteReport_ShowLandfilled = true;
            private bool _advancedWasteReport_HideM3 = false;


            /// <summary>
            /// Starts false, like the HideM3 flag above, so nothing is hidden by these two fields
            /// at their defaults.
            /// </summary>
            private bool _hideWasteSummaryM3TippedRow = false;


            private bool _industryStandardWeightsComplete = false;
            /// <summary>
            /// Starts as an empty string, not null, so code that reads it can use string members on
            /// it without a null check.
            /// </summary>
            private string _massGeneratorEmailMessage = "";
            /// <summary>
            /// The template id is held as the text "0", not as a number, so any comparison made on
            /// it is a string comparison.
            /// </summary>
            private string _wasteAnalysisReportTemplateId = "0";
            /// <summary>
            /// One of the few report flags in this class that defaults to true.
            /// </summary>
            private bool _useNewReportsDisplay = true;
            private bool _useScheduleNameAsReportName = false;
            /// <summary>
            /// Starts false, like _useScheduleNameAsReportName above it.
            /// </summary>
            private bool _allowOwnScheduleDelete = false;

            private bool _tonnesColumnIsNetWeightForLoads = false; // Default is off.
            private bool _outletTonnageExcludeSummaryFromCSV = false;
            /// <summary>
            /// The three outlet-tonnage CSV flags all start false.
            /// </summary>
            private bool _outletTonnageOrderCSVByAddress = false;
            private bool _outletTonnageAvgPriceTotalDivideQty = false;

            private bool _advancedWasteShowQtyMultiplier = false;
            private bool _advancedWasteShowCustomerOrderNo = false;
            /// <summary>
            /// This field has no leading underscore, unlike its neighbours, and it starts as an
            /// empty string.
            /// </summary>
            private string advancedwasteOutletWasteRatioDefaultOutlet = "";

            /// <summary>
            /// Starts at 0.
            /// </summary>
            private int _advancedwastereportmaxitemsonwastetypesremovedpdfgraph = 0;

            /// <summary>
            /// A composite format string for String.Format. A value of 12.5 renders as "12.50" and
            /// 3 as "3.00", which gives two digits after the point.
            /// </summary>
            private string _advancedWasteReportNetWeightFormat = "{0:0.00}"; // default to 2 decimal places, same as what currently is.
            private bool _advancedWasteGroupWasteMovement = false;

            /// <summary>
            /// Also two places by default, the same digit count as the net-weight format string
            /// above.
            /// </summary>
            private int _advancedWasteDecimalRounding = 2; // 2 as this is the default all the time

            /// <summary>
            /// Starts false; the trailing A is part of the field name as it stands.
            /// </summary>
            private bool _advancedWasteShowExpandedComponentDetailsOnCsvExportA = false;

            /// <summary>
            /// The three skip-transaction flags all start false.
            /// </summary>
            private bool _skipTransactionIncludeCreditNotes = false;
            private bool _skipTransactionUseNewReport = false;
            private bool _SkipTransactionPDFShowWasteType = false;

            /// <summary>
            /// The pre-invoicing new-report flag starts true, while the self-bill pre-invoicing
            /// flag below starts false, so the two defaults differ.
            /// </summary>
            private bool _preInvoicingUseNewReport = true;
            /// <summary>
            /// Starts false, so tonnage is not the default choice over quantity.
            /// </summary>
            private bool _preInvoicingDefaultShowTonnageInsteadOfQuantity = false;

            private bool _selfbillPreInvoicingUseNewReport = false;

            /// <summary>
            /// Starts false.
            /// </summary>
            private bool _skipOnSiteUseStoredProc = false;

            private bool _skipOnSiteShowSuppliers = false;

            /// <summary>
            /// The initial value is the Off member of the ComponentPercentageOutput enum, not its
            /// numeric zero written out.
            /// </summary>
            private ComponentPercentageOutput _advancedWasteReport_ComponentPercentageOutput = ComponentPercentageOutput.Off;

            /// <summary>
            /// Starts false.
            /// </summary>
            private bool _salesReportIncludeCreditNotes = false;

            //RMW reporting integration features
            private bool _wasteReturnEnableEAReporting = true;
            /// <summary>
            /// Of the waste-return agency reporting flags, only the EA one above starts true; this
            /// one and the next two start false.
            /// </summary>
            private bool _wasteReturnEnableSEPAReporting = false;
            private bool _wasteReturnEnableNIEAReporting = false;
            private bool _wasteReturnEnableNRWReporting = false;
            private bool _wasteReturnEnableExcludeProducts = false;
            /// <summary>
            /// Starts false, so batch transactions are excluded until the field is set.
            /// </summary>
            private bool _wasteReturnIncludeBatchTransactions = false;
            private bool _outTonDefaultFromDateToToday = false;
            /// <summary>
            /// The two ticket-attachment flags for invoices both start false.
            /// </summary>
            private bool _attachTicketsToInvoice = false;
            private bool _attachTicketsToEmailInvoice = false;
            private bool _generateInvoiceTicketsAsOneItem = false;
            /// <summary>
            /// Starts false.
            /// </summary>
            private bool _PDFConverterViaWebsite = false;
            /// <summary>
            /// The output folder starts as an empty string, not null.
            /// </summary>
            private string _PDFOutputFolder = "";
            /// <summary>
            /// The SQL report server URL, path, user and pass fields all start as empty strings.
            /// The field names keep the spelling "Reoport" as it stands.
            /// </summary>
            private string _sQLReoportServerUrl = "";
            private string _sQLReoportServerPath = "";
            private string _sQLReoportServerUser = "";
            private string _sQLReoportServerPass = "";
            /// <summary>
            /// Starts false.
            /// </summary>
            private bool _createNewDataSource = false;
            private string _reportsFolder = "";
            /// <summary>
            /// Crystal Reports use starts off, and so does the forced driver conversion on the next
            /// line.
            /// </summary>
            private bool _useCrystalReports = false;
            private bool _crystalReportForceOLEDBADODriverConversion = false;
            /// <summary>
            /// Every Use...DotMatrix field from here through _useTradeOpsDotMatrix, and
            /// _useTextAreaOnDotMatrix after them, starts false.
            /// </summary>
            private bool _useWeighbridgeDotMatrix = false;
            private bool _useSkipOpsDotMatrix = false;
            private bool _useSkipDotMatrix = false;
            private bool _useMaterialDotMatrix = false;
            private bool _useMaterialOpsDotMatrix = false;
            private bool _useRMCDotMatrix = false;
            private bool _useTradeDotMatrix = false;
            /// <summary>
            /// Sits among the dot-matrix flags, but it is a Crystal output flag; it also starts
            /// false.
            /// </summary>
            private bool _usePreInvoiceCrystalOutput = false;
            private bool _useTradeOpsDotMatrix = false;
            /// <summary>
            /// Image attachment to tickets is one of the report flags that starts true.
            /// </summary>
            private bool _attachImagesToTickets = true;
            private bool _useTextAreaOnDotMatrix = false;
            /// <summary>
            /// This flag and the next one have separate properties and keys. Nothing in this class
            /// stops both from being true at the same time.
            /// </summary>
            private bool _groupTradeCollectionsByWasteType = false;
            private bool _groupTradeCollectionsByProductWasteType = false;
            private bool _crystalMatTktPrintHasAddTransItems = false;
            /// <summary>
            /// A nullable int that starts as null, meaning no format number has been chosen. Its
            /// property saves null as an empty string.
            /// </summary>
            private int? _crystalDateTimeFormat = null;
            /// <summary>
            /// Starts as an empty string; the property below stores any change under the key
            /// reports_customreportsjson.
            /// </summary>
            private string _customReportsJSON = "";

            /// <summary>
            /// The body is empty, so each field keeps the initialiser value declared above. Those
            /// initialisers run before the constructor body.
            /// </summary>
            public ReportObject() {}


            /// <summary>
            /// Saved under the key reportuseitextsharpdotmatrix, which does not match the property
            /// name. Renaming the property leaves the stored key unchanged, but editing the key
            /// string writes to a different setting.
            /// </summary>
            public bool UseTextAreaOnDotMatrix
            {
                get
                {
                    // Returns the cached field. A value saved through another instance is not seen
                    // here until this field is assigned.
                    return _useTextAreaOnDotMatrix;
                }

                set
                {
                    // Assigning the value the field already holds writes nothing. This is true
                    // even if storage holds something else.
                    if (value != _useTextAreaOnDotMatrix)
                    {
                        // bool.ToString gives "True" or "False", so those are the two texts
                        // written under this key.
                        SettingsHelper.SaveSetting("reportuseitextsharpdotmatrix", value.ToString(), dc);
                        // Assigned only after SaveSetting returns, so an exception from the save
                        // leaves the old value in place.
                        _useTextAreaOnDotMatrix = value;
                    }
                }
            }

            /// <summary>
            /// Saved under reportgrouptradecollectionbywastetype. The key uses the singular
            /// "collection" while the property says "Collections".
            /// </summary>
            public bool GroupTradeCollectionsByWasteType
            {
                get
                {
                    return _groupTradeCollectionsByWasteType;
                }

                set
                {
                    // Skips both the save and the assignment when the value is unchanged.
                    if (value != _groupTradeCollectionsByWasteType)
                    {
                        SettingsHelper.SaveSetting("reportgrouptradecollectionbywastetype", value.ToString(), dc);
                        _groupTradeCollectionsByWasteType = value;
                    }
                }
            }

            /// <summary>
            /// Independent of GroupTradeCollectionsByWasteType. Setting one does not change or
            /// clear the other.
            /// </summary>
            public bool GroupTradeCollectionsByProductWasteType
            {
                get
                {
                    return _groupTradeCollectionsByProductWasteType;
                }

                set
                {
                    if (value != _groupTradeCollectionsByProductWasteType)
                    {
                        // The key adds "product" to the key of the previous property. Keeping the
                        // two strings distinct keeps the two settings apart.
                        SettingsHelper.SaveSetting("reportgrouptradecollectionbyproductwastetype", value.ToString(), dc);
                        _groupTradeCollectionsByProductWasteType = value;
                    }
                }
            }


            /// <summary>
            /// Saved under crystalmattktprinthasaddtransitems, a key that starts with "crystal"
            /// rather than the "report" prefix of the keys above.
            /// </summary>
            public bool CrystalMatTktPrintHasAddTransItems
            {
                get
                {
                    return _crystalMatTktPrintHasAddTransItems;
                }

                set
                {
                    if (value != _crystalMatTktPrintHasAddTransItems)
                    {
                        // Writes "True" or "False", then updates the field.
                        SettingsHelper.SaveSetting("crystalmattktprinthasaddtransitems", value.ToString(), dc);
                        _crystalMatTktPrintHasAddTransItems = value;
                    }
                }
            }


            /// <summary>
            /// A nullable property. Comparing with != treats two nulls as equal and a null and a
            /// number as different.
            /// </summary>
            public int? CrystalDateTimeFormat
            {
                get
                {
                    return _crystalDateTimeFormat;
                }

                set
                {
                    // With the field at null, assigning 4 passes this test. Assigning null again
                    // afterwards fails it, so nothing is written.
                    if (value != _crystalDateTimeFormat)
                    {
                        // Nullable<int>.ToString returns an empty string when there is no value.
                        // Setting 4 saves "4", and setting null afterwards saves "" and stores
                        // null.
                        SettingsHelper.SaveSetting("reports_crystal_datetimeformat", value.ToString(), dc);
                        _crystalDateTimeFormat = value;
                    }
                }
            }


            /// <summary>
            /// Holds a JSON text under reports_customreportsjson. This class never parses it, so
            /// any string is accepted.
            /// </summary>
            public string CustomReportsJSON
            {
                get
                {
                    return _customReportsJSON;
                }

                set
                {
                    // String != compares contents. JSON that differs only in spacing or key order
                    // therefore counts as a change and is saved again.
                    if (value != _customReportsJSON)
                    {
                        // ToString on a string returns the same text, so the value is saved
                        // exactly as given.
                        SettingsHelper.SaveSetting("reports_customreportsjson", value.ToString(), dc);
                        _customReportsJSON = value;
                    }
                }
            }
        }


        public partial class DocumentObject
        {

            /// <summary>
            /// Starts false.
            /// </summary>
            private bool _useVirtualPathDirectories = false;
            /// <summary>
            /// The directory starts as an empty string, not null.
            /// </summary>
            private string _wasteDocumentAutoDirectory = "";
            private bool _wasteDocumentAutoPushPortal = false;
            /// <summary>
            /// The only document flag here that starts true; the other four start false.
            /// </summary>
            private bool _exlcudeGlobalWithTarget = true;
            private bool _orderCreationMoveGlobal = false;
            private bool _orderCreationMoveSupplier = false;

            /// <summary>
            /// Empty constructor, so the field initialisers above are the starting state.
            /// </summary>
            public DocumentObject() {}

            /// <summary>
            /// Stored under usevirtualpathdirectories; the getter returns only the cached field.
            /// </summary>
            public bool UseVirtualPathDirectories
            {
                get
                {
                    return _useVirtualPathDirectories;
                }

                set
                {
                    if (value != _useVirtualPathDirectories)
                    {
                        // Saves "True" or "False" before the field changes, so the field only
                        // changes once the save call returns.
                        SettingsHelper.SaveSetting("usevirtualpathdirectories", value.ToString(), dc);
                        _useVirtualPathDirectories = value;
                    }
                }
            }

            /// <summary>
            /// A string setting saved under wastedocumentautodirectory. The class does not check
            /// that the text is a valid path.
            /// </summary>
            public string WasteDocumentAutoDirectory
            {
                get
                {
                    return _wasteDocumentAutoDirectory;
                }

                set
                {
                    // Compares contents, so "Docs" and "docs" count as different values and the
                    // new one is saved.
                    if (value != _wasteDocumentAutoDirectory)
                    {
                        SettingsHelper.SaveSetting("wastedocumentautodirectory", value.ToString(), dc);
                        _wasteDocumentAutoDirectory = value;
                    }
                }
            }

            /// <summary>
            /// Saved under wastedocumentautopushportal; it starts false.
            /// </summary>
            public bool WasteDocumentAutoPushPortal
            {
                get
                {
                    return _wasteDocumentAutoPushPortal;
                }

                set
                {
                    if (value != _wasteDocumentAutoPushPortal)
                    {
                        SettingsHelper.SaveSetting("wastedocumentautopushportal", value.ToString(), dc);
                        _wasteDocumentAutoPushPortal = value;
                    }
                }
            }

            /// <summary>
            /// The field and property keep the spelling "Exlcude", but the storage key spells it
            /// "exclude". Editing the key to match the property name would point at a different
            /// stored setting.
            /// </summary>
            public bool ExlcudeGlobalWithTarget
            {
                get
                {
                    return _exlcudeGlobalWithTarget;
                }

                set
                {
                    if (value != _exlcudeGlobalWithTarget)
                    {
                        // Runs only when the new value differs from the default true or from the
                        // last value set.
                        SettingsHelper.SaveSetting("documentexcludeglobalwithtarget", value.ToString(), dc);
                        _exlcudeGlobalWithTarget = value;
                    }
                }
            }


            /// <summary>
            /// This flag and OrderCreationMoveSupplier below are saved under separate keys and are
            /// not tied together here.
            /// </summary>
            public bool OrderCreationMoveGlobal
            {
                get
                {
                    return _orderCreationMoveGlobal;
                }

                set
                {
                    if (value != _orderCreationMoveGlobal)
                    {
                        // The key starts with "documents" (plural), unlike
                        // "documentexcludeglobalwithtarget" above.
                        SettingsHelper.SaveSetting("documentsordercreationmoveglobal", value.ToString(), dc);
                        _orderCreationMoveGlobal = value;
                    }
                }
            }

            /// <summary>
            /// Stored under documentsordercreationmovesupplier; it starts false.
            /// </summary>
            public bool OrderCreationMoveSupplier
            {
                get
                {
                    return _orderCreationMoveSupplier;
                }

                set
                {
                    if (value != _orderCreationMoveSupplier)
                    {
                        // The save comes first, then the assignment, as in every setter here.
                        SettingsHelper.SaveSetting("documentsordercreationmovesupplier", value.ToString(), dc);
                        _orderCreationMoveSupplier = value;
                    }
                }
            }

        }


        public partial class TransactionObject
        {
            /// <summary>
            /// An int page type that starts at 0. The existing comment labels 0 as normal, and no
            /// other values are named here.
            /// </summary>
            private int _pageType = 0; // normal
            /// <summary>
            /// A .NET custom date format: two-digit day, two-digit month and four-digit year. The
            /// "/" is the culture's date separator, not always a literal slash.
            /// </summary>
            private string _listDateFormat = "dd/MM/yyyy";
            /// <summary>
            /// The default sort is the text "TicketNo"; the setter accepts any string without
            /// checking it.
            /// </summary>
            private string _defaultSortBy = "TicketNo";
            /// <summary>
            /// Held as the string "999", not a number. Comparisons in the setter are by text, so
            /// "999" and "0999" are different values.
            /// </summary>
            private string _limitTransCreation = "999";
            private bool _transEnableExtras = false;
            private bool _haulSellProdPriceCalc = false;
            private bool _allowCompanyFieldEdit = false;
            private bool _ticketNoIsAlphanumeric = false;
            private bool _enMassSearchByOrderNumberRange = false;
            private bool _enMassSearchByCustomerNumberRange  = false;
            private bool _popWarningWhenOnHoldAfterEdit = false;
            private bool _transactionTicketNoSeachOverride = false;
            private bool _hideSummaryPanel = false;
            /// <summary>
            /// Of the default-search flags, only account name and address name start true. All the
            /// others start false.
            /// </summary>
            private bool _defaultSearchByAccountName = true;
            private bool _defaultSearchByAccountNo = false;
            private bool _defaultSearchByAddressName = true;
            private bool _defaultSearchByAddressNo = false;
            private bool _defaultSearchByAddressLine1 = false;
            private bool _defaultSearchByAddressLine2 = false;
            private bool _defaultSearchByAddressPostcode = false;
            private bool _defaultSearchByAssociatedTicketNo = false;
            private bool _defaultSearchByCustomerOrderNo = false;
            private bool _defaultSearchByTicketNo = false;
            private bool _defaultSearchByOriginalTicketNo = false;
            private bool _defaultSearchByHaulierRef = false;
            private bool _defaultSearchByBatchTicketNo = false;
            private bool _defaultSearchBySupplierFromTicketNo = false;
            /// <summary>
            /// Product is the only raise-transaction requirement that starts true; unit, outlet and
            /// zone start false.
            /// </summary>
            private bool _raiseTransactionProductRequired = true;
            private bool _raiseTransactionUnitRequired = false;
            private bool _raiseTransactionOutletRequired = false;
            private bool _raiseTransactionZoneRequired = false;
            private bool _showReasonOnDelete = false;
            private bool _transListShowWeight = false;
            private bool _defaultUpdateTransEnMasseRecalc = false;
            /// <summary>
            /// Haul-sell and tax start shown in the transaction list, while weight starts hidden.
            /// </summary>
            private bool _transListShowHaulSell = true;
            /// <summary>
            /// Starts at two decimal places. The setter accepts any int, including zero or
            /// negatives.
            /// </summary>
            private int _decimalPlacesAgainstCalcs = 2;
            /// <summary>
            /// Stored as positive 3; no sign is applied in this class.
            /// </summary>
            private int _transactionSearchFromDate = 3;
            private bool _transListShowTax = true;
            private bool _transUpdateActivityWithOutlet = true;
            private bool _transdefaulttocurrentdate = false;
            private bool _transsearchcaninvoiceoverride = false;
            private bool _editTransactionEnableFixedProduct = false;
            private bool _emailEnMassGroupByAccountNumber = false;
            private bool _emailEnMassGroupByModuleSiteTicketNumber = false;
            /// <summary>
            /// A template id held as the string "2".
            /// </summary>
            private string _externalTicketsTemplateId = "2";
            private bool _enableCABatches = false;
            /// <summary>
            /// Starts true even though _enableCABatches above starts false. The two flags are set
            /// independently.
            /// </summary>
            private bool _enableCABatchesCreateAndCloseButton = true;
            private bool _hideTicketNoInput = false;
            private bool _adminTransactionsViewV2 = false;
            private bool _adminTransactionsUseVersion2TopSearch = false;
            private bool _defaultSearchByTipTicketNo = false;

            /// <summary>
            /// Saved under transactionpagetype. An int's ToString gives its digits, so setting 2
            /// saves "2".
            /// </summary>
            public int PageType
            {
                // Returns the cached field only.
                get { return _pageType; }

                set
                {
                    // Setting 0 while the field is already 0 writes nothing.
                    if (value != _pageType)
                    {
                        SettingsHelper.SaveSetting("transactionpagetype", value.ToString(), dc);
                        _pageType = value;
                    }
                }
            }


            /// <summary>
            /// Stored under transactionlistdateformat. Any string is accepted, including one that
            /// is not a valid date format.
            /// </summary>
            public string ListDateFormat
            {
                get { return _listDateFormat; }

                set
                {
                    if (value != _listDateFormat)
                    {
                        // Saves the format text as given, then replaces the cached value.
                        SettingsHelper.SaveSetting("transactionlistdateformat", value.ToString(), dc);
                        _listDateFormat = value;
                    }
                }
            }

            /// <summary>
            /// Stored under transactiondefaultsortby; it is not checked against any column list
            /// here.
            /// </summary>
            public string DefaultSortBy
            {
                get
                {
                    return _defaultSortBy;
                }

                set
                {
                    if (value != _defaultSortBy)
                    {
                        // Writes the new sort text before the field changes.
                        SettingsHelper.SaveSetting("transactiondefaultsortby", value.ToString(), dc);
                        _defaultSortBy = value;
                    }
                }
            }

            /// <summary>
            /// do not change, but if it has to then check the default value is in <br/>
            /// Sub GetWalkInAccountBandDefaults(ByVal account As AccountController) <br/>
            /// Sub GetWalkInAccountBandDefaults(ByRef trans As TransactionController).
            /// </summary>
            public string LimitTransCreation
            {
                // Returns the stored text "999" by default.
                get
                {
                    return _limitTransCreation;
                }

                set
                {
                    // A text comparison: "999" and " 999" are different, so either one triggers a
                    // save.
                    if (value != _limitTransCreation)
                    {
                        // The key is limittranscreation, with no "transaction" prefix.
                        SettingsHelper.SaveSetting("limittranscreation", value.ToString(), dc);
                        _limitTransCreation = value;

                    }
                }
            }


            /// <summary>
            /// This replaces HaulierBand from V0 as it was the logic to show the extra fields.
            /// This is an overall in the DB to allow operators be able to see extra filels to fill
            /// in regardless of haulier (free) or non free haulier.
            /// </summary>
            public bool EnableExtras
            {
                // Stored under transenableextras; it starts false.
                get
                {
                    return _transEnableExtras;
                }

                set
                {
                    if (value != _transEnableExtras)
                    {
                        // Saves "True" or "False" for the extras switch before the field changes.
                        SettingsHelper.SaveSetting("transenableextras", value.ToString(), dc);
                        _transEnableExtras = value;
                    }
                }
            }


            /// <summary>
            /// Stored under haulsellprodpricecalc; it starts false.
            /// </summary>
            public bool HaulSellProdPriceCalc
            {
                get
                {
                    return _haulSellProdPriceCalc;
                }

                set
                {
                    if (value != _haulSellProdPriceCalc)
                    {
                        SettingsHelper.SaveSetting("haulsellprodpricecalc", value.ToString(), dc);
                        _haulSellProdPriceCalc = value;
                    }
                }
            }


            /// <summary>
            /// Stored under allowcompanyfieldedit; it starts false.
            /// </summary>
            public bool AllowCompanyFieldEdit
            {
                get
                {
                    return _allowCompanyFieldEdit;
                }
                set
                {
                    if (value != _allowCompanyFieldEdit)
                    {
                        // The save happens before the assignment.
                        SettingsHelper.SaveSetting("allowcompanyfieldedit", value.ToString(), dc);
                        _allowCompanyFieldEdit = value;
                    }
                }
            }

            /// <summary>
            /// Replaces v0 ticketintrigger and can be set through load and edit transaction via switch.
            /// </summary>
            public bool TicketNoIsAlphanumeric
            {
                // Stored under transticketnoisalphanumeric; it starts false.
                get
                {
                    return _ticketNoIsAlphanumeric;
                }
                set
                {
                    if (value != _ticketNoIsAlphanumeric)
                    {
                        SettingsHelper.SaveSetting("transticketnoisalphanumeric", value.ToString(), dc);
                        _ticketNoIsAlphanumeric = value;
                    }
                }
            }


            /// <summary>
            /// This and the customer-number range flag below use separate keys, so each can be on
            /// alone.
            /// </summary>
            public bool EnMassSearchByOrderNumberRange
            {
                get
                {
                    return _enMassSearchByOrderNumberRange;
                }
                set
                {
                    if (value != _enMassSearchByOrderNumberRange)
                    {
                        SettingsHelper.SaveSetting("enmasssearchbyordernumberrange", value.ToString(), dc);
                        _enMassSearchByOrderNumberRange = value;
                    }
                }
            }

            /// <summary>
            /// Stored under enmasssearchbycustomernumberrange; it starts false.
            /// </summary>
            public bool EnMassSearchByCustomerNumberRange
            {
                get
                {
                    return _enMassSearchByCustomerNumberRange;
                }
                set
                {
                    if (value != _enMassSearchByCustomerNumberRange)
                    {
                        SettingsHelper.SaveSetting("enmasssearchbycustomernumberrange", value.ToString(), dc);
                        _enMassSearchByCustomerNumberRange = value;
                    }
                }
            }

            /// <summary>
            /// Stored under transpopwarningwhenonholdafteredit; it starts false.
            /// </summary>
            public bool PopWarningWhenOnHoldAfterEdit
            {
                get
                {
                    return _popWarningWhenOnHoldAfterEdit;
                }
                set
                {
                    if (value != _popWarningWhenOnHoldAfterEdit)
                    {
                        SettingsHelper.SaveSetting("transpopwarningwhenonholdafteredit", value.ToString(), dc);
                        _popWarningWhenOnHoldAfterEdit = value;
                    }
                }
            }

            /// <summary>
            /// The property, field and key all keep the spelling "Seach". The key
            /// transactionticketnoseachoverride is what gets stored.
            /// </summary>
            public bool TransactionTicketNoSeachOverride
            {
                get
                {
                    return _transactionTicketNoSeachOverride;
                }
                set
                {
                    if (value != _transactionTicketNoSeachOverride)
                    {
                        // The key spells "seach" the same way as the property. Changing either
                        // spelling in the key string would read and write a different setting.
                        SettingsHelper.SaveSetting("transactionticketnoseachoverride", value.ToString(), dc);
                        _transactionTicketNoSeachOverride = value;
                    }
                }
            }

            /// <summary>
            /// Stored under transactionhidesummarypanel; it starts false.
            /// </summary>
            public bool HideSummaryPanel
            {
                get
                {
                    return _hideSummaryPanel;
                }
                set
                {
                    if (value != _hideSummaryPanel)
                    {
                        SettingsHelper.SaveSetting("transactionhidesummarypanel", value.ToString(), dc);
                        _hideSummaryPanel = value;
                    }
                }
            }

            /// <summary>
            /// One of two default-search flags that start true. Setting it false writes "False"
            /// under transsearchdefaultsearchbyaccountname.
            /// </summary>
            public bool DefaultSearchByAccountName
            {
                get
                {
                    return _defaultSearchByAccountName;
                }
                set
                {
                    if (value != _defaultSearchByAccountName)
                    {
                        // All default-search keys share the transsearchdefaultsearchby prefix
                        // followed by the field's subject.
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbyaccountname", value.ToString(), dc);
                        _defaultSearchByAccountName = value;
                    }
                }
            }

            /// <summary>
            /// Starts false. It is independent of the account-name flag, so both can be true
            /// together.
            /// </summary>
            public bool DefaultSearchByAccountNo
            {
                get
                {
                    return _defaultSearchByAccountNo;
                }
                set
                {
                    if (value != _defaultSearchByAccountNo)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbyaccountno", value.ToString(), dc);
                        _defaultSearchByAccountNo = value;
                    }
                }
            }

            /// <summary>
            /// The other default-search flag that starts true, alongside account name.
            /// </summary>
            public bool DefaultSearchByAddressName
            {
                get
                {
                    return _defaultSearchByAddressName;
                }
                set
                {
                    if (value != _defaultSearchByAddressName)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbyaddressname", value.ToString(), dc);
                        _defaultSearchByAddressName = value;
                    }
                }
            }

            /// <summary>
            /// Stored under transsearchdefaultsearchbyaddressno; it starts false.
            /// </summary>
            public bool DefaultSearchByAddressNo
            {
                get
                {
                    return _defaultSearchByAddressNo;
                }
                set
                {
                    if (value != _defaultSearchByAddressNo)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbyaddressno", value.ToString(), dc);
                        _defaultSearchByAddressNo = value;
                    }
                }
            }

            public bool DefaultSearchByAddressLine1
            {
                get
                {
                    return _defaultSearchByAddressLine1;
                }
                set
                {
                    if (value != _defaultSearchByAddressLine1)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbyaddressline1", value.ToString(), dc);
                        _defaultSearchByAddressLine1 = value;
                    }
                }
            }

            public bool DefaultSearchByAddressLine2
            {
                get
                {
                    return _defaultSearchByAddressLine2;
                }
                set
                {
                    if (value != _defaultSearchByAddressLine2)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbyaddressline2", value.ToString(), dc);
                        _defaultSearchByAddressLine2 = value;
                    }
                }
            }

            public bool DefaultSearchByAddressPostcode
            {
                get
                {
                    return _defaultSearchByAddressPostcode;
                }
                set
                {
                    if (value != _defaultSearchByAddressPostcode)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbyaddresspostcode", value.ToString(), dc);
                        _defaultSearchByAddressPostcode = value;
                    }
                }
            }

            /// <summary>
            /// Stored under transsearchdefaultsearchbyassociatedticketno; it starts false.
            /// </summary>
            public bool DefaultSearchByAssociatedTicketNo
            {
                get
                {
                    return _defaultSearchByAssociatedTicketNo;
                }
                set
                {
                    if (value != _defaultSearchByAssociatedTicketNo)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbyassociatedticketno", value.ToString(), dc);
                        _defaultSearchByAssociatedTicketNo = value;
                    }
                }
            }

            public bool DefaultSearchByCustomerOrderNo
            {
                get
                {
                    return _defaultSearchByCustomerOrderNo;
                }
                set
                {
                    if (value != _defaultSearchByCustomerOrderNo)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbycustomerorderno", value.ToString(), dc);
                        _defaultSearchByCustomerOrderNo = value;
                    }
                }
            }

            /// <summary>
            /// Stored under transsearchdefaultsearchbyticketno. This is separate from the original,
            /// batch and tip ticket-number flags.
            /// </summary>
            public bool DefaultSearchByTicketNo
            {
                get
                {
                    return _defaultSearchByTicketNo;
                }
                set
                {
                    if (value != _defaultSearchByTicketNo)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbyticketno", value.ToString(), dc);
                        _defaultSearchByTicketNo = value;
                    }
                }
            }

            public bool DefaultSearchByOriginalTicketNo
            {
                get
                {
                    return _defaultSearchByOriginalTicketNo;
                }
                set
                {
                    if (value != _defaultSearchByOriginalTicketNo)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbyoriginalticketno", value.ToString(), dc);
                        _defaultSearchByOriginalTicketNo = value;
                    }
                }
            }

            /// <summary>
            /// Stored under transsearchdefaultsearchbyhaulierref; it starts false.
            /// </summary>
            public bool DefaultSearchByHaulierRef
            {
                get
                {
                    return _defaultSearchByHaulierRef;
                }
                set
                {
                    if (value != _defaultSearchByHaulierRef)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbyhaulierref", value.ToString(), dc);
                        _defaultSearchByHaulierRef = value;
                    }
                }
            }

            public bool DefaultSearchByBatchTicketNo
            {
                get
                {
                    return _defaultSearchByBatchTicketNo;
                }
                set
                {
                    if (value != _defaultSearchByBatchTicketNo)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbybatchticketno", value.ToString(), dc);
                        _defaultSearchByBatchTicketNo = value;
                    }
                }
            }

            /// <summary>
            /// The key ends in "supplierfromno" rather than "supplierfromticketno" like the
            /// property name. The key string is what decides which setting is read back.
            /// </summary>
            public bool DefaultSearchBySupplierFromTicketNo
            {
                get
                {
                    return _defaultSearchBySupplierFromTicketNo;
                }
                set
                {
                    if (value != _defaultSearchBySupplierFromTicketNo)
                    {
                        // Keep this key text as it is, or the stored setting will be written under
                        // a different key.
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbysupplierfromno", value.ToString(), dc);
                        _defaultSearchBySupplierFromTicketNo = value;
                    }
                }
            }

            /// <summary>
            /// The only raise-transaction requirement that starts true. Setting it false saves
            /// "False".
            /// </summary>
            public bool RaiseTransactionProductRequired
            {
                get
                {
                    return _raiseTransactionProductRequired;
                }
                set
                {
                    if (value != _raiseTransactionProductRequired)
                    {
                        SettingsHelper.SaveSetting("raisetransactionproductrequired", value.ToString(), dc);
                        _raiseTransactionProductRequired = value;
                    }
                }
            }

            /// <summary>
            /// Unit, outlet and zone requirements each have their own key and start false.
            /// </summary>
            public bool RaiseTransactionUnitRequired
            {
                get
                {
                    return _raiseTransactionUnitRequired;
                }
                set
                {
                    if (value != _raiseTransactionUnitRequired)
                    {
                        SettingsHelper.SaveSetting("raisetransactionunitrequired", value.ToString(), dc);
                        _raiseTransactionUnitRequired = value;
                    }
                }
            }

            public bool RaiseTransactionOutletRequired
            {
                get
                {
                    return _raiseTransactionOutletRequired;
                }
                set
                {
                    if (value != _raiseTransactionOutletRequired)
                    {
                        SettingsHelper.SaveSetting("raisetransactionoutletrequired", value.ToString(), dc);
                        _raiseTransactionOutletRequired = value;
                    }
                }
            }

            public bool RaiseTransactionZoneRequired
            {
                get
                {
                    return _raiseTransactionZoneRequired;
                }
                set
                {
                    if (value != _raiseTransactionZoneRequired)
                    {
                        SettingsHelper.SaveSetting("raisetransactionzonerequired", value.ToString(), dc);
                        _raiseTransactionZoneRequired = value;
                    }
                }
            }

            /// <summary>
            /// Stored under showreasonondelete; it starts false.
            /// </summary>
            public bool ShowReasonOnDelete
            {
                get
                {
                    return _showReasonOnDelete;
                }
                set
                {
                    if (value != _showReasonOnDelete)
                    {
                        SettingsHelper.SaveSetting("showreasonondelete", value.ToString(), dc);
                        _showReasonOnDelete = value;
                    }
                }
            }


            /// <summary>
            /// The property drops the "trans" prefix of its field _transListShowWeight. It is saved
            /// under transactionlistshowweight.
            /// </summary>
            public bool ListShowWeight
            {
                get
                {
                    return _transListShowWeight;
                }
                set
                {
                    if (value != _transListShowWeight)
                    {
                        SettingsHelper.SaveSetting("transactionlistshowweight", value.ToString(), dc);
                        _transListShowWeight = value;
                    }
                }
            }


            /// <summary>
            /// Same as gradation of On Hold in V0 when user clicks the 'Flag Re-calc'. This sets the default as on or off.
            /// </summary>
            public bool DefaultUpdateTransEnMasseRecalc
            {
                // Returns the cached default, which starts false.
                get
                {
                    return _defaultUpdateTransEnMasseRecalc;
                }
                set
                {
                    // Assigning the same value is a no-op, so no save happens.
                    if (value != _defaultUpdateTransEnMasseRecalc)
                    {
                        SettingsHelper.SaveSetting("defaultupdatetransenmasserecalc", value.ToString(), dc);
                        _defaultUpdateTransEnMasseRecalc = value;
                    }
                }
            }


            /// <summary>
            /// Starts true, so setting it true again saves nothing until it has been set false.
            /// </summary>
            public bool ListShowHaulSell
            {
                get
                {
                    return _transListShowHaulSell;
                }
                set
                {
                    if (value != _transListShowHaulSell)
                    {
                        SettingsHelper.SaveSetting("transactionlistshowhaulsell", value.ToString(), dc);
                        _transListShowHaulSell = value;
                    }
                }
            }


            /// <summary>
            /// Saved under transactiondecimalagainstcalcs. Setting 3 writes "3"; there is no lower
            /// or upper limit here.
            /// </summary>
            public int DecimalPlacesAgainstCalcs
            {
                get
                {
                    return _decimalPlacesAgainstCalcs;
                }
                set
                {
                    // Compares plain ints, so setting 2 while the field is at its default 2 writes
                    // nothing.
                    if (value != _decimalPlacesAgainstCalcs)
                    {
                        SettingsHelper.SaveSetting("transactiondecimalagainstcalcs", value.ToString(), dc);
                        _decimalPlacesAgainstCalcs = value;
                    }
                }
            }

            /// <summary>
            /// The number of days from today (-Days) e.g. -3
            /// </summary>
            public int TransactionSearchFromDate
            {
                // Returns the stored count, positive 3 by default.
                get
                {
                    return _transactionSearchFromDate;
                }
                set
                {
                    // Any int passes except the current value. Both -3 and 3 are saved as given,
                    // with no sign change.
                    if (value != _transactionSearchFromDate)
                    {
                        SettingsHelper.SaveSetting("transactionsearchfromdate", value.ToString(), dc);
                        _transactionSearchFromDate = value;
                    }
                }
            }

            /// <summary>
            /// Starts true; stored under transactionlistshowtax.
            /// </summary>
            public bool ListShowTax
            {
                get
                {
                    return _transListShowTax;
                }
                set
                {
                    if (value != _transListShowTax)
                    {
                        SettingsHelper.SaveSetting("transactionlistshowtax", value.ToString(), dc);
                        _transListShowTax = value;
                    }
                }
            }

            /// <summary>
            /// Starts true; stored under transactionupdateactivitywithoutlet.
            /// </summary>
            public bool UpdateActivityWithOutlet
            {
                get
                {
                    return _transUpdateActivityWithOutlet;
                }
                set
                {
                    if (value != _transUpdateActivityWithOutlet)
                    {
                        SettingsHelper.SaveSetting("transactionupdateactivitywithoutlet", value.ToString(), dc);
                        _transUpdateActivityWithOutlet = value;
                    }
                }
            }

            /// <summary>
            /// Stored under transactiondefaulttocurrentdate; it starts false.
            /// </summary>
            public bool DefaultToCurrentDate
            {
                get
                {
                    return _transdefaulttocurrentdate;
                }
                set
                {
                    if (value != _transdefaulttocurrentdate)
                    {
                        SettingsHelper.SaveSetting("transactiondefaulttocurrentdate", value.ToString(), dc);
                        _transdefaulttocurrentdate = value;
                    }
                }
            }

            /// <summary>
            /// Stored under transactionsearchcaninvoiceoverride; the field name is all lower case
            /// after "_trans".
            /// </summary>
            public bool TransactionSearchCanInvoiceOverride
            {
                get
                {
                    return _transsearchcaninvoiceoverride;
                }
                set
                {
                    if (value != _transsearchcaninvoiceoverride)
                    {
                        SettingsHelper.SaveSetting("transactionsearchcaninvoiceoverride", value.ToString(), dc);
                        _transsearchcaninvoiceoverride = value;
                    }
                }
            }

            /// <summary>
            /// Stored under edittransactionenablefixedproduct; it starts false.
            /// </summary>
            public bool EditTransactionEnableFixedProduct
            {
                get
                {
                    return _editTransactionEnableFixedProduct;
                }
                set
                {
                    if (value != _editTransactionEnableFixedProduct)
                    {
                        SettingsHelper.SaveSetting("edittransactionenablefixedproduct", value.ToString(), dc);
                        _editTransactionEnableFixedProduct = value;
                    }
                }
            }

            /// <summary>
            /// This grouping flag and the module-site-ticket one below are stored separately.
            /// Nothing here makes them exclusive.
            /// </summary>
            public bool EmailEnMassGroupByAccountNumber
            {
                get
                {
                    return _emailEnMassGroupByAccountNumber;
                }
                set
                {
                    if (value != _emailEnMassGroupByAccountNumber)
                    {
                        SettingsHelper.SaveSetting("emailenmassgroupbyaccountnumber", value.ToString(), dc);
                        _emailEnMassGroupByAccountNumber = value;
                    }
                }
            }

            /// <summary>
            /// Stored under emailenmassgroupbymodulesiteticketnumber; it starts false.
            /// </summary>
            public bool EmailEnMassGroupByModuleSiteTicketNumber
            {
                get
                {
                    return _emailEnMassGroupByModuleSiteTicketNumber;
                }
                set
                {
                    if (value != _emailEnMassGroupByModuleSiteTicketNumber)
                    {
                        SettingsHelper.SaveSetting("emailenmassgroupbymodulesiteticketnumber", value.ToString(), dc);
                        _emailEnMassGroupByModuleSiteTicketNumber = value;
                    }
                }
            }

            /// <summary>
            /// A string template id that starts as "2".
            /// </summary>
            public string ExternalTicketsTemplateId
            {
                get
                {
                    return _externalTicketsTemplateId;
                }
                set
                {
                    if (value != _externalTicketsTemplateId)
                    {
                        // The only setter in this class that passes the value directly instead of
                        // calling ToString on it. For a string, the text saved is the same either
                        // way.
                        SettingsHelper.SaveSetting("externalticketstemplateid", value, dc);
                        _externalTicketsTemplateId = value;
                    }
                }
            }

            /// <summary>
            /// Stored under transenablecabatches; it starts false.
            /// </summary>
            public bool EnableCABatches
            {
                get
                {
                    return _enableCABatches;
                }
                set
                {
                    if (value != _enableCABatches)
                    {
                        SettingsHelper.SaveSetting("transenablecabatches", value.ToString(), dc);
                        _enableCABatches = value;
                    }
                }
            }

            /// <summary>
            /// Starts true. It is stored under its own key and does not depend on EnableCABatches.
            /// </summary>
            public bool EnableCABatchesCreateAndCloseButton
            {
                get
                {
                    return _enableCABatchesCreateAndCloseButton;
                }
                set
                {
                    if (value != _enableCABatchesCreateAndCloseButton)
                    {
                        SettingsHelper.SaveSetting("transenablecabatchescreateandclosebutton", value.ToString(), dc);
                        _enableCABatchesCreateAndCloseButton = value;
                    }
                }
            }

            /// <summary>
            /// Stored under transhideticketnoinput; it starts false.
            /// </summary>
            public bool HideTicketNoInput
            {
                get
                {
                    return _hideTicketNoInput;
                }
                set
                {
                    if (value != _hideTicketNoInput)
                    {
                        SettingsHelper.SaveSetting("transhideticketnoinput", value.ToString(), dc);
                        _hideTicketNoInput = value;
                    }
                }
            }

            /// <summary>
            /// Stored under admintransactionsviewv2; it starts false.
            /// </summary>
            public bool AdminTransactionsViewV2
            {
                get
                {
                    return _adminTransactionsViewV2;
                }
                set
                {
                    if (value != _adminTransactionsViewV2)
                    {
                        SettingsHelper.SaveSetting("admintransactionsviewv2", value.ToString(), dc);
                        _adminTransactionsViewV2 = value;
                    }
                }
            }


            /// <summary>
            /// Separate from AdminTransactionsViewV2, with its own key
            /// admintransactionsuseversion2topsearch.
            /// </summary>
            public bool AdminTransactionsUseVersion2TopSearch
            {
                get
                {
                    return _adminTransactionsUseVersion2TopSearch;
                }
                set
                {
                    if (value != _adminTransactionsUseVersion2TopSearch)
                    {
                        SettingsHelper.SaveSetting("admintransactionsuseversion2topsearch", value.ToString(), dc);
                        _adminTransactionsUseVersion2TopSearch = value;
                    }
                }
            }


            /// <summary>
            /// Stored under transsearchdefaultsearchbytipticketno; it starts false like most
            /// default-search flags.
            /// </summary>
            public bool DefaultSearchByTipTicketNo
            {
                get
                {
                    return _defaultSearchByTipTicketNo;
                }
                set
                {
                    if (value != _defaultSearchByTipTicketNo)
                    {
                        SettingsHelper.SaveSetting("transsearchdefaultsearchbytipticketno", value.ToString(), dc);
                        _defaultSearchByTipTicketNo = value;
                    }
                }
            }
        }

        public partial class EmailRulesObject
        {

            /// <summary>
            /// Reads and writes _tradeCollectionExceptionContent, which is declared outside this
            /// class body. The property follows the same compare, save, then assign pattern.
            /// </summary>
            public string TradeCollectionExceptionContent
            {
                get
                {
                    return _tradeCollectionExceptionContent;
                }

                set
                {
                    // String contents are compared, so resetting identical text writes nothing.
                    if (value != _tradeCollectionExceptionContent)
                    {
                        // Saves the text under emailrulestradecollectionexceptioncontent before
                        // updating the cached field.
                        SettingsHelper.SaveSetting("emailrulestradecollectionexceptioncontent", value.ToString(), dc);
                        _tradeCollectionExceptionContent = value;
                    }
                }
            }

        }

    }
}
