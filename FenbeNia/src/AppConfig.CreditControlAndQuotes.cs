/*
 * Holds credit-control and quote settings as properties on two nested partial classes of
 * AppConfig. Each property is backed by a private field and saved through
 * SettingsHelper.SaveSetting under its own string key. A getter only returns the in-memory field
 * and never reads storage. Most setters compare the new value with the field and, only when they
 * differ, save its text form ("True"/"False" for bools) before updating the field. If the save
 * throws, the field keeps its old value. Three credit-control setters skip the comparison and save
 * on every assignment.
 */
using System.Net.Mime;
using System.Drawing;
using System.Data.SqlClient;
using System.Data.Linq;
using Zalronia.Core;
using System.Web;


namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class CreditControlObject
        {
            /// <summary>
            /// The initializers below are the values a new CreditControlObject starts with. Every
            /// property in this class returns its field directly, so a getter reports the
            /// initializer value until a setter or other code assigns the field.
            /// </summary>
            private bool _enableExternalIntegration = false;
            /// <summary>
            /// Starts as the LedgerSystem member whose underlying value is 0, because the literal 0
            /// converts implicitly to any enum type.
            /// </summary>
            private LedgerSystem _externalSystem = 0;
            private string _version = "";
            private string _username = "";
            private string _password = "";
            private bool _includeSpaceBetweenSalesAnalysisNominalCodes = true;
            private string _xeroConsumerKey = "";
            private string _xeroConsumerSecret = "";
            /// <summary>
            /// As with _externalSystem, the literal 0 gives the Region member with underlying value
            /// 0.
            /// </summary>
            private Zalronia.Core.Invoice.Opera.Region _regionOpera = 0;
            /// <summary>
            /// One of the few string fields here that starts non-empty, with the text "zone".
            /// </summary>
            private string _analysisTerritoryOpera = "zone";
            private bool _exportOperaDBFFiles = false;

            /// <summary>
            /// Starts as the lower-case text "authorised". String comparisons in this class use C#
            /// != on strings, which is ordinal and case-sensitive.
            /// </summary>
            private string _xeroInvoiceStatusCode = "authorised";

            /// <summary>
            /// _xeroUseTest and _xeroOnlyImportWithAccountNumber both start true, unlike most of
            /// the integration flags around them.
            /// </summary>
            private bool _xeroUseTest = true;
            private bool _xeroOnlyImportWithAccountNumber = true;
            private bool _splitHaulageNominalOpera = false;
            private bool _splitTaxNominal = false;
            private bool _useSeperatedNominalOpera = true;
            private bool _includeDeptNoSage = false;
            private bool _haulageOnSeperateLineSage = false; 
            private bool _postSIOnlySage = false;
            private bool _postZeroValInvoicesSage = false;
            private bool _postImagesToExternalProvider = false;
            private bool _sage200UseTermsQty = false;
            private bool _sage200PostHaulageNominals = false;
            private bool _sage200GroupPostingByProductDepCostCentres = false;
            private bool _sage200SubtractTaxFromNet = false;

            /// <summary>
            /// Five separate path fields, all starting as empty strings. They are distinct fields
            /// rather than an array, so each one is assigned and read on its own.
            /// </summary>
            private string _localPath = "";
            private string _localPath1 = "";
            private string _localPath2 = "";
            private string _localPath3 = "";
            private string _localPath4 = "";

            /// <summary>
            /// In this block, _creditLimitExternal, _accountOnStopExternal,
            /// _disableJobViaOrderCreditCheck and _emailWhenCreditLimitWarningShown start true.
            /// Every other bool in the block starts false.
            /// </summary>
            private bool _creditLimitExternal = true;
            private bool _accountStatusExternal = false;
            private bool _accountOnStopExternal = true;
            private bool _warningIfCommittedAboveCreditLimit = false;
            private bool _stopIfCommittedAboveCreditLimit = false;
            private bool _stopIfCommittedAboveCreditLimitOnWeighbridge = false;
            private bool _disableJobViaOrderCreditCheck = true;
            private bool _checkCreditLimitSkipOST = false;
            private bool _checkCreditLimitPortalRequests = false;
            private bool _emailWhenExtensionApplied = false;
            private bool _emailWhenCreditLimitWarningShown = true;
            private bool _emailWhenCreditLimitWarningShownAndJobCreated = false;
            /// <summary>
            /// An empty string to begin with; it is the only non-bool field in this block.
            /// </summary>
            private string _emailIfCommittedAboveCreditLimit = "";
            private bool _ifCommittedAboveCreditLimitHideValue = false;

            /// <summary>
            /// Warn and stop are two independent booleans with defaults of warn on and stop off.
            /// Nothing in this class stops both being true, or both false, at once.
            /// </summary>
            private bool _onStopOrderCreationWarn = true;
            private bool _onStopOrderCreationStop = false;

            /// <summary>
            /// Same independent warn/stop pairing as the order flags above, with the same defaults.
            /// </summary>
            private bool _onStopTradeCreationWarn = true;
            private bool _onStopTradeCreationStop = false;

            private bool _onStopTradeInvoiceStop = false;
            
            /// <summary>
            /// Starts false. Its property saves only when the value actually changes.
            /// </summary>
            private bool _autoSetOnStopWhenCreditLimitExceeded = false;

            private bool _paymentDueCreationStop = false;

            /// <summary>
            /// Of these two job-creation flags, only the credit-limit one starts true. Its property
            /// saves on every assignment, while the money-outstanding property saves only on
            /// change.
            /// </summary>
            private bool _preventJobCreationWhenMoneyOutstandingFlagged = false;
            private bool _preventJobCreationWhenCreditLimitExceeded = true;
            private bool _weighbridgeWarnWhenCreditLimitExceeded = false;

            /// <summary>
            /// Starts empty. Its setter passes the value straight to SaveSetting without calling
            /// ToString, and saves even when the value is unchanged.
            /// </summary>
            private string _approachingCreditLimitAlert = "";

            /// <summary>
            /// A third warn/stop pair with the same defaults, warn on and stop off. Again nothing
            /// here links the two flags.
            /// </summary>
            private bool _onStopWeighbridgeCreationWarn = true;
            private bool _onStopWeighbridgeCreationStop = false;

            private bool _retreiveStatusOnPageLoad = false;

            private bool _useSageAccountStatusCashFlag = false;

            private bool _moveCustomerBalanceFileAfterImport = false;

            private bool _allowEmailInvoiceFlagUpdate = false;
            private bool _allowEmailInvoiceFlagUpdateAndSwitchAccountFlag = false;
            private bool _allowEmailDOCFlagUpdate = false;

            private string _bankCode = "";

            /// <summary>
            /// Kept as text rather than a number. It starts as "7", and its setter stores whatever
            /// string it receives with no parsing or range check.
            /// </summary>
            private string _creditLimitDayAllowance = "7";
            private bool _weighbridgeAccSelectCheckCreditLimit = false;
            private bool _weighbridgeEmailIfJobPushesOverCreditLimit = false;

            /// <summary>
            /// These four mapping fields are public, so code can assign them directly. Doing so
            /// changes the in-memory value without the SaveSetting call that the matching property
            /// setters make.
            /// </summary>
            public string _sage200AddressMappingLine1 = "addressline1";
            public string _sage200AddressMappingLine2 = "addressline2";
            public string _sage200AddressMappingLine3 = "addressline3";
            public string _sage200AddressMappingLine4 = "addressline4";
            /// <summary>
            /// Saved under the key "sage200source", which has no "cc" prefix, unlike most keys in
            /// this class.
            /// </summary>
            private string _sage200Source = "";
            private bool _owingIsSalesUnpostedInoicesAndUninvoicedTickets = false;
            private bool _hideOutstandingBalanceIfAccount = false;
            /// <summary>
            /// Stored as the text "95", not a number. Strings such as "95" and "95.0" compare as
            /// different values.
            /// </summary>
            private string _homepageCreditLimitPercentage = "95";

            private bool _turnOffAccountEmailInvoices = false;

            /// <summary>
            /// The getter returns the field as it is. The setter follows the change-only pattern:
            /// compare, save, then assign.
            /// </summary>
            public bool AutoSetOnStopWhenCreditLimitExceeded
            {
                get
                {
                    return _autoSetOnStopWhenCreditLimitExceeded;

                }
                set
                {
                    // Worked example: with the field false, assigning false makes no call at all.
                    // Assigning true calls SaveSetting with "True" and then sets the field to
                    // true.
                    if (value != _autoSetOnStopWhenCreditLimitExceeded)
                    {
                        // The save comes before the field update. If SaveSetting throws, the
                        // in-memory value stays at its previous state, so memory never shows a
                        // value whose save failed.
                        SettingsHelper.SaveSetting("ccautosetonstopwhencreditlimitexceeded", value.ToString(), dc);
                        _autoSetOnStopWhenCreditLimitExceeded = value;
                    }
                }
            }

            /// <summary>
            /// Same change-only pattern, saved under "ccpaymentduecreationstop". Reassigning the
            /// current value writes nothing.
            /// </summary>
            public bool PaymentDueCreationStop
            {
                get
                {
                    return _paymentDueCreationStop;

                }
                set
                {
                    if (value != _paymentDueCreationStop)
                    {
                        SettingsHelper.SaveSetting("ccpaymentduecreationstop", value.ToString(), dc);
                        _paymentDueCreationStop = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter. It does not depend on PreventJobCreationWhenCreditLimitExceeded,
            /// and either flag can be set without the other.
            /// </summary>
            public bool PreventJobCreationWhenMoneyOutstandingFlagged
            {
                get
                {
                    return _preventJobCreationWhenMoneyOutstandingFlagged;

                }
                set
                {
                    if (value != _preventJobCreationWhenMoneyOutstandingFlagged)
                    {
                        SettingsHelper.SaveSetting("ccpreventjobcreationwhenmoneyoutstandingflagged", value.ToString(), dc);
                        _preventJobCreationWhenMoneyOutstandingFlagged = value;
                    }
                }
            }



            /// <summary>
            /// Unlike most properties here, this setter has no comparison. Every assignment calls
            /// SaveSetting, even when the value already matches the field.
            /// </summary>
            public bool PreventJobCreationWhenCreditLimitExceeded
            {
                get
                {
                    return _preventJobCreationWhenCreditLimitExceeded;

                }
                set
                {
                    // Runs on every assignment. Assigning true twice therefore produces two saves
                    // of "True".
                    SettingsHelper.SaveSetting("ccpreventjobcreationwhencreditlimitexceeded", value.ToString(), dc);
                    _preventJobCreationWhenCreditLimitExceeded = value;
                }
            }

            /// <summary>
            /// Another setter without a change check, so every assignment saves "True" or "False".
            /// </summary>
            public bool WeighbridgeWarnWhenCreditLimitExceeded
            {
                get
                {
                    return _weighbridgeWarnWhenCreditLimitExceeded;

                }
                set
                {
                    // Saves before the field is updated, with no comparison beforehand.
                    SettingsHelper.SaveSetting("ccweighbridgewarnwhencreditlimitexceeded", value.ToString(), dc);
                    _weighbridgeWarnWhenCreditLimitExceeded = value;
                }
            }

            /// <summary>
            /// A free-text setting that saves on every assignment, including when the text is
            /// unchanged.
            /// </summary>
            public string ApproachingCreditLimitAlert
            {
                get
                {
                    return _approachingCreditLimitAlert;

                }
                set
                {
                    // Passes the string itself rather than value.ToString(), so this call is made
                    // even when value is null.
                    SettingsHelper.SaveSetting("ccapproachingcreditlimitalert", value, dc);
                    _approachingCreditLimitAlert = value;
                }
            }

            /// <summary>
            /// Change-only setter for the warn half of the weighbridge on-stop pair. Changing it
            /// does not change OnStopWeighbridgeCreationStop.
            /// </summary>
            public bool OnStopWeighbridgeCreationWarn
            {
                get
                {
                    return _onStopWeighbridgeCreationWarn;

                }
                set
                {
                    if (value != _onStopWeighbridgeCreationWarn)
                    {
                        SettingsHelper.SaveSetting("cconstopweighbridgecreationwarn", value.ToString(), dc);
                        _onStopWeighbridgeCreationWarn = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter for the stop half of the weighbridge pair. Setting it true leaves
            /// the warn flag as it is.
            /// </summary>
            public bool OnStopWeighbridgeCreationStop
            {
                get
                {
                    return _onStopWeighbridgeCreationStop;

                }
                set
                {
                    if (value != _onStopWeighbridgeCreationStop)
                    {
                        SettingsHelper.SaveSetting("cconstopweighbridgecreationstop", value.ToString(), dc);
                        _onStopWeighbridgeCreationStop = value;
                    }
                }
            }

            /// <summary>
            /// The property name and its key "ccretreivestatusonpageload" both use the spelling
            /// "Retreive", so both must be searched that way.
            /// </summary>
            public bool RetreiveStatusOnPageLoad
            {
                get
                {
                    return _retreiveStatusOnPageLoad;

                }
                set
                {
                    if (value != _retreiveStatusOnPageLoad)
                    {
                        SettingsHelper.SaveSetting("ccretreivestatusonpageload", value.ToString(), dc);
                        _retreiveStatusOnPageLoad = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter saved under "ccusesageaccountstatuscashflag". Its default is
            /// false.
            /// </summary>
            public bool UseSageAccountStatusCashFlag
            {
                get
                {
                    return _useSageAccountStatusCashFlag;

                }
                set
                {
                    if (value != _useSageAccountStatusCashFlag)
                    {
                        SettingsHelper.SaveSetting("ccusesageaccountstatuscashflag", value.ToString(), dc);
                        _useSageAccountStatusCashFlag = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter. Its key "ccmovecustbalacefileafterimport" is shortened and
            /// spelled differently from the property name, so it cannot be found by searching for
            /// the property name.
            /// </summary>
            public bool MoveCustomerBalanceFileAfterImport
            {
                get
                {
                    return _moveCustomerBalanceFileAfterImport;

                }
                set
                {
                    if (value != _moveCustomerBalanceFileAfterImport)
                    {
                        SettingsHelper.SaveSetting("ccmovecustbalacefileafterimport", value.ToString(), dc);
                        _moveCustomerBalanceFileAfterImport = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter. It is independent of
            /// AllowEmailInvoiceFlagUpdateAndSwitchAccountFlag; neither setter reads or changes the
            /// other.
            /// </summary>
            public bool AllowEmailInvoiceFlagUpdate
            {
                get
                {
                    return _allowEmailInvoiceFlagUpdate;

                }
                set
                {
                    if (value != _allowEmailInvoiceFlagUpdate)
                    {
                        SettingsHelper.SaveSetting("ccallowemailinvoiceflagupdate", value.ToString(), dc);
                        _allowEmailInvoiceFlagUpdate = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter for the combined invoice-and-account flag, saved under its own
            /// key.
            /// </summary>
            public bool AllowEmailInvoiceFlagUpdateAndSwitchAccountFlag
            {
                get
                {
                    return _allowEmailInvoiceFlagUpdateAndSwitchAccountFlag;

                }
                set
                {
                    if (value != _allowEmailInvoiceFlagUpdateAndSwitchAccountFlag)
                    {
                        SettingsHelper.SaveSetting("ccallowemailinvoiceflagupdateandswitchaccountflag", value.ToString(), dc);
                        _allowEmailInvoiceFlagUpdateAndSwitchAccountFlag = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter saved under "ccallowemaildocflagupdate".
            /// </summary>
            public bool AllowEmailDOCFlagUpdate
            {
                get
                {
                    return _allowEmailDOCFlagUpdate;

                }
                set
                {
                    if (value != _allowEmailDOCFlagUpdate)
                    {
                        SettingsHelper.SaveSetting("ccallowemaildocflagupdate", value.ToString(), dc);
                        _allowEmailDOCFlagUpdate = value;
                    }
                }
            }

            /// <summary>
            /// A string setting. Calling ToString on a string returns the same text, so the stored
            /// value equals the assigned text.
            /// </summary>
            public string BankCode
            {
                get
                {
                    return _bankCode;

                }
                set
                {
                    // A null value differs from a non-null field and so reaches value.ToString().
                    // That throws NullReferenceException before any save, and the field is left
                    // unchanged.
                    if (value != _bankCode)
                    {
                        SettingsHelper.SaveSetting("ccbankcode", value.ToString(), dc);
                        _bankCode = value;
                    }
                }
            }

            /// <summary>
            /// Text setting that starts as "7". The comparison is on strings, so assigning "07"
            /// saves even though it reads as the same number of days.
            /// </summary>
            public string CreditLimitDayAllowance
            {
                get
                {
                    return _creditLimitDayAllowance;

                }
                set
                {
                    // Example: with the field "7", assigning "7" skips the save, while assigning
                    // "10" saves "10" and then updates the field.
                    if (value != _creditLimitDayAllowance)
                    {
                        SettingsHelper.SaveSetting("cccreditlimitdayallowance", value.ToString(), dc);
                        _creditLimitDayAllowance = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter, starting false, saved under
            /// "ccweighbridgeaccselectcheckcreditlimit".
            /// </summary>
            public bool WeighbridgeAccSelectCheckCreditLimit
            {
                get
                {
                    return _weighbridgeAccSelectCheckCreditLimit;

                }
                set
                {
                    if (value != _weighbridgeAccSelectCheckCreditLimit)
                    {
                        SettingsHelper.SaveSetting("ccweighbridgeaccselectcheckcreditlimit", value.ToString(), dc);
                        _weighbridgeAccSelectCheckCreditLimit = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter. It does not depend on WeighbridgeWarnWhenCreditLimitExceeded;
            /// each flag is saved under its own key.
            /// </summary>
            public bool WeighbridgeEmailIfJobPushesOverCreditLimit
            {
                get
                {
                    return _weighbridgeEmailIfJobPushesOverCreditLimit;

                }
                set
                {
                    if (value != _weighbridgeEmailIfJobPushesOverCreditLimit)
                    {
                        SettingsHelper.SaveSetting("ccweighbridgeemailifjobpushesovercreditlimit", value.ToString(), dc);
                        _weighbridgeEmailIfJobPushesOverCreditLimit = value;
                    }
                }
            }


            /// <summary>
            /// The setter saves and updates the public field _sage200AddressMappingLine1. A direct
            /// write to that field skips the save.
            /// </summary>
            public string Sage200AddressMappingLine1
            {
                get
                {
                    return _sage200AddressMappingLine1;

                }
                set
                {
                    // The comparison is case-sensitive, so assigning "AddressLine1" over
                    // "addressline1" counts as a change and is saved.
                    if (value != _sage200AddressMappingLine1)
                    {
                        SettingsHelper.SaveSetting("ccsage200addressmappingline1", value.ToString(), dc);
                        _sage200AddressMappingLine1 = value;
                    }
                }
            }

            public string Sage200AddressMappingLine2
            {
                get
                {
                    return _sage200AddressMappingLine2;

                }
                set
                {
                    if (value != _sage200AddressMappingLine2)
                    {
                        SettingsHelper.SaveSetting("ccsage200addressmappingline2", value.ToString(), dc);
                        _sage200AddressMappingLine2 = value;
                    }
                }
            }

            /// <summary>
            /// Third mapping; its default is "addressline3". A direct write to the public field
            /// skips the save.
            /// </summary>
            public string Sage200AddressMappingLine3
            {
                get
                {
                    return _sage200AddressMappingLine3;

                }
                set
                {
                    if (value != _sage200AddressMappingLine3)
                    {
                        SettingsHelper.SaveSetting("ccsage200addressmappingline3", value.ToString(), dc);
                        _sage200AddressMappingLine3 = value;
                    }
                }
            }

            /// <summary>
            /// Fourth mapping; its default is "addressline4".
            /// </summary>
            public string Sage200AddressMappingLine4
            {
                get
                {
                    return _sage200AddressMappingLine4;

                }
                set
                {
                    if (value != _sage200AddressMappingLine4)
                    {
                        SettingsHelper.SaveSetting("ccsage200addressmappingline4", value.ToString(), dc);
                        _sage200AddressMappingLine4 = value;
                    }
                }
            }

            /// <summary>
            /// Change-only string setter. Its key has no "cc" prefix, unlike the neighbouring Sage
            /// 200 keys.
            /// </summary>
            public string Sage200Source
            {
                get
                {
                    return _sage200Source;

                }
                set
                {
                    if (value != _sage200Source)
                    {
                        SettingsHelper.SaveSetting("sage200source", value.ToString(), dc);
                        _sage200Source = value;
                    }
                }
            }

            /// <summary>
            /// The property name and the key both keep the spelling "Inoices". The key has no "cc"
            /// prefix.
            /// </summary>
            public bool OwingIsSalesUnpostedInoicesAndUninvoicedTickets
            {
                get
                {
                    return _owingIsSalesUnpostedInoicesAndUninvoicedTickets;
                }
                set
                {
                    if (value != _owingIsSalesUnpostedInoicesAndUninvoicedTickets)
                    {
                        SettingsHelper.SaveSetting("owingissalesunpostedinoicesanduninvoicedtickets", value.ToString(), dc);
                        _owingIsSalesUnpostedInoicesAndUninvoicedTickets = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter whose key "hideoutstandingbalanceifaccount" also has no "cc"
            /// prefix.
            /// </summary>
            public bool HideOutstandingBalanceIfAccount
            {
                get
                {
                    return _hideOutstandingBalanceIfAccount;
                }
                set
                {
                    if (value != _hideOutstandingBalanceIfAccount)
                    {
                        SettingsHelper.SaveSetting("hideoutstandingbalanceifaccount", value.ToString(), dc);
                        _hideOutstandingBalanceIfAccount = value;
                    }
                }
            }

            /// <summary>
            /// The text starts as "95", and any string is accepted. Nothing here checks that the
            /// value is numeric or between 0 and 100.
            /// </summary>
            public string HomepageCreditLimitPercentage
            {
                get
                {
                    return _homepageCreditLimitPercentage;

                }
                set
                {
                    if (value != _homepageCreditLimitPercentage)
                    {
                        SettingsHelper.SaveSetting("cchomepagecreditlimitpercentage", value.ToString(), dc);
                        _homepageCreditLimitPercentage = value;
                    }
                }
            }

            /// <summary>
            /// The key starts "accountsync" rather than "cc", so it does not match the key prefix
            /// of the other properties in this class.
            /// </summary>
            public bool TurnOffAccountEmailInvoices
            {
                get
                {
                    return _turnOffAccountEmailInvoices;
                }
                set
                {
                    if (value != _turnOffAccountEmailInvoices)
                    {
                        SettingsHelper.SaveSetting("accountsyncturnaccemailinvoicesoff", value.ToString(), dc);
                        _turnOffAccountEmailInvoices = value;
                    }
                }
            }

        }


        public partial class QuoteObject
        {
            /// <summary>
            /// Quote settings use the same change-only pattern. Their keys are mostly prefixed
            /// "quote", and each setter saves before assigning its field.
            /// </summary>
            public bool StartDateRequired
            {
                get
                {
                    return _startDateRequired;
                }
                set
                {
                    if (value != _startDateRequired)
                    {
                        // A bool becomes "True" or "False" here; for example, enabling the setting
                        // saves "True" under "quotestartdaterequired".
                        SettingsHelper.SaveSetting("quotestartdaterequired", value.ToString(), dc);
                        _startDateRequired = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter saved under "quoteshowcreateprices".
            /// </summary>
            public bool ShowCreatePrices
            {
                get
                {
                    return _showCreatePrices;
                }
                set
                {
                    if (value != _showCreatePrices)
                    {
                        SettingsHelper.SaveSetting("quoteshowcreateprices", value.ToString(), dc);
                        _showCreatePrices = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "QuoteNumber", the only mixed-case key in this file. The setter does not
            /// increment, parse or validate the number; it stores the text it receives.
            /// </summary>
            public string CurrentQuoteNo
            {
                get
                {
                    return _currentQuoteNo;
                }
                set
                {
                    // Assigning the current number again skips the save. Only a string that
                    // differs, for example "1001" after "1000", is written.
                    if (value != _currentQuoteNo)
                    {
                        SettingsHelper.SaveSetting("QuoteNumber", value.ToString(), dc);
                        _currentQuoteNo = value;
                    }
                }
            }

            /// <summary>
            /// Holds the whole email body as one string. Any difference in the text, including
            /// whitespace, makes the setter save it again.
            /// </summary>
            public string EmailContents
            {
                get
                {
                    return _emailContents;
                }
                set
                {
                    if (value != _emailContents)
                    {
                        SettingsHelper.SaveSetting("quoteemailcontents", value.ToString(), dc);
                        _emailContents = value;
                    }
                }
            }

            /// <summary>
            /// Separate from EmailContents, with its own key. Changing one leaves the other
            /// untouched.
            /// </summary>
            public string QuickQuoteEmailContents
            {
                get
                {
                    return _quickQuoteEmailContents;
                }
                set
                {
                    if (value != _quickQuoteEmailContents)
                    {
                        SettingsHelper.SaveSetting("quickquoteemailcontents", value.ToString(), dc);
                        _quickQuoteEmailContents = value;
                    }
                }
            }

            /// <summary>
            /// Reminder text saved under its own key "quotereminderemailcontents", with change-only
            /// saving.
            /// </summary>
            public string QuoteReminderEmailContents
            {
                get
                {
                    return _quoteReminderEmailContents;
                }
                set
                {
                    if (value != _quoteReminderEmailContents)
                    {
                        SettingsHelper.SaveSetting("quotereminderemailcontents", value.ToString(), dc);
                        _quoteReminderEmailContents = value;
                    }
                }
            }

            /// <summary>
            /// The address is stored as given; this setter does no format checking.
            /// </summary>
            public string QuickQuoteEmailFromAddress
            {
                get
                {
                    return _quickQuoteEmailFromAddress;
                }
                set
                {
                    if (value != _quickQuoteEmailFromAddress)
                    {
                        SettingsHelper.SaveSetting("quickquoteemailfromaddress", value.ToString(), dc);
                        _quickQuoteEmailFromAddress = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter for the quick-quote subject line.
            /// </summary>
            public string QuickQuoteEmailSubject
            {
                get
                {
                    return _quickQuoteEmailSubject;
                }
                set
                {
                    if (value != _quickQuoteEmailSubject)
                    {
                        SettingsHelper.SaveSetting("quickquoteemailsubject", value.ToString(), dc);
                        _quickQuoteEmailSubject = value;
                    }
                }
            }

            /// <summary>
            /// Stored as free text under "quotedefaulttype". No check is made against a list of
            /// allowed types.
            /// </summary>
            public string DefaultType
            {
                get
                {
                    return _defaultType;
                }
                set
                {
                    if (value != _defaultType)
                    {
                        SettingsHelper.SaveSetting("quotedefaulttype", value.ToString(), dc);
                        _defaultType = value;
                    }
                }
            }


            /// <summary>
            /// Change-only setter saved under "quotehaulagebuydupinsell".
            /// </summary>
            public bool HaulageBuyDupInSell
            {
                get
                {
                    return _haulageBuyDupInSell;
                }
                set
                {
                    if (value != _haulageBuyDupInSell)
                    {
                        SettingsHelper.SaveSetting("quotehaulagebuydupinsell", value.ToString(), dc);
                        _haulageBuyDupInSell = value;
                    }
                }
            }

            /// <summary>
            /// Its key carries the "quote" prefix even though the property concerns cash sales
            /// account numbers.
            /// </summary>
            public bool AutoIncrementCashSalesAccountNo
            {
                get
                {
                    return _autoIncrementCashSalesAccountNo;

                }
                set
                {
                    if (value != _autoIncrementCashSalesAccountNo)
                    {
                        SettingsHelper.SaveSetting("quoteautoincrementcashsalesaccountno", value.ToString(), dc);
                        _autoIncrementCashSalesAccountNo = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter saved under "quotewastetypemandatory".
            /// </summary>
            public bool WasteTypeMandatory
            {
                get
                {
                    return _wasteTypeMandatory;

                }
                set
                {
                    if (value != _wasteTypeMandatory)
                    {
                        SettingsHelper.SaveSetting("quotewastetypemandatory", value.ToString(), dc);
                        _wasteTypeMandatory = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter saved under "quoteshowlivesearchresults".
            /// </summary>
            public bool ShowLiveSearchResults
            {
                get
                {
                    return _showLiveSearchResults;

                }
                set
                {
                    if (value != _showLiveSearchResults)
                    {
                        SettingsHelper.SaveSetting("quoteshowlivesearchresults", value.ToString(), dc);
                        _showLiveSearchResults = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter saved under "quoteallowedittaxvat".
            /// </summary>
            public bool AllowEditTaxVat
            {
                get
                {
                    return _allowEditTaxVat;

                }
                set
                {
                    if (value != _allowEditTaxVat)
                    {
                        SettingsHelper.SaveSetting("quoteallowedittaxvat", value.ToString(), dc);
                        _allowEditTaxVat = value;
                    }
                }
            }

            /// <summary>
            /// The file name is kept as plain text, with no path or character checks in this
            /// setter.
            /// </summary>
            public string ExportFilename
            {
                get
                {
                    return _exportFilename;

                }
                set
                {
                    if (value != _exportFilename)
                    {
                        SettingsHelper.SaveSetting("quoteexportfilename", value.ToString(), dc);
                        _exportFilename = value;
                    }
                }
            }

            /// <summary>
            /// The key "quoteitemcordernotomaterialcorderno" is an abbreviation of the property
            /// name.
            /// </summary>
            public bool ItemCustomerOrderNoToMaterialCustomerOrderNo
            {
                get
                {
                    return _itemCustomerOrderNoToMaterialCustomerOrderNo;
                }
                set
                {
                    if (value != _itemCustomerOrderNoToMaterialCustomerOrderNo)
                    {
                        SettingsHelper.SaveSetting("quoteitemcordernotomaterialcorderno", value.ToString(), dc);
                        _itemCustomerOrderNoToMaterialCustomerOrderNo = value;
                    }
                }
            }

            /// <summary>
            /// The property name has no "Quote" prefix, but its backing field is
            /// _quoteDisableEmailDocX.
            /// </summary>
            public bool DisableEmailDocX
            {
                get
                {
                    return _quoteDisableEmailDocX;
                }
                set
                {
                    if (value != _quoteDisableEmailDocX)
                    {
                        SettingsHelper.SaveSetting("quotedisableemaildocx", value.ToString(), dc);
                        _quoteDisableEmailDocX = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter saved under "quotedisablesubitemchecks".
            /// </summary>
            public bool DisableSubItemChecks
            {
                get
                {
                    return _disableSubItemChecks;

                }
                set
                {
                    if (value != _disableSubItemChecks)
                    {
                        SettingsHelper.SaveSetting("quotedisablesubitemchecks", value.ToString(), dc);
                        _disableSubItemChecks = value;
                    }
                }
            }

            /// <summary>
            /// Its key "quotepricerestricttononferrousproducts" has an extra "price" that the
            /// property name does not have.
            /// </summary>
            public bool RestrictToNonFerrousProducts
            {
                get
                {
                    return _restrictToNonFerrousProducts;

                }
                set
                {
                    if (value != _restrictToNonFerrousProducts)
                    {
                        SettingsHelper.SaveSetting("quotepricerestricttononferrousproducts", value.ToString(), dc);
                        _restrictToNonFerrousProducts = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter saved under "quoteemailoutfromloggedinuser".
            /// </summary>
            public bool EmailOutFromLoggedInUser
            {
                get
                {
                    return _emailOutFromLoggedInUser;
                }
                set
                {
                    if (value != _emailOutFromLoggedInUser)
                    {
                        SettingsHelper.SaveSetting("quoteemailoutfromloggedinuser", value.ToString(), dc);
                        _emailOutFromLoggedInUser = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter. The key keeps the property's spelling "tipp".
            /// </summary>
            public bool HaulierIsOutletTippOutlet
            {
                get
                {
                    return _haulierIsOutletTippOutlet;
                }
                set
                {
                    if (value != _haulierIsOutletTippOutlet)
                    {
                        SettingsHelper.SaveSetting("quotehaulierisoutlettippoutlet", value.ToString(), dc);
                        _haulierIsOutletTippOutlet = value;
                    }
                }
            }

            /// <summary>
            /// UseAccountSicCode and DefaultSic are set independently; neither setter reads the
            /// other.
            /// </summary>
            public bool UseAccountSicCode
            {
                get
                {
                    return _useAccountSicCode;

                }
                set
                {
                    if (value != _useAccountSicCode)
                    {
                        SettingsHelper.SaveSetting("quoteuseaccountsiccode", value.ToString(), dc);
                        _useAccountSicCode = value;
                    }
                }
            }

            /// <summary>
            /// UseAccountSalesRep and DefaultRep are set independently, like the SIC pair.
            /// </summary>
            public bool UseAccountSalesRep
            {
                get
                {
                    return _useAccountSalesRep;

                }
                set
                {
                    if (value != _useAccountSalesRep)
                    {
                        SettingsHelper.SaveSetting("quoteuseaccountsalesrep", value.ToString(), dc);
                        _useAccountSalesRep = value;
                    }
                }
            }

            /// <summary>
            /// The default source is stored as text under "quotedefaultsource", and only when it
            /// changes.
            /// </summary>
            public string DefaultSource
            {
                get
                {
                    return _defaultSource;
                }
                set
                {
                    if (value != _defaultSource)
                    {
                        SettingsHelper.SaveSetting("quotedefaultsource", value.ToString(), dc);
                        _defaultSource = value;
                    }
                }
            }

            /// <summary>
            /// The default SIC is stored as text. Nothing here checks that it is a valid code.
            /// </summary>
            public string DefaultSic
            {
                get
                {
                    return _defaultSic;
                }
                set
                {
                    if (value != _defaultSic)
                    {
                        SettingsHelper.SaveSetting("quotedefaultsic", value.ToString(), dc);
                        _defaultSic = value;
                    }
                }
            }

            /// <summary>
            /// The default rep is stored as text under "quotedefaultrep".
            /// </summary>
            public string DefaultRep
            {
                get
                {
                    return _defaultRep;
                }
                set
                {
                    if (value != _defaultRep)
                    {
                        SettingsHelper.SaveSetting("quotedefaultrep", value.ToString(), dc);
                        _defaultRep = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter saved under "quotedontclearitemprices".
            /// </summary>
            public bool DontClearItemPrices
            {
                get
                {
                    return _dontClearItemPrices;

                }
                set
                {
                    if (value != _dontClearItemPrices)
                    {
                        SettingsHelper.SaveSetting("quotedontclearitemprices", value.ToString(), dc);
                        _dontClearItemPrices = value;
                    }
                }
            }

            /// <summary>
            /// The whole CC list is kept as one string. The setter does not split or validate
            /// addresses.
            /// </summary>
            public string EmailCc
            {
                get
                {
                    return _emailCc;
                }
                set
                {
                    if (value != _emailCc)
                    {
                        SettingsHelper.SaveSetting("quoteemailcc", value.ToString(), dc);
                        _emailCc = value;
                    }
                }
            }

            /// <summary>
            /// The margin is held as text with no numeric parse. For example, "10" and "10.0" count
            /// as different values, and both are saved when assigned.
            /// </summary>
            public string Margin
            {
                get
                {
                    return _margin;
                }
                set
                {
                    if (value != _margin)
                    {
                        SettingsHelper.SaveSetting("quotemargin", value.ToString(), dc);
                        _margin = value;
                    }
                }
            }

            /// <summary>
            /// The key "quotepricesdefaultoutlet" orders its words differently from the property
            /// name.
            /// </summary>
            public string DefaultQuotePricesOutlet
            {
                get
                {
                    return _defaultQuotePricesOutlet;
                }
                set
                {
                    if (value != _defaultQuotePricesOutlet)
                    {
                        SettingsHelper.SaveSetting("quotepricesdefaultoutlet", value.ToString(), dc);
                        _defaultQuotePricesOutlet = value;
                    }
                }
            }

            /// <summary>
            /// The quantity is kept as text. Any string is accepted and saved on change.
            /// </summary>
            public string DefaultQuantity
            {
                get
                {
                    return _defaultQuantity;

                }
                set
                {
                    if (value != _defaultQuantity)
                    {
                        SettingsHelper.SaveSetting("quotedefaultquantity", value.ToString(), dc);
                        _defaultQuantity = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter saved under "quoteconvertsetcontactrei".
            /// </summary>
            public bool ConvertSetContactREI
            {
                get
                {
                    return _convertSetContactREI;
                }
                set
                {
                    if (value != _convertSetContactREI)
                    {
                        SettingsHelper.SaveSetting("quoteconvertsetcontactrei", value.ToString(), dc);
                        _convertSetContactREI = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter saved under "quoteconvertsetsiconaddress".
            /// </summary>
            public bool ConvertSetSicOnAddress
            {
                get
                {
                    return _convertSetSicOnAddress;
                }
                set
                {
                    if (value != _convertSetSicOnAddress)
                    {
                        SettingsHelper.SaveSetting("quoteconvertsetsiconaddress", value.ToString(), dc);
                        _convertSetSicOnAddress = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter. It is independent of DefaultDateConvert, which has its own key.
            /// </summary>
            public bool MaterialConvertDateToOrder
            {
                get
                {
                    return _materialConvertDateToOrder;
                }
                set
                {
                    if (value != _materialConvertDateToOrder)
                    {
                        SettingsHelper.SaveSetting("quotematerialconvertdatetoorder", value.ToString(), dc);
                        _materialConvertDateToOrder = value;
                    }
                }
            }

            /// <summary>
            /// Stored as text under "quotedefaultdateconvert", with no date parsing in this setter.
            /// </summary>
            public string DefaultDateConvert
            {
                get
                {
                    return _defaultDateConvert;
                }
                set
                {
                    if (value != _defaultDateConvert)
                    {
                        SettingsHelper.SaveSetting("quotedefaultdateconvert", value.ToString(), dc);
                        _defaultDateConvert = value;
                    }
                }
            }

            /// <summary>
            /// The backing fields from here to ConvertAccountOnStop carry a "_quote" prefix that
            /// their property names lack.
            /// </summary>
            public bool ShowLostTo
            {
                get
                {
                    return _quoteShowLostTo;
                }
                set
                {
                    if (value != _quoteShowLostTo)
                    {
                        SettingsHelper.SaveSetting("quoteshowlostto", value.ToString(), dc);
                        _quoteShowLostTo = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter whose backing field is _quoteShowQuoteName.
            /// </summary>
            public bool ShowQuoteName
            {
                get
                {
                    return _quoteShowQuoteName;
                }
                set
                {
                    if (value != _quoteShowQuoteName)
                    {
                        SettingsHelper.SaveSetting("quoteshowquotename", value.ToString(), dc);
                        _quoteShowQuoteName = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter whose backing field is _quoteShowQuoteEWCCode.
            /// </summary>
            public bool ShowQuoteEWCCode
            {
                get
                {
                    return _quoteShowQuoteEWCCode;
                }
                set
                {
                    if (value != _quoteShowQuoteEWCCode)
                    {
                        SettingsHelper.SaveSetting("quoteshowquoteewccode", value.ToString(), dc);
                        _quoteShowQuoteEWCCode = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter whose backing field is _quoteEnableLeadFlag.
            /// </summary>
            public bool EnableLeadFlag
            {
                get
                {
                    return _quoteEnableLeadFlag;
                }
                set
                {
                    if (value != _quoteEnableLeadFlag)
                    {
                        SettingsHelper.SaveSetting("quoteenableleadflag", value.ToString(), dc);
                        _quoteEnableLeadFlag = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter whose backing field is _quoteConvertAccountOnStop.
            /// </summary>
            public bool ConvertAccountOnStop
            {
                get
                {
                    return _quoteConvertAccountOnStop;
                }
                set
                {
                    if (value != _quoteConvertAccountOnStop)
                    {
                        SettingsHelper.SaveSetting("quoteconvertaccountonstop", value.ToString(), dc);
                        _quoteConvertAccountOnStop = value;
                    }
                }
            }

            /// <summary>
            /// The key ends in the plural "suppliers" while the property name uses "Supplier".
            /// </summary>
            public bool ConvertOnlyLiveSupplier
            {
                get
                {
                    return _convertOnlyLiveSupplier;
                }
                set
                {
                    if (value != _convertOnlyLiveSupplier)
                    {
                        SettingsHelper.SaveSetting("quoteconvertonlylivesuppliers", value.ToString(), dc);
                        _convertOnlyLiveSupplier = value;
                    }
                }
            }

            /// <summary>
            /// Change-only setter saved under "quoteofferduplicatepostcodeproductcheck".
            /// </summary>
            public bool OfferDuplicatePostcodeProductCheck
            {
                get
                {
                    return _offerDuplicatePostcodeProductCheck;
                }
                set
                {
                    if (value != _offerDuplicatePostcodeProductCheck)
                    {
                        SettingsHelper.SaveSetting("quoteofferduplicatepostcodeproductcheck", value.ToString(), dc);
                        _offerDuplicatePostcodeProductCheck = value;
                    }
                }
            }

            /// <summary>
            /// The key spells out "primaryaccountaddress" where the property name abbreviates it to
            /// "PrimaryAcc".
            /// </summary>
            public bool UseVatFromPrimaryAccAddress
            {
                get
                {
                    return _useVatFromPrimaryAccAddress;
                }
                set
                {
                    if (value != _useVatFromPrimaryAccAddress)
                    {
                        SettingsHelper.SaveSetting("quoteusevatfromprimaryaccountaddress", value.ToString(), dc);
                        _useVatFromPrimaryAccAddress = value;
                    }
                }
            }

            /// <summary>
            /// One of two setters in this file that pass the string straight to SaveSetting without
            /// ToString. Because the change check still applies, an unchanged value is not saved.
            /// </summary>
            public string SearchAddressOption
            {
                get
                {
                    return _quoteSearchAddressOption;

                }
                set
                {
                    if (value != _quoteSearchAddressOption)
                    {
                        SettingsHelper.SaveSetting("quotesearchaddressoption", value, dc);
                        _quoteSearchAddressOption = value;
                    }
                }
            }

            /// <summary>
            /// The key "quotesearchincludewastetypesinproduct" orders its words differently from
            /// the property name.
            /// </summary>
            public bool IncludeWasteTypesOnProductSearch
            {
                get
                {
                    return _includeWasteTypesOnProductSearch;

                }
                set
                {
                    if (value != _includeWasteTypesOnProductSearch)
                    {
                        SettingsHelper.SaveSetting("quotesearchincludewastetypesinproduct", value.ToString(), dc);
                        _includeWasteTypesOnProductSearch = value;
                    }
                }
            }

            /// <summary>
            /// AreaIsRequired and SICIsRequired are separate flags with separate keys; setting one
            /// leaves the other unchanged.
            /// </summary>
            public bool AreaIsRequired
            {
                get
                {
                    return _quoteAreaIsRequired;
                }
                set
                {
                    if (value != _quoteAreaIsRequired)
                    {
                        SettingsHelper.SaveSetting("quoteareaisrequired", value.ToString(), dc);
                        _quoteAreaIsRequired = value;
                    }
                }
            }

            public bool SICIsRequired
            {
                get
                {
                    return _quoteSICIsRequired;
                }
                set
                {
                    if (value != _quoteSICIsRequired)
                    {
                        SettingsHelper.SaveSetting("quotesicisrequired", value.ToString(), dc);
                        _quoteSICIsRequired = value;
                    }
                }
            }

            /// <summary>
            /// The name, telephone and email requirement flags are three independent booleans, each
            /// saved under its own key only when it changes.
            /// </summary>
            public bool QuoteForNameRequired
            {
                get
                {
                    return _quoteForNameRequired;
                }
                set
                {
                    if (value != _quoteForNameRequired)
                    {
                        SettingsHelper.SaveSetting("quotefornamerequired", value.ToString(), dc);
                        _quoteForNameRequired = value;
                    }
                }
            }

            public bool QuoteForTelRequired
            {
                get
                {
                    return _quoteForTelRequired;
                }
                set
                {
                    if (value != _quoteForTelRequired)
                    {
                        SettingsHelper.SaveSetting("quotefortelrequired", value.ToString(), dc);
                        _quoteForTelRequired = value;
                    }
                }
            }

            public bool QuoteForEmailRequired
            {
                get
                {
                    return _quoteForEmailRequired;
                }
                set
                {
                    if (value != _quoteForEmailRequired)
                    {
                        SettingsHelper.SaveSetting("quoteforemailrequired", value.ToString(), dc);
                        _quoteForEmailRequired = value;
                    }
                }
            }

            /// <summary>
            /// The telephone preference is stored as free text under "quotecontacttelpref", saved
            /// only when the text differs.
            /// </summary>
            public string ContactTelPref
            {
                get
                {
                    return _contactTelPref;
                }
                set
                {
                    if (value != _contactTelPref)
                    {
                        SettingsHelper.SaveSetting("quotecontacttelpref", value.ToString(), dc);
                        _contactTelPref = value;
                    }
                }
            }
        }
    }
}
