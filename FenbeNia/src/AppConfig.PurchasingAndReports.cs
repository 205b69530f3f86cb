/*
 * Holds the quote conversion, purchasing, rebate and report settings as properties, each backed by
 * a private field that acts as an in-memory cache. Getters return that field only and never read
 * the store. A setter compares the new value with the field and, only when they differ, calls
 * SettingsHelper.SaveSetting with a fixed lowercase key, the value's text and AppConfig.dc, and
 * then updates the field. Bools are written as "True" or "False", numbers as integer text, and the
 * ComponentPercentageOutput enum as its underlying int. Because the field changes only after the
 * save call returns, a save that throws leaves the cached value as it was.
 */
using System;
using log4net;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Web;

namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class QuoteObject
        {
            /// <summary>
            /// These initializers are what the properties return until something assigns them, and
            /// they are never written to the store themselves. Assigning a value equal to the
            /// initializer therefore saves nothing.
            /// </summary>
            private bool _startDateRequired = false;
            /// <summary>
            /// Starts as true rather than false, so any code that reads this field before it is
            /// assigned sees true.
            /// </summary>
            private bool _showCreatePrices = true;
            /// <summary>
            /// The quote number is held as a string, not a number, so leading zeros or letters are
            /// kept exactly as given; it starts as the empty string rather than null.
            /// </summary>
            private string _currentQuoteNo = "";
            private string _emailContents = "";
            private string _quickQuoteEmailContents = "";
            private string _quoteReminderEmailContents = "";
            private string _quickQuoteEmailFromAddress = "";
            private string _quickQuoteEmailSubject = "";
            /// <summary>
            /// The default type is free text starting empty; no list of allowed values is checked
            /// against it in this class.
            /// </summary>
            private string _defaultType = "";
            private bool _haulageBuyDupInSell = false;
            private bool _autoIncrementCashSalesAccountNo = false;
            private bool _wasteTypeMandatory = false;
            private bool _showLiveSearchResults = false;
            private bool _allowEditTaxVat = false;
            private string _exportFilename = "";
            /// <summary>
            /// This is one of the few QuoteObject flags that starts true, so it reads as enabled
            /// until something sets it false.
            /// </summary>
            private bool _itemCustomerOrderNoToMaterialCustomerOrderNo = true;
            private bool _quoteDisableEmailDocX = false;
            private bool _disableSubItemChecks = false;
            private bool _restrictToNonFerrousProducts = false;
            private bool _emailOutFromLoggedInUser = false;
            private bool _haulierIsOutletTippOutlet = false;
            private bool _useAccountSicCode = false;
            private bool _useAccountSalesRep = false;
            private string _defaultSource = "";
            private string _defaultSic = "";
            private string _defaultRep = "";
            private bool _dontClearItemPrices = false;
            private string _emailCc = "";
            /// <summary>
            /// The margin is kept as text, not as a number, and nothing here parses it, so a value
            /// such as "12.5" stays the string "12.5".
            /// </summary>
            private string _margin = "";
            private string _defaultQuotePricesOutlet = "";
            /// <summary>
            /// The default quantity is a string like the margin; it starts empty, and no numeric
            /// conversion happens in this class.
            /// </summary>
            private string _defaultQuantity = "";
            private bool _convertSetContactREI = false;
            private bool _convertSetSicOnAddress = false;
            private bool _materialConvertDateToOrder = false;
            /// <summary>
            /// The default conversion date is also plain text starting empty, so no date parsing or
            /// format check happens here.
            /// </summary>
            private string _defaultDateConvert = "";
            private bool _quoteShowLostTo = false;
            private bool _quoteShowQuoteName = false;
            private bool _quoteShowQuoteEWCCode = true;
            private bool _quoteEnableLeadFlag = false;
            /// <summary>
            /// Like _showCreatePrices, _itemCustomerOrderNoToMaterialCustomerOrderNo,
            /// _quoteShowQuoteEWCCode and the two haulage flags, this starts as true. Everything
            /// else here starts false or empty.
            /// </summary>
            private bool _quoteConvertAccountOnStop = true;
            private bool _convertOnlyLiveSupplier = false;
            private bool _offerDuplicatePostcodeProductCheck = false;
            private bool _useVatFromPrimaryAccAddress = false;
            /// <summary>
            /// The address search option is a string holding a digit and starts as "2", not empty;
            /// any comparison against it has to use the string "2", not the number 2.
            /// </summary>
            private string _quoteSearchAddressOption = "2";
            private bool _includeWasteTypesOnProductSearch = false;
            private bool _quoteAreaIsRequired = false;
            private bool _quoteSICIsRequired = false;
            private bool _quoteForNameRequired = false;
            private bool _quoteForTelRequired = false;
            private bool _quoteForEmailRequired = false;
            /// <summary>
            /// This preference starts as the non-empty string "CombineMobileAndOfficeTel", so
            /// reading it before assignment gives that text and never an empty string.
            /// </summary>
            private string _contactTelPref = "CombineMobileAndOfficeTel";
            /// <summary>
            /// Both haulage conversion fields start true, so ConvertHaulBuy and ConvertHaulSell
            /// read true before anything assigns or loads them.
            /// </summary>
            private bool _convertHaulBuy = true;
            private bool _convertHaulSell = true;

            /// <summary>
            /// The comparison is against the cached field, not the store. If the stored row changed
            /// some other way, assigning the cached value writes nothing.
            /// </summary>
            public bool ConvertHaulBuy
            {
                get
                {
                    return _convertHaulBuy;
                }
                set
                {
                    // The value is saved before the field is updated. If SaveSetting throws, the
                    // field keeps its old value, so setting the same value again retries the save.
                    // Assigning the current value writes nothing.
                    if (value != _convertHaulBuy)
                    {
                        // bool.ToString() writes "True" or "False", and every bool setting in this
                        // file is stored in that form.
                        SettingsHelper.SaveSetting("converthaulbuy", value.ToString(), AppConfig.dc);
                        _convertHaulBuy = value;
                    }
                }
            }

            /// <summary>
            /// Starts true like ConvertHaulBuy. Reading it never touches the store, so a value
            /// saved elsewhere after this object was filled is not seen here.
            /// </summary>
            public bool ConvertHaulSell
            {
                get
                {
                    return _convertHaulSell;
                }
                set
                {
                    // Only a change writes. For example, setting false while the field is true
                    // saves "False" and then caches false, and setting false a second time makes
                    // no call.
                    if (value != _convertHaulSell)
                    {
                        // Buy and sell are separate keys, so each flag can be changed and saved
                        // without touching the other.
                        SettingsHelper.SaveSetting("converthaulsell", value.ToString(), AppConfig.dc);
                        _convertHaulSell = value;
                    }
                }
            }
        }

        /// <summary>
        /// Each purchasing property saves to its own key only when its value actually changes.
        /// </summary>
        public partial class PurchasingObject
        {
            /// <summary>
            /// Purchasing starts disabled, so Enabled reads false until true is assigned.
            /// </summary>
            private bool _enabled = false;
            /// <summary>
            /// The document number starts at 0 and is a long, so it holds values beyond the int
            /// range: 3000000000 is kept and saved as "3000000000".
            /// </summary>
            private long _documentNo = 0;
            /// <summary>
            /// _PositiveValues is the only purchasing field that starts true, so PositiveValues
            /// reads true before any assignment.
            /// </summary>
            private bool _PositiveValues = true;

            public bool Enabled
            {
                get
                {
                    return _enabled;
                }
                set
                {
                    // Assigning true while the field is already true makes no SaveSetting call.
                    // Only a change from false to true or from true to false writes "True" or
                    // "False" under "purchasingenabled".
                    if (value != _enabled)
                    {
                        SettingsHelper.SaveSetting("purchasingenabled", value.ToString(), AppConfig.dc);
                        _enabled = value;
                    }
                }
            }


            public long DocumentNo
            {
                get
                {
                    return _documentNo;
                }
                // Nothing here advances the number. The caller supplies each new value, and
                // assigning the same number twice writes it only once.
                set
                {
                    // DocumentNo is a long saved as plain integer text. For example, 1042 is
                    // written as "1042".
                    if (value != _documentNo)
                    {
                        // The key has a doubled "d" and does not match the property name. Values
                        // already saved live under this exact spelling, so changing it would read
                        // and write a different row.
                        SettingsHelper.SaveSetting("purchasingddocumentno", value.ToString(), AppConfig.dc);
                        // The field is assigned only after SaveSetting returns, so a reader sees
                        // the new number only once that call has completed without throwing.
                        _documentNo = value;
                    }
                }
            }

            public bool PositiveValues
            {
                get
                {
                    return _PositiveValues;
                }
                set
                {
                    // Changing from the initial true to false writes "False" under
                    // "purchasingpositivevalues", and setting it back to true afterwards writes
                    // "True" again.
                    if (value != _PositiveValues)
                    {
                        SettingsHelper.SaveSetting("purchasingpositivevalues", value.ToString(), AppConfig.dc);
                        _PositiveValues  = value;
                    }
                }
            }
        }

        /// <summary>
        /// The rebate setting is a single int and follows the same save-on-change rule as the other
        /// settings.
        /// </summary>
        public partial class RebatesObject
        {
            /// <summary>
            /// Rebate type starts at 0. This setter never writes "0" unless the field first holds
            /// some other value, because assigning 0 over 0 is not a change.
            /// </summary>
            private int _type = 0;

            public int Type
            {
                get
                {
                    return _type;
                }
                set
                {
                    // Rebate type is saved as its integer text, for example 2 becomes "2". No set
                    // of allowed values is checked here.
                    if (value != _type)
                    {
                        SettingsHelper.SaveSetting("rebatetype", value.ToString(), AppConfig.dc);
                        // No exception is caught here. If SaveSetting throws, _type keeps its old
                        // value and the exception reaches whoever assigned Type.
                        _type = value;
                    }
                }
            }
        }

        public partial class ReportObject
        {
            /// <summary>
            /// For example, moving the scheduler from 1 to 3 writes "3" and then caches 3, and a
            /// second assignment of 3 makes no call.
            /// </summary>
            public int ReportScheduler
            {
                get
                {
                    return _reportScheduler;
                }
                set
                {
                    // A scheduler value is saved as integer text under "reports_reportscheduler",
                    // which is one of the few report keys with an underscore after "reports".
                    if (value != _reportScheduler)
                    {
                        SettingsHelper.SaveSetting("reports_reportscheduler", value.ToString(), AppConfig.dc);
                        _reportScheduler = value;
                    }
                }
            }

            /// <summary>
            /// The property is named HeadFontSize, but it reads and writes _headingFontSize under
            /// the key "reportheadfontsize".
            /// </summary>
            public int HeadFontSize
            {
                get
                {
                    // The getter returns the cached size with no default applied here, so whatever
                    // _headingFontSize holds, including 0, is what callers see.
                    return _headingFontSize;
                }
                set
                {
                    // No range is enforced here. Zero or a negative size is saved like any other
                    // change.
                    if (value != _headingFontSize)
                    {
                        // int.ToString() uses the current culture, so a negative size is written
                        // with that culture's negative sign. A positive size such as 14 is written
                        // as "14".
                        SettingsHelper.SaveSetting("reportheadfontsize", value.ToString(), AppConfig.dc);
                        _headingFontSize = value;
                    }
                }
            }


            /// <summary>
            /// The content and heading font sizes have separate keys and fields, so changing one
            /// size never rewrites the other.
            /// </summary>
            public int ContentFontSize
            {
                get
                {
                    return _contentFontSize;
                }
                set
                {
                    // Like the heading size, any int is accepted and saved when it differs from
                    // the cached value.
                    if (value != _contentFontSize)
                    {
                        SettingsHelper.SaveSetting("reportcontentfontsize", value.ToString(), AppConfig.dc);
                        _contentFontSize = value;
                    }
                }
            }

            /// <summary>
            /// The property name says Column, the field is _DisplaySegregatedCol, and the key is
            /// "displaysegregatedcolumn". The getter, the comparison and the assignment all use
            /// that same field.
            /// </summary>
            public bool DisplaySegregatedColumn
            {
                get
                {
                    return _DisplaySegregatedCol;
                }
                set
                {
                    if (value != _DisplaySegregatedCol)
                    {
                        SettingsHelper.SaveSetting("displaysegregatedcolumn", value.ToString(), AppConfig.dc);
                        _DisplaySegregatedCol = value;
                    }
                }
            }

            /// <summary>
            /// The field keeps a capital W (_WasteAnalysisByVolume), so the getter, the comparison
            /// and the assignment must all name it exactly that way.
            /// </summary>
            public bool WasteAnalysisByVolume
            {
                get
                {
                    return _WasteAnalysisByVolume;
                }
                set
                {
                    if (value != _WasteAnalysisByVolume)
                    {
                        SettingsHelper.SaveSetting("wasteanalysisbyvolume", value.ToString(), AppConfig.dc);
                        _WasteAnalysisByVolume = value;
                    }
                }
            }

            /// <summary>
            /// The key adds a "wastereport" prefix that the property name does not have, so the row
            /// written is "wastereportincludezeroweightrecords" and not the bare property name.
            /// </summary>
            public bool IncludeZeroWeightRecords
            {
                get
                {
                    return _includeZeroWeightRecords;
                }
                set
                {
                    if (value != _includeZeroWeightRecords)
                    {
                        SettingsHelper.SaveSetting("wastereportincludezeroweightrecords", value.ToString(), AppConfig.dc);
                        _includeZeroWeightRecords = value;
                    }
                }
            }

            /// <summary>
            /// This flag is separate from UseCrystalReports, which saves under its own key further
            /// down, and neither setter changes the other's field.
            /// </summary>
            public bool WasteAnalysisUseCrystalReport
            {
                get
                {
                    return _wasteAnalysisUseCrystalReport;
                }
                set
                {
                    if (value != _wasteAnalysisUseCrystalReport)
                    {
                       
                        SettingsHelper.SaveSetting("wasteanalysisusecrystalreport", value.ToString(), AppConfig.dc);
                        _wasteAnalysisUseCrystalReport = value;
                    }
                }
            }

            /// <summary>
            /// As with IncludeZeroWeightRecords, the key gains a "wastereport" prefix that the
            /// property name does not have.
            /// </summary>
            public bool ShowAddressNameInMovementReport
            {
                get
                {
                    return _showAddressNameInMovementReport;
                }
                set
                {
                    if (value != _showAddressNameInMovementReport)
                    {
                       
                        SettingsHelper.SaveSetting("wastereportshowaddressnameinmovementreport", value.ToString(), AppConfig.dc);
                        _showAddressNameInMovementReport = value;
                    }
                }
            }

            public bool IncludeTradeComponenets
            {
                get
                {
                    return _wasteReportIncludeTradeComponenets;
                }
                set
                {
                    if (value != _wasteReportIncludeTradeComponenets)
                    {
                        // The key is spelled "components" while the property and field are spelled
                        // "Componenets". Only the key string decides where the value is stored.
                        SettingsHelper.SaveSetting("wastereportincludetradecomponents", value.ToString(), AppConfig.dc);
                        _wasteReportIncludeTradeComponenets = value;
                    }
                }
            }

            /// <summary>
            /// The material flag uses the same spelling in its property, field and key, and it is
            /// saved separately from the trade components flag above.
            /// </summary>
            public bool IncludeMaterialComponents
            {
                get
                {
                    return _wasteReportIncludeMaterialComponents;
                }
                set
                {
                    if (value != _wasteReportIncludeMaterialComponents)
                    {
                        SettingsHelper.SaveSetting("wastereportincludematerialcomponents", value.ToString(), AppConfig.dc);
                        _wasteReportIncludeMaterialComponents = value;
                    }
                }
            }

            /// <summary>
            /// The property says AdvancedWaste, the field says _advancedReport, and the key starts
            /// with "wastereport". Only the key decides which stored row is written.
            /// </summary>
            public bool AdvancedWasteShowEnergyRecovered
            {
                get
                {
                    return _advancedReportShowEnergyRecovered;
                }
                set
                {
                    if (value != _advancedReportShowEnergyRecovered)
                    {
                       
                        SettingsHelper.SaveSetting("wastereportshowenergyrecovered", value.ToString(), AppConfig.dc);
                        _advancedReportShowEnergyRecovered = value;
                    }
                }
            }

            /// <summary>
            /// The key "advancedwastereport_showlandfilled" is the property name in lowercase, with
            /// the underscore kept.
            /// </summary>
            public bool AdvancedWasteReport_ShowLandfilled
            {
                get
                {
                    return _advancedWasteReport_ShowLandfilled;
                }
                set
                {
                    if (value != _advancedWasteReport_ShowLandfilled)
                    {
                        SettingsHelper.SaveSetting("advancedwastereport_showlandfilled", value.ToString(), AppConfig.dc);
                        _advancedWasteReport_ShowLandfilled = value;
                    }
                }
            }

            public bool AdvancedWasteReport_HideM3
            {
                get
                {
                    return _advancedWasteReport_HideM3;
                }
                set
                {
                    if (value != _advancedWasteReport_HideM3)
                    {
                        // Unlike the other keys, this one starts with an underscore. Keep it
                        // exactly as written so existing saved values are still matched.
                        SettingsHelper.SaveSetting("_advancedwastereport_hidem3", value.ToString(), AppConfig.dc);
                        _advancedWasteReport_HideM3 = value;
                    }
                }
            }

            /// <summary>
            /// The key puts "advancedwastereport" in front of the property name, so it is longer
            /// than the property. Each change writes under that full key.
            /// </summary>
            public bool HideWasteSummaryM3TippedRow
            {
                get
                {
                    return _hideWasteSummaryM3TippedRow;
                }
                set
                {
                    if (value != _hideWasteSummaryM3TippedRow)
                    {
                        SettingsHelper.SaveSetting("advancedwastereporthidewastesummarym3tippedrow", value.ToString(), AppConfig.dc);
                        _hideWasteSummaryM3TippedRow = value;
                    }
                }
            }
            
            /// <summary>
            /// The key ends in the singular "weightcomplete" while the property says
            /// WeightsComplete. Keep the key exactly as written so existing saved values still
            /// match.
            /// </summary>
            public bool IndustryStandardWeightsComplete
            {
                get
                {
                    return _industryStandardWeightsComplete;
                }
                set
                {
                    if (value != _industryStandardWeightsComplete)
                    {                       
                        SettingsHelper.SaveSetting("wastereportindustrystandardweightcomplete", value.ToString(), AppConfig.dc);
                        _industryStandardWeightsComplete = value;
                    }
                }
            }

            public string MassGeneratorEmailMessage
            {
                get
                {
                    // The getter can return null if the field holds null, but this setter never
                    // stores null. A null value either equals a null field and does nothing, or
                    // throws at value.ToString() before the assignment.
                    return _massGeneratorEmailMessage;
                }
                set
                {
                    if (value != _massGeneratorEmailMessage)
                    {
                        // Any string that differs from the cached one reaches value.ToString(). A
                        // null value therefore throws there, before SaveSetting runs, and leaves
                        // both the store and the field unchanged.
                        SettingsHelper.SaveSetting("wastereportmassgeneratoremailmessage", value.ToString(), AppConfig.dc);
                        _massGeneratorEmailMessage = value;
                    }
                }
            }

            public string WasteAnalysisReportTemplateId
            {
                get
                {
                    return _wasteAnalysisReportTemplateId;
                }
                set
                {
                    // String != is an ordinal, case-sensitive comparison. "Abc" replacing "abc"
                    // counts as a change and is saved.
                    if (value != _wasteAnalysisReportTemplateId)
                    {
                        SettingsHelper.SaveSetting("wasteanalysisreporttemplateid", value.ToString(), AppConfig.dc);
                        _wasteAnalysisReportTemplateId = value;
                    }
                }
            }

            /// <summary>
            /// This flag has its own key, "usenewreportsdisplay". Nothing in this code links it to
            /// the per-report UseNewReport flags below, each of which has a separate key.
            /// </summary>
            public bool UseNewReportsDisplay
            {
                get
                {
                    return _useNewReportsDisplay;
                }
                set
                {
                    if (value != _useNewReportsDisplay)
                    {                       
                        SettingsHelper.SaveSetting("usenewreportsdisplay", value.ToString(), AppConfig.dc);
                        _useNewReportsDisplay = value;
                    }
                }
            }

            /// <summary>
            /// This flag is separate from AllowOwnScheduleDelete and ReportScheduler, and each
            /// schedule-related setting here writes only its own key.
            /// </summary>
            public bool UseScheduleNameAsReportName
            {
                get
                {
                    return _useScheduleNameAsReportName;
                }
                set
                {
                    if (value != _useScheduleNameAsReportName)
                    {
                        SettingsHelper.SaveSetting("useschedulenameasreportname", value.ToString(), AppConfig.dc);
                        _useScheduleNameAsReportName = value;
                    }
                }
            }

            /// <summary>
            /// Going from false to true writes "True" under "allowownscheduledelete" and then
            /// caches true. Assigning true again writes nothing.
            /// </summary>
            public bool AllowOwnScheduleDelete
            {
                get
                {
                    return _allowOwnScheduleDelete;
                }
                set
                {
                    if (value != _allowOwnScheduleDelete)
                    {
                        SettingsHelper.SaveSetting("allowownscheduledelete", value.ToString(), AppConfig.dc);
                        _allowOwnScheduleDelete = value;
                    }
                }
            }

            /// <summary>
            /// This key has no report prefix: "tonnescolumnisnetweightforloads" is simply the
            /// property name in lowercase.
            /// </summary>
            public bool TonnesColumnIsNetWeightForLoads
            {
                get
                {
                    return _tonnesColumnIsNetWeightForLoads;
                }
                set
                {
                    if (value != _tonnesColumnIsNetWeightForLoads)
                    {
                        SettingsHelper.SaveSetting("tonnescolumnisnetweightforloads", value.ToString(), AppConfig.dc);
                        _tonnesColumnIsNetWeightForLoads = value;
                    }
                }
            }

            /// <summary>
            /// The outlet tonnage CSV and average flags are independent. Nothing here stops, for
            /// example, excluding the summary while also ordering by address.
            /// </summary>
            public bool OutletTonnageExcludeSummaryFromCSV
            {
                get
                {
                    return _outletTonnageExcludeSummaryFromCSV;
                }
                set
                {
                    if (value != _outletTonnageExcludeSummaryFromCSV)
                    {
                        SettingsHelper.SaveSetting("outlettonnageexcludesummaryfromcsv", value.ToString(), AppConfig.dc);
                        _outletTonnageExcludeSummaryFromCSV = value;
                    }
                }
            }
            
            /// <summary>
            /// Like the other outlet tonnage flags, this one writes only its own key, so changing
            /// it leaves the summary and average settings as they were.
            /// </summary>
            public bool OutletTonnageOrderCSVByAddress
            {
                get
                {
                    return _outletTonnageOrderCSVByAddress;
                }
                set
                {
                    if (value != _outletTonnageOrderCSVByAddress)
                    {
                        SettingsHelper.SaveSetting("outlettonnageordercsvbyaddress", value.ToString(), AppConfig.dc);
                        _outletTonnageOrderCSVByAddress = value;
                    }
                }
            }

            public bool OutletTonnageAvgPriceTotalDivideQty
            {
                get
                {
                    return _outletTonnageAvgPriceTotalDivideQty;
                }
                set
                {
                    if (value != _outletTonnageAvgPriceTotalDivideQty)
                    {
                        // The key says "avgtonnestotalbyqty" while the property says AvgPrice. The
                        // stored row is found by this key, not by the property name.
                        SettingsHelper.SaveSetting("outlettonnagereportavgtonnestotalbyqty", value.ToString(), AppConfig.dc);
                        _outletTonnageAvgPriceTotalDivideQty = value;
                    }
                }
            }

            /// <summary>
            /// This key starts with "advancedwaste" and has no "report", unlike the
            /// advancedwastereport_ keys nearby. Each key must stay exactly as written to match
            /// existing saved values.
            /// </summary>
            public bool AdvancedWasteShowQtyMultiplier
            {
                get
                {
                    return _advancedWasteShowQtyMultiplier;
                }
                set
                {
                    if (value != _advancedWasteShowQtyMultiplier)
                    {
                        SettingsHelper.SaveSetting("advancedwasteshowqtymultiplier", value.ToString(), AppConfig.dc);
                        _advancedWasteShowQtyMultiplier = value;
                    }
                }
            }

            /// <summary>
            /// Shares the "advancedwaste" key prefix with the multiplier flag above. The two are
            /// saved independently under different keys.
            /// </summary>
            public bool AdvancedWasteShowCustomerOrderNo
            {
                get
                {
                    return _advancedWasteShowCustomerOrderNo;
                }
                set
                {
                    if (value != _advancedWasteShowCustomerOrderNo)
                    {
                        SettingsHelper.SaveSetting("advancedwasteshowcustomerorderno", value.ToString(), AppConfig.dc);
                        _advancedWasteShowCustomerOrderNo = value;
                    }
                }
            }

            public string AdvancedWasteOutletWasteRatioDefaultOutlet
            {
                get
                {
                    // This field has no leading underscore, unlike the others. Getter, comparison
                    // and assignment must all keep using this same name.
                    return advancedwasteOutletWasteRatioDefaultOutlet;
                }
                set
                {
                    if (value != advancedwasteOutletWasteRatioDefaultOutlet)
                    {
                        // Empty is a valid value here. Changing from "" to an outlet string writes
                        // it, and changing back to "" writes "" again.
                        SettingsHelper.SaveSetting("advancedwasteoutletwasteratiodefaultoutlet", value.ToString(), AppConfig.dc);
                        advancedwasteOutletWasteRatioDefaultOutlet = value;
                    }
                }
            }

            public int AdvancedWasterRportMaxItemsOnwasteTypesRemovedPdfGraph
            {
                get
                {
                    // The field name is the key spelled with a leading underscore, the same
                    // lowercase run of words as the string below.
                    return _advancedwastereportmaxitemsonwastetypesremovedpdfgraph;
                }
                set
                {
                    // No lower or upper bound is checked here. Zero is saved as "0" like any other
                    // count.
                    if (value != _advancedwastereportmaxitemsonwastetypesremovedpdfgraph)
                    {
                        SettingsHelper.SaveSetting("advancedwastereportmaxitemsonwastetypesremovedpdfgraph", value.ToString(), AppConfig.dc);
                        _advancedwastereportmaxitemsonwastetypesremovedpdfgraph = value;
                    }
                }
            }

            /// <summary>
            /// The format string is saved exactly as given. It is not checked or applied here, so a
            /// format that is invalid is stored like any other text.
            /// </summary>
            public string AdvancedWasteReportNetWeightFormat
            {
                get
                {
                    return _advancedWasteReportNetWeightFormat;
                }
                set
                {
                    if (value != _advancedWasteReportNetWeightFormat)
                    {
                        SettingsHelper.SaveSetting("advancedwastereportnetweightformat", value.ToString(), AppConfig.dc);
                        _advancedWasteReportNetWeightFormat = value;
                    }
                }
            }

            /// <summary>
            /// The field name leaves out "Report", but the key is
            /// "advancedwastereport_groupwastemovement", with an underscore.
            /// </summary>
            public bool AdvancedWasteGroupWasteMovement
            {
                get
                {
                    return _advancedWasteGroupWasteMovement;
                }
                set
                {
                    if (value != _advancedWasteGroupWasteMovement)
                    {
                        SettingsHelper.SaveSetting("advancedwastereport_groupwastemovement", value.ToString(), AppConfig.dc);
                        _advancedWasteGroupWasteMovement = value;
                    }
                }
            }


            public int AdvancedWasteDecimalRounding
            {
                get
                {
                    return _advancedWasteDecimalRounding;
                }
                set
                {
                    // Any int, including negatives, is saved. For example, changing 2 to 3 writes
                    // "3".
                    if (value != _advancedWasteDecimalRounding)
                    {
                        // Going from 2 to 3 is a change, so "3" is written before the field is
                        // updated. Assigning 3 again while 3 is cached writes nothing.
                        SettingsHelper.SaveSetting("advancedwastereport_decimalrounding", value.ToString(), AppConfig.dc);
                        _advancedWasteDecimalRounding = value;
                    }
                }
            }

            /// <summary>
            /// The trailing "A" appears in the property, the field and the key alike, and it is
            /// carried into the key string that is saved.
            /// </summary>
            public bool AdvancedWasteShowExpandedComponentDetailsOnCsvExportA
            {
                get
                {
                    return _advancedWasteShowExpandedComponentDetailsOnCsvExportA;
                }
                set
                {
                    if (value != _advancedWasteShowExpandedComponentDetailsOnCsvExportA)
                    {
                        SettingsHelper.SaveSetting("advancedwastereport_showexpandedcomponentdetailsoncsvexporta", value.ToString(), AppConfig.dc);
                        _advancedWasteShowExpandedComponentDetailsOnCsvExportA = value;
                    }
                }
            }

            /// <summary>
            /// The skip transaction flags use a "skiptransaction" key prefix. Credit-note inclusion
            /// here is stored separately from SalesReportIncludeCreditNotes further down.
            /// </summary>
            public bool SkipTransactionIncludeCreditNotes
            {
                get
                {
                    return _skipTransactionIncludeCreditNotes;
                }
                set
                {
                    if (value != _skipTransactionIncludeCreditNotes)
                    {
                        SettingsHelper.SaveSetting("skiptransactionincludecreditnotes", value.ToString(), AppConfig.dc);
                        _skipTransactionIncludeCreditNotes = value;
                    }
                }
            }

            public bool SkipTransactionUseNewReport
            {
                get
                {
                    return _skipTransactionUseNewReport;
                }
                set
                {
                    if (value != _skipTransactionUseNewReport)
                    {
                        SettingsHelper.SaveSetting("skiptransactionusenewreport", value.ToString(), AppConfig.dc);
                        _skipTransactionUseNewReport = value;
                    }
                }
            }

            /// <summary>
            /// The field starts with a capital S (_SkipTransactionPDFShowWasteType), unlike the
            /// fields around it, while the key is all lowercase.
            /// </summary>
            public bool SkipTransactionPDFShowWasteType
            {
                get
                {
                    return _SkipTransactionPDFShowWasteType;
                }
                set
                {
                    if (value != _SkipTransactionPDFShowWasteType)
                    {
                        SettingsHelper.SaveSetting("skiptransactionpdfshowwastetype", value.ToString(), AppConfig.dc);
                        _SkipTransactionPDFShowWasteType = value;
                    }
                }
            }

            /// <summary>
            /// PreInvoicingUseNewReport and SelfbillPreInvoicingUseNewReport have distinct keys, so
            /// changing one leaves the other's stored value as it was.
            /// </summary>
            public bool PreInvoicingUseNewReport
            {
                get
                {
                    return _preInvoicingUseNewReport;
                }
                set
                {
                    if (value != _preInvoicingUseNewReport)
                    {
                        SettingsHelper.SaveSetting("preinvoicingusenewreport", value.ToString(), AppConfig.dc);
                        _preInvoicingUseNewReport = value;
                    }
                }
            }

            /// <summary>
            /// Writes "True" or "False" under "preinvoicingdefaultshowtonnageinsteadofquantity".
            /// Only the default is stored here, and nothing in this setter changes any existing
            /// report.
            /// </summary>
            public bool PreInvoicingDefaultShowTonnageInsteadOfQuantity
            {
                get
                {
                    return _preInvoicingDefaultShowTonnageInsteadOfQuantity;
                }
                set
                {
                    if (value != _preInvoicingDefaultShowTonnageInsteadOfQuantity)
                    {
                        SettingsHelper.SaveSetting("preinvoicingdefaultshowtonnageinsteadofquantity", value.ToString(), AppConfig.dc);
                        _preInvoicingDefaultShowTonnageInsteadOfQuantity = value;
                    }
                }
            }

            public bool SelfbillPreInvoicingUseNewReport
            {
                get
                {
                    return _selfbillPreInvoicingUseNewReport;
                }
                set
                {
                    if (value != _selfbillPreInvoicingUseNewReport)
                    {
                        SettingsHelper.SaveSetting("selfbillpreinvoicingusenewreport", value.ToString(), AppConfig.dc);
                        _selfbillPreInvoicingUseNewReport = value;
                    }
                }
            }

            /// <summary>
            /// Each SkipOnSite flag writes its own key. Setting both from false to true makes two
            /// SaveSetting calls, one for each key.
            /// </summary>
            public bool SkipOnSiteUseStoredProc
            {
                get
                {
                    return _skipOnSiteUseStoredProc;
                }
                set
                {
                    if (value != _skipOnSiteUseStoredProc)
                    {
                        SettingsHelper.SaveSetting("skiponsiteusestoredproc", value.ToString(), AppConfig.dc);
                        _skipOnSiteUseStoredProc = value;
                    }
                }
            }

            public bool SkipOnSiteShowSuppliers
            {
                get
                {
                    return _skipOnSiteShowSuppliers;
                }
                set
                {
                    if (value != _skipOnSiteShowSuppliers)
                    {
                        SettingsHelper.SaveSetting("skiponsiteshowsuppliers", value.ToString(), AppConfig.dc);
                        _skipOnSiteShowSuppliers = value;
                    }
                }
            }

            public Zalronia.Core.Reports.ComponentPercentageOutput AdvancedWasteReport_ComponentPercentageOutput
            {
                get
                {
                    // The getter returns the enum member itself. Only the stored text is the int
                    // form, and turning that text back into a member is not done here.
                    return _advancedWasteReport_ComponentPercentageOutput;
                }
                set
                {
                    if (value != _advancedWasteReport_ComponentPercentageOutput)
                    {
                        // The enum is stored as its integer value, not its name, so renumbering
                        // ComponentPercentageOutput members would change what every stored value
                        // means.
                        SettingsHelper.SaveSetting("advancedwastereport_componentpercentageoutput", Convert.ToString((int)value), AppConfig.dc);
                        // The field caches the enum member, not the text. If a member's underlying
                        // value is 2, "2" is written and the field then holds that member.
                        _advancedWasteReport_ComponentPercentageOutput = value;
                    }
                }
            }

            public bool SalesReportIncludeCreditNotes
            {
                get
                {
                    return _salesReportIncludeCreditNotes;
                }
                set
                {
                    if (value != _salesReportIncludeCreditNotes)
                    {
                        SettingsHelper.SaveSetting("salesreportincludecreditnotes", value.ToString(), AppConfig.dc);
                        _salesReportIncludeCreditNotes = value;
                    }
                }
            }

            /// <summary>
            /// The four WasteReturnEnable...Reporting flags use separate keys with no cross-check,
            /// so any mix can be saved, including all true or all false.
            /// </summary>
            public bool WasteReturnEnableEAReporting
            {
                get
                {
                    return _wasteReturnEnableEAReporting;
                }
                set
                {
                    if (value != _wasteReturnEnableEAReporting)
                    {
                        SettingsHelper.SaveSetting("wastereturnenableeareporting", value.ToString(), AppConfig.dc);
                        _wasteReturnEnableEAReporting = value;
                    }
                }
            }

            public bool WasteReturnEnableSEPAReporting
            {
                get
                {
                    return _wasteReturnEnableSEPAReporting;
                }
                set
                {
                    if (value != _wasteReturnEnableSEPAReporting)
                    {
                        SettingsHelper.SaveSetting("wastereturnenablesepareporting", value.ToString(), AppConfig.dc);
                        _wasteReturnEnableSEPAReporting = value;
                    }
                }
            }

            public bool WasteReturnEnableNIEAReporting
            {
                get
                {
                    return _wasteReturnEnableNIEAReporting;
                }
                set
                {
                    if (value != _wasteReturnEnableNIEAReporting)
                    {
                        SettingsHelper.SaveSetting("wastereturnenablenieareporting", value.ToString(), AppConfig.dc);
                        _wasteReturnEnableNIEAReporting = value;
                    }
                }
            }

            public bool WasteReturnEnableNRWReporting
            {
                get
                {
                    return _wasteReturnEnableNRWReporting;
                }
                set
                {
                    if (value != _wasteReturnEnableNRWReporting)
                    {
                        SettingsHelper.SaveSetting("wastereturnenablenrwreporting", value.ToString(), AppConfig.dc);
                        _wasteReturnEnableNRWReporting = value;
                    }
                }
            }

            public bool WasteReturnEnableExcludeProducts
            {
                get
                {
                    return _wasteReturnEnableExcludeProducts;
                }
                set
                {
                    if (value != _wasteReturnEnableExcludeProducts)
                    {
                        SettingsHelper.SaveSetting("wastereturnenableexcludeproducts", value.ToString(), AppConfig.dc);
                        _wasteReturnEnableExcludeProducts = value;
                    }
                }
            }

            /// <summary>
            /// Batch transaction inclusion and product exclusion are separate from the four
            /// reporting flags above, and each writes only its own key.
            /// </summary>
            public bool WasteReturnIncludeBatchTransactions
            {
                get
                {
                    return _wasteReturnIncludeBatchTransactions;
                }
                set
                {
                    if (value != _wasteReturnIncludeBatchTransactions)
                    {
                        SettingsHelper.SaveSetting("wastereturnincludebatchtransactions", value.ToString(), AppConfig.dc);
                        _wasteReturnIncludeBatchTransactions = value;
                    }
                }
            }
            
            /// <summary>
            /// The property name starts with OutletTonnage, but the field is
            /// _outTonDefaultFromDateToToday. The getter, the comparison and the assignment all use
            /// that shorter field.
            /// </summary>
            public bool OutletTonnageDefaultFromDateToToday
            {
                get
                {
                    return _outTonDefaultFromDateToToday;
                }
                set
                {
                    if (value != _outTonDefaultFromDateToToday)
                    {
                        SettingsHelper.SaveSetting("outlettonnagedefaultfromdatetotoday", value.ToString(), AppConfig.dc);
                        _outTonDefaultFromDateToToday = value;
                    }
                }
            }

            /// <summary>
            /// Attaching tickets to invoices and attaching them to emailed invoices are separate
            /// settings, so setting one true leaves the other unchanged.
            /// </summary>
            public bool AttachTicketsToInvoice
            {
                get
                {
                    return _attachTicketsToInvoice;
                }
                set
                {
                    if (value != _attachTicketsToInvoice)
                    {
                        SettingsHelper.SaveSetting("attachticketstoinvoice", value.ToString(), AppConfig.dc);
                        _attachTicketsToInvoice = value;
                    }
                }
            }

            public bool AttachTicketsToEmailInvoice
            {
                get
                {
                    return _attachTicketsToEmailInvoice;
                }
                set
                {
                    if (value != _attachTicketsToEmailInvoice)
                    {
                        SettingsHelper.SaveSetting("attachticketstoemailinvoice", value.ToString(), AppConfig.dc);
                        _attachTicketsToEmailInvoice = value;
                    }
                }
            }

            /// <summary>
            /// Writes "True" or "False" under "generateinvoiceticketsasoneitem". It is independent
            /// of both ticket attachment flags above.
            /// </summary>
            public bool GenerateInvoiceTicketsAsOneItem
            {
                get
                {
                    return _generateInvoiceTicketsAsOneItem;
                }
                set
                {
                    if (value != _generateInvoiceTicketsAsOneItem)
                    {
                        SettingsHelper.SaveSetting("generateinvoiceticketsasoneitem", value.ToString(), AppConfig.dc);
                        _generateInvoiceTicketsAsOneItem = value;
                    }
                }
            }

            /// <summary>
            /// The field uses a capitalised PDF prefix (_PDFConverterViaWebsite), and the key is
            /// the property name in lowercase.
            /// </summary>
            public bool PDFConverterViaWebsite
            {
                get
                {
                    return _PDFConverterViaWebsite;
                }
                set
                {
                    if (value != _PDFConverterViaWebsite)
                    {
                        SettingsHelper.SaveSetting("pdfconverterviawebsite", value.ToString(), AppConfig.dc);
                        _PDFConverterViaWebsite = value;
                    }
                }
            }

            public string PDFOutputFolder
            {
                get
                {
                    return _PDFOutputFolder;
                }
                set
                {
                    // A folder path that differs only by case or a trailing separator is still a
                    // different string, so it is saved again.
                    if (value != _PDFOutputFolder)
                    {
                        SettingsHelper.SaveSetting("pdfoutputfolder", value.ToString(), AppConfig.dc);
                        _PDFOutputFolder = value;
                    }
                }
            }
            public string SQLReoportServerUrl
            {
                get
                {
                    return _sQLReoportServerUrl;
                }
                set
                {
                    if (value != _sQLReoportServerUrl)
                    {
                        // The SQLReoportServer* properties save under keys spelled
                        // "reportsqlreportservice..." rather than following the property names.
                        SettingsHelper.SaveSetting("reportsqlreportserviceurl", value.ToString(), AppConfig.dc);
                        _sQLReoportServerUrl = value;
                    }
                }
            }
            /// <summary>
            /// The url, path, user and pass values use four separate keys. Assigning one never
            /// rewrites the others, so they can be saved at different times.
            /// </summary>
            public string SQLReoportServerPath
            {
                get
                {
                    return _sQLReoportServerPath;
                }
                set
                {
                    if (value != _sQLReoportServerPath)
                    {
                        SettingsHelper.SaveSetting("reportsqlreportservicepath", value.ToString(), AppConfig.dc);
                        _sQLReoportServerPath = value;
                    }
                }
            }
            public string SQLReoportServerUser
            {
                get
                {
                    return _sQLReoportServerUser;
                }
                set
                {
                    if (value != _sQLReoportServerUser)
                    {
                        SettingsHelper.SaveSetting("reportsqlreportserviceuser", value.ToString(), AppConfig.dc);
                        _sQLReoportServerUser = value;
                    }
                }
            }

            public string SQLReoportServerPass
            {
                get
                {
                    return _sQLReoportServerPass;
                }
                set
                {
                    if (value != _sQLReoportServerPass)
                    {
                        // The value is passed to SaveSetting exactly as given, like every other
                        // string setting here.
                        SettingsHelper.SaveSetting("reportsqlreportservicepass", value.ToString(), AppConfig.dc);
                        _sQLReoportServerPass = value;
                    }
                }
            }

            public bool CreateNewDataSource
            {
                get
                {
                    return _createNewDataSource;
                }
                set
                {
                    if (value != _createNewDataSource)
                    {
                        // Only the flag is saved here; nothing else runs when it changes.
                        SettingsHelper.SaveSetting("createnewdatasource", value.ToString(), AppConfig.dc);
                        _createNewDataSource = value;
                    }
                }
            }
            /// <summary>
            /// Assigning null over a folder that is not null throws at value.ToString() before any
            /// save, as with the other string settings.
            /// </summary>
            public string ReportsFolder
            {
                get
                {
                    return _reportsFolder;
                }
                set
                {
                    if (value != _reportsFolder)
                    {
                        SettingsHelper.SaveSetting("reportsfolder", value.ToString(), AppConfig.dc);
                        _reportsFolder = value;
                    }
                }
            }
            public bool UseCrystalReports
            {
                get
                {
                    return _useCrystalReports;
                }
                set
                {
                    if (value != _useCrystalReports)
                    {
                        // The key spells "crystall" with two l's, unlike UseCrystalReports and the
                        // other crystal keys. Do not tidy it, because saved values are under this
                        // spelling.
                        SettingsHelper.SaveSetting("reportsusecrystallreports", value.ToString(), AppConfig.dc);
                        _useCrystalReports = value;
                    }
                }
            }
            /// <summary>
            /// This key uses "crystalreports_" with an underscore, a different spelling from
            /// "reportsusecrystallreports" above, so the two flags are stored apart.
            /// </summary>
            public bool CrystalReportForceOLEDBADODriverConversion
            {
                get
                {
                    return _crystalReportForceOLEDBADODriverConversion;
                }
                set
                {
                    if (value != _crystalReportForceOLEDBADODriverConversion)
                    {
                        SettingsHelper.SaveSetting("crystalreports_forceoledbadodriverconversion", value.ToString(), AppConfig.dc);
                        _crystalReportForceOLEDBADODriverConversion = value;
                    }
                }
            }
            /// <summary>
            /// Each dot-matrix flag saves under a "reportuse...dotmatrix" key on its own. None of
            /// them is checked against UseCrystalReports or against each other here.
            /// </summary>
            public bool UseWeighbridgeDotMatrix
            {
                get
                {
                    return _useWeighbridgeDotMatrix;
                }
                set
                {
                    if (value != _useWeighbridgeDotMatrix)
                    {
                        SettingsHelper.SaveSetting("reportuseweighbridgedotmatrix", value.ToString(), AppConfig.dc);
                        _useWeighbridgeDotMatrix = value;
                    }
                }
            }
            /// <summary>
            /// The operations variant has its own key, "reportuseskipopsdotmatrix", and does not
            /// follow the plain skip flag below.
            /// </summary>
            public bool UseSkipOpsDotMatrix
            {
                get
                {
                    return _useSkipOpsDotMatrix;
                }
                set
                {
                    if (value != _useSkipOpsDotMatrix)
                    {
                        SettingsHelper.SaveSetting("reportuseskipopsdotmatrix", value.ToString(), AppConfig.dc);
                        _useSkipOpsDotMatrix = value;
                    }
                }
            }
            public bool UseSkipDotMatrix
            {
                get
                {
                    return _useSkipDotMatrix;
                }
                set
                {
                    if (value != _useSkipDotMatrix)
                    {
                        SettingsHelper.SaveSetting("reportuseskipdotmatrix", value.ToString(), AppConfig.dc);
                        _useSkipDotMatrix = value;
                    }
                }
            }
            /// <summary>
            /// The material and material operations dot-matrix flags use different keys, so turning
            /// one on leaves the other's stored value unchanged.
            /// </summary>
            public bool UseMaterialDotMatrix
            {
                get
                {
                    return _useMaterialDotMatrix;
                }
                set
                {
                    if (value != _useMaterialDotMatrix)
                    {
                        SettingsHelper.SaveSetting("reportusematerialdotmatrix", value.ToString(), AppConfig.dc);
                        _useMaterialDotMatrix = value;
                    }
                }
            }
            public bool UseMaterialOpsDotMatrix
            {
                get
                {
                    return _useMaterialOpsDotMatrix;
                }
                set
                {
                    if (value != _useMaterialOpsDotMatrix)
                    {
                        SettingsHelper.SaveSetting("reportusematerialopsdotmatrix", value.ToString(), AppConfig.dc);
                        _useMaterialOpsDotMatrix = value;
                    }
                }
            }
            /// <summary>
            /// The key "reportusermcdotmatrix" is "report" followed by the property name in
            /// lowercase.
            /// </summary>
            public bool UseRMCDotMatrix
            {
                get
                {
                    return _useRMCDotMatrix;
                }
                set
                {
                    if (value != _useRMCDotMatrix)
                    {
                        SettingsHelper.SaveSetting("reportusermcdotmatrix", value.ToString(), AppConfig.dc);
                        _useRMCDotMatrix = value;
                    }
                }
            }
            public bool UseTradeDotMatrix
            {
                get
                {
                    return _useTradeDotMatrix;
                }
                set
                {
                    if (value != _useTradeDotMatrix)
                    {
                        SettingsHelper.SaveSetting("reportusetradedotmatrix", value.ToString(), AppConfig.dc);
                        _useTradeDotMatrix = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "reportusepreinvoicecrystaloutput", separately from the
            /// PreInvoicingUseNewReport flag earlier.
            /// </summary>
            public bool UsePreInvoiceCrystalOutput
            {
                get
                {
                    return _usePreInvoiceCrystalOutput;
                }
                set
                {
                    if (value != _usePreInvoiceCrystalOutput)
                    {
                        SettingsHelper.SaveSetting("reportusepreinvoicecrystaloutput", value.ToString(), AppConfig.dc);
                        _usePreInvoiceCrystalOutput = value;
                    }
                }
            }

            /// <summary>
            /// Comes after UsePreInvoiceCrystalOutput in the class but belongs to the same
            /// "reportuse...dotmatrix" key family as the other dot-matrix flags.
            /// </summary>
            public bool UseTradeOpsDotMatrix
            {
                get
                {
                    return _useTradeOpsDotMatrix;
                }
                set
                {
                    if (value != _useTradeOpsDotMatrix)
                    {
                        SettingsHelper.SaveSetting("reportusetradeopsdotmatrix", value.ToString(), AppConfig.dc);
                        _useTradeOpsDotMatrix = value;
                    }
                }
            }

            /// <summary>
            /// The last flag writes "attachimagestotickets". Like AttachTicketsToInvoice, its key
            /// has no report prefix.
            /// </summary>
            public bool AttachImagesToTickets
            {
                get
                {
                    return _attachImagesToTickets;
                }
                set
                {
                    if (value != _attachImagesToTickets)
                    {
                        SettingsHelper.SaveSetting("attachimagestotickets", value.ToString(), AppConfig.dc);
                        _attachImagesToTickets = value;
                    }
                }
            }
        }
    }
}
