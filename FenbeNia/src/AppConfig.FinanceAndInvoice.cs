/*
 * Defines nested option classes of AppConfig for address screens, the database connection,
 * finance, third-party export, multi-company work and invoicing, each option held in a private
 * field with a starting value. Almost every public setter compares the incoming value with what it
 * holds and, only when they differ, passes a fixed key, the value's text and dc to
 * SettingsHelper.SaveSetting before assigning the field. Getters hand back the field without
 * touching the store; IncludeInternalTickets is the exception and reads through
 * SettingsHelper.LoadSettingWithDefault on every get. FinanceObject creates its four sub-objects
 * in its constructor, so reaching an option goes through FinanceObject first and then through the
 * sub-object's own saving setters.
 */
using System;
using Zalronia.Core;
using FenbeNia.Settings.Objects;

namespace FenbeNia
{
    public partial class AppConfig
    {
        #region nested types
        public partial class AddressObject
        {
            /// <summary>
            /// Backing fields for the address screen options, with the values they hold until
            /// assigned. Only _AddressContactButtonVisible and
            /// _hidePriceCreateOrderWhenAddressNotLive start true. The others start false or empty.
            /// </summary>
            private bool _showExtRefFields = false;
            private bool _autoIncrementExtRef1Field = false;
            /// <summary>
            /// A string that starts as the empty string rather than null, so code reading it before
            /// any assignment gets "" and can call string members on it without a null check.
            /// </summary>
            private string _autoIncrementExtRef1LastValue = "";
            /// <summary>
            /// Keeps its uppercase leading letter, as do _IsAddressMandatory and _AreaRequired,
            /// unlike the other fields here; the names are used exactly as written.
            /// </summary>
            private bool _AddressContactButtonVisible = true;
            private bool _useDefaultOrderNo = false;
            private bool _addressEnableAutoComplete = false;
            private bool _addressIncludeExtRef1InSearch = false;
            private bool _showNotesOnQuote = false;
            private bool _showNotesOnOrder = false;
            private bool _showAccNoInSearchRes = false;
            private bool _showPriceBands = false;
            private bool _enableSiteSpend = false;
            private bool _enablePinnedImages = false;
            private bool _defaultPriceActive = false;
            private bool _hidePriceCreateOrderWhenAddressNotLive = true;
            private bool _showExtraCountyField = false;
            private bool _siteAccessTimesRequired = false;
            private bool _showOnStopPanel = false;
            private bool _IsAddressMandatory = false;
            private bool _AreaRequired = false;
            private bool _enableSiteLevelDOC = false;
        }
        /// <summary>
        /// Unlike the other options, Connection is a plain property. Assigning it has no change
        /// check and writes nothing to the settings store, so the value exists only in memory on
        /// this instance.
        /// </summary>
        public class DataBaseObject
        {
            /// <summary>
            /// Has no initializer and the class declares no constructor, so Connection returns null
            /// until a value is assigned; the setter accepts any string, null included.
            /// </summary>
            private string _connection;
            public string Connection
            {
                get { return _connection; }
                set { _connection = value; }
            }
        }
        /// <summary>
        /// Finance options. Every saving setter here follows the same order: compare with the
        /// field, save under a fixed key, then update the field. Because the save comes first, a
        /// save that throws leaves the field at its old value. Assigning the value already held
        /// writes nothing.
        /// </summary>
        public partial class FinanceObject
        {
            /// <summary>
            /// Each of these four fields is filled by the constructor below, so a FinanceObject
            /// built that way gets its own fresh sub-objects rather than sharing them with another
            /// instance.
            /// </summary>
            private CreditControlObject _creditControl;
            private PostingObject _posting;
            private MultiCompanyObject _multiCompany;
            private ThirdPartyObject _thirdParty;

            /// <summary>
            /// Assigning here only stores the given value in the field; none of the new object's
            /// property setters run, so none of its values are passed to SettingsHelper.SaveSetting
            /// by this assignment.
            /// </summary>
            public CreditControlObject CreditControl
            {
                get { return _creditControl; }
                set { _creditControl = value; }
            }

            public PostingObject Posting
            {
                get { return _posting; }
                set { _posting = value; }
            }

            /// <summary>
            /// MultiCompanyObject is a class, so this getter returns the same instance the field
            /// holds; setting MultiCompany.Enabled runs that object's own saving setter and changes
            /// the held object.
            /// </summary>
            public MultiCompanyObject MultiCompany
            {
                get { return _multiCompany; }
                set { _multiCompany = value; }
            }

            /// <summary>
            /// ThirdPartyObject is a class as well, so an assignment such as ThirdParty.Type = 5
            /// goes to the held instance and saves under "finance_thirdparty_type".
            /// </summary>
            public ThirdPartyObject ThirdParty
            {
                get { return _thirdParty; }
                set { _thirdParty = value; }
            }

            /// <summary>
            /// Held and compared as text, so only an exact string match counts as unchanged. The
            /// text is stored as given, with no parsing.
            /// </summary>
            private string _financialYearStart = "01/04";
            /// <summary>
            /// With the default "01/04" held, assigning "01/04" again writes nothing, while "1/4"
            /// differs as text and is saved under "financialyearstart" in that exact form.
            /// </summary>
            public string FinancialYearStart
            {
                get { return _financialYearStart; }
                set
                {
                    // String != compares contents ordinally and is case-sensitive, so a change in
                    // letter case alone counts as a change and is saved.
                    if (value != _financialYearStart)
                    {
                        // A null value throws at value.ToString() before the save, so the field
                        // keeps its old value. The same applies to every string setter below that
                        // calls ToString.
                        SettingsHelper.SaveSetting("financialyearstart", value.ToString(), dc);
                        _financialYearStart = value;
                    }
                }
            }

            /// <summary>
            /// Fields without an access modifier are private by default in C#, the same as those
            /// marked private. Starting false, assigning false first writes nothing and the first
            /// true is saved.
            /// </summary>
            bool _accountCreatedExternally = false;
            public bool AccountCreatedExternally
            {
                get { return _accountCreatedExternally; }
                set
                {
                    if (value != _accountCreatedExternally)
                    {
                        // bool.ToString() gives "True" or "False", so boolean settings are stored
                        // in that capitalised form.
                        SettingsHelper.SaveSetting("accountcreatedexternally", value.ToString(), dc);
                        _accountCreatedExternally = value;
                    }
                }
            }

            bool _accountCodeAutoCreate = false;
            /// <summary>
            /// Held separately from AccountCodeAutoIsCash and AccountCodeAutoPreFix; each has its
            /// own key, so switching this on changes neither of the other two stored values.
            /// </summary>
            public bool AccountCodeAutoCreate
            {
                get { return _accountCodeAutoCreate; }
                set
                {
                    if (value != _accountCodeAutoCreate)
                    {
                        SettingsHelper.SaveSetting("accountcodeautocreate", value.ToString(), dc);
                        _accountCodeAutoCreate = value;
                    }
                }
            }

            /// <summary>
            /// Starts empty, so assigning "" before anything else writes nothing, and the first
            /// non-empty prefix is the first value saved under "accountcodeautoprefix".
            /// </summary>
            string _accountCodeAutoPreFix = "";
            public string AccountCodeAutoPreFix
            {
                get { return _accountCodeAutoPreFix; }
                set
                {
                    if (value != _accountCodeAutoPreFix)
                    {
                        SettingsHelper.SaveSetting("accountcodeautoprefix", value.ToString(), dc);
                        _accountCodeAutoPreFix = value;
                    }
                }
            }

            bool _accountPrePopulateAddressName = false;
            public bool AccountPrePopulateAddressName
            {
                get { return _accountPrePopulateAddressName; }
                set
                {
                    if (value != _accountPrePopulateAddressName)
                    {
                        SettingsHelper.SaveSetting("accountprepopulateaddressname", value.ToString(), dc);
                        _accountPrePopulateAddressName = value;
                    }
                }
            }

            string _accountExcludeAccountWhereNameContains = "";
            /// <summary>
            /// The text is handed over whole; nothing here splits, trims or changes its case, so "
            /// abc" and "abc" are different values and each is saved when assigned.
            /// </summary>
            public string AccountExcludeAccountWhereNameContains
            {
                get { return _accountExcludeAccountWhereNameContains; }
                set
                {
                    if (value != _accountExcludeAccountWhereNameContains)
                    {
                        SettingsHelper.SaveSetting("accountexcludeaccountwherenamecontains", value.ToString(), dc);
                        _accountExcludeAccountWhereNameContains = value;
                    }
                }
            }

            /// <summary>
            /// Starts at 0, so assigning 0 writes nothing. int.ToString() gives plain digits for
            /// positive numbers, so assigning 12 saves "12" under "invoicecontrolreporttemplate".
            /// </summary>
            int _invoiceControlReportTemplate = 0;
            public int InvoiceControlReportTemplate
            {
                get { return _invoiceControlReportTemplate; }
                set
                {
                    if (value != _invoiceControlReportTemplate)
                    {
                        SettingsHelper.SaveSetting("invoicecontrolreporttemplate", value.ToString(), dc);
                        _invoiceControlReportTemplate = value;
                    }
                }
            }

            bool _useOutletTaxableFlag = false;
            /// <summary>
            /// Its key carries a "finance_" prefix that the neighbouring account and portal keys
            /// lack, and it is addressed only by that exact text.
            /// </summary>
            public bool UseOutletTaxableFlag
            {
                get { return _useOutletTaxableFlag; }
                set
                {
                    if (value != _useOutletTaxableFlag)
                    {
                        SettingsHelper.SaveSetting("finance_useoutlettaxableflag", value.ToString(), dc);
                        _useOutletTaxableFlag = value;
                    }
                }
            }

            bool _accountShowTotalOwingAsOpPlusInvoice = false;
            /// <summary>
            /// A plain boolean held and saved like the others; changing it affects only the
            /// "accountshowtotalowingasopplusinvoice" entry.
            /// </summary>
            public bool AccountShowTotalOwingAsOpPlusInvoice
            {
                get { return _accountShowTotalOwingAsOpPlusInvoice; }
                set
                {
                    if (value != _accountShowTotalOwingAsOpPlusInvoice)
                    {
                        SettingsHelper.SaveSetting("accountshowtotalowingasopplusinvoice", value.ToString(), dc);
                        _accountShowTotalOwingAsOpPlusInvoice = value;
                    }
                }
            }

            /// <summary>
            /// The backing field's name drops the Account prefix that the property and its key
            /// carry; only the key decides which entry is written.
            /// </summary>
            bool _inclCreateInvoiceOffInNotInvoiced = false;
            public bool AccountInclCreateInvoiceOffInNotInvoiced
            {
                get { return _inclCreateInvoiceOffInNotInvoiced; }
                set
                {
                    if (value != _inclCreateInvoiceOffInNotInvoiced)
                    {
                        SettingsHelper.SaveSetting("accountinclcreateinvoiceoffinnotinvoiced", value.ToString(), dc);
                        _inclCreateInvoiceOffInNotInvoiced = value;
                    }
                }
            }

            string _accountDefaultCompany = "";
            /// <summary>
            /// Separate from PortalDefaultCompany further down: the two hold their own text under
            /// "accountdefaultcompany" and "portaldefaultcompany", so setting one leaves the other
            /// unchanged.
            /// </summary>
            public string AccountDefaultCompany
            {
                get { return _accountDefaultCompany; }
                set
                {
                    if (value != _accountDefaultCompany)
                    {
                        SettingsHelper.SaveSetting("accountdefaultcompany", value.ToString(), dc);
                        _accountDefaultCompany = value;
                    }
                }
            }

            bool _accountCodeAutoIsCash = false;
            /// <summary>
            /// Independent of PortalAutoIsCash; the two flags use the keys "accountcodeautoiscash"
            /// and "portalautoiscash", so each can be true while the other is false.
            /// </summary>
            public bool AccountCodeAutoIsCash
            {
                get { return _accountCodeAutoIsCash; }
                set
                {
                    if (value != _accountCodeAutoIsCash)
                    {
                        SettingsHelper.SaveSetting("accountcodeautoiscash", value.ToString(), dc);
                        _accountCodeAutoIsCash = value;
                    }
                }
            }

            /// <summary>
            /// Unlike the account prefix this one starts non-empty, so assigning "" is a change and
            /// an empty prefix is saved; assigning "CSP" while it is still held writes nothing.
            /// </summary>
            string _portalAutoPreFix = "CSP";
            public string PortalAutoPreFix
            {
                get { return _portalAutoPreFix; }
                set
                {
                    if (value != _portalAutoPreFix)
                    {
                        SettingsHelper.SaveSetting("portalautoprefix", value.ToString(), dc);
                        _portalAutoPreFix = value;
                    }
                }
            }

            /// <summary>
            /// A number kept as a string. "0" and "00" compare unequal, so setting "00" over the
            /// default "0" is saved even though both are the same number.
            /// </summary>
            string _portalAutoStartNo = "0";
            public string PortalAutoStartNo
            {
                get { return _portalAutoStartNo; }
                set
                {
                    if (value != _portalAutoStartNo)
                    {
                        SettingsHelper.SaveSetting("portalautostartno", value.ToString(), dc);
                        _portalAutoStartNo = value;
                    }
                }
            }

            bool _portalAutoIsCash = false;
            /// <summary>
            /// Starts false; assigning true saves "True" under "portalautoiscash" and leaves
            /// AccountCodeAutoIsCash as it was.
            /// </summary>
            public bool PortalAutoIsCash
            {
                get { return _portalAutoIsCash; }
                set
                {
                    if (value != _portalAutoIsCash)
                    {
                        SettingsHelper.SaveSetting("portalautoiscash", value.ToString(), dc);
                        _portalAutoIsCash = value;
                    }
                }
            }

            /// <summary>
            /// The backing field lacks the Portal prefix of its property, while the key
            /// "portalaccountnoalternative" includes it.
            /// </summary>
            string _accountNoAlternative = "";
            public string PortalAccountNoAlternative
            {
                get { return _accountNoAlternative; }
                set
                {
                    if (value != _accountNoAlternative)
                    {
                        SettingsHelper.SaveSetting("portalaccountnoalternative", value.ToString(), dc);
                        _accountNoAlternative = value;
                    }
                }
            }

            string _portalDefaultCompany = "";
            public string PortalDefaultCompany
            {
                get { return _portalDefaultCompany; }
                set
                {
                    if (value != _portalDefaultCompany)
                    {
                        SettingsHelper.SaveSetting("portaldefaultcompany", value.ToString(), dc);
                        _portalDefaultCompany = value;
                    }
                }
            }

            /// <summary>
            /// Starts true, so the first change is to false, saved as "False"; assigning true
            /// before that writes nothing.
            /// </summary>
            bool _invoiceAddComputerNameToEmail = true;
            public bool InvoiceAddComputerNameToEmail
            {
                get { return _invoiceAddComputerNameToEmail; }
                set
                {
                    if (value != _invoiceAddComputerNameToEmail)
                    {
                        SettingsHelper.SaveSetting("invoiceaddcomputernametoemail", value.ToString(), dc);
                        _invoiceAddComputerNameToEmail = value;
                    }
                }
            }

            /// <summary>
            /// Also text rather than a number. It is compared and stored exactly as given.
            /// </summary>
            string _invoiceAttachAssociatedItemsTogether = "0";
            /// <summary>
            /// With "0" held, assigning "1" saves "1", and assigning "0" back saves "0" again,
            /// since each differs from the text then held.
            /// </summary>
            public string InvoiceAttachAssociatedItemsTogether
            {
                get { return _invoiceAttachAssociatedItemsTogether; }
                set
                {
                    if (value != _invoiceAttachAssociatedItemsTogether)
                    {
                        SettingsHelper.SaveSetting("invoiceattachassociateditemstogether", value.ToString(), dc);
                        _invoiceAttachAssociatedItemsTogether = value;
                    }
                }
            }

            /// <summary>
            /// Starts true, like FromImportKeepExistingIfNull below, so only a change to false
            /// reaches the store on first use.
            /// </summary>
            bool _allowUpdateAccountName = true;
            public bool AllowUpdateAccountName
            {
                get { return _allowUpdateAccountName; }
                set
                {
                    if (value != _allowUpdateAccountName)
                    {
                        // The key does not follow the property name. The store entry is addressed
                        // only by this exact text, so spelling it differently would write to a
                        // separate entry. This holds for every key in this file.
                        SettingsHelper.SaveSetting("accountallowupdatename", value.ToString(), dc);
                        _allowUpdateAccountName = value;
                    }
                }
            }

            /// <summary>
            /// Held and saved as plain text that starts empty; the setter passes the content
            /// through with no check on what it contains. Its key starts with "cc", shared with the
            /// two import and inactive-flag keys below.
            /// </summary>
            string _sQLWhere = "";
            public string SQLWhere
            {
                get { return _sQLWhere; }
                set
                {
                    if (value != _sQLWhere)
                    {
                        SettingsHelper.SaveSetting("ccsqlwhere", value.ToString(), dc);
                        _sQLWhere = value;
                    }
                }
            }

            bool _fromImportKeepExistingIfNull = true;
            /// <summary>
            /// Starts true, so assigning false is the first change to be saved, under
            /// "ccfromimportkeepexistingifnull".
            /// </summary>
            public bool FromImportKeepExistingIfNull
            {
                get { return _fromImportKeepExistingIfNull; }
                set
                {
                    if (value != _fromImportKeepExistingIfNull)
                    {
                        SettingsHelper.SaveSetting("ccfromimportkeepexistingifnull", value.ToString(), dc);
                        _fromImportKeepExistingIfNull = value;
                    }
                }
            }

            bool _noAutoPostOut = false;
            /// <summary>
            /// Starts false; its key "accountnoautopostout" sits with the account keys even though
            /// the property name has no Account prefix.
            /// </summary>
            public bool NoAutoPostOut
            {
                get { return _noAutoPostOut; }
                set
                {
                    if (value != _noAutoPostOut)
                    {
                        SettingsHelper.SaveSetting("accountnoautopostout", value.ToString(), dc);
                        _noAutoPostOut = value;
                    }
                }
            }

            bool _enableInactiveFlag = false;
            /// <summary>
            /// Starts false and saves under "ccenabledinactiveflag"; assigning false first writes
            /// nothing.
            /// </summary>
            public bool EnableInactiveFlag
            {
                get { return _enableInactiveFlag; }
                set
                {
                    if (value != _enableInactiveFlag)
                    {
                        SettingsHelper.SaveSetting("ccenabledinactiveflag", value.ToString(), dc);
                        _enableInactiveFlag = value;
                    }
                }
            }

            /// <summary>
            /// The getter below never returns this field. The setter only assigns it.
            /// </summary>
            bool _includeInternalTickets = false;
            public bool IncludeInternalTickets
            {
                // Reads "includeinternalsupplier" from the store on every call and passes "false"
                // as the default, so repeated reads can return different values. The setter
                // compares against the value this getter returns from the store.
                get { return SettingsHelper.LoadSettingWithDefault("includeinternalsupplier", "false", dc).ToDefaultedBoolean(false); }
                set
                {
                    // Comparing with the property rather than the field means every assignment
                    // first makes a store read through the getter; if that read returns true and
                    // true is assigned, nothing is written.
                    if (value != IncludeInternalTickets)
                    {
                        // Getter and setter use the same key text, "includeinternalsupplier", so
                        // they address the same store entry even though the property name speaks
                        // of tickets.
                        SettingsHelper.SaveSetting("includeinternalsupplier", value.ToString(), dc);
                        _includeInternalTickets = value;
                    }
                }
            }

            /// <summary>
            /// Creates the four sub-objects so CreditControl, Posting, MultiCompany and ThirdParty
            /// start non-null. Their setters accept any value, including null, and save nothing to
            /// the store.
            /// </summary>
            public FinanceObject()
            {
                // Field initializers such as "01/04" and "CSP" run before this body, so every
                // option already holds its starting value when the sub-objects are created.
                _creditControl = new CreditControlObject();
                _posting = new PostingObject();
                _multiCompany = new MultiCompanyObject();
                _thirdParty = new ThirdPartyObject();
            }
        }
        /// <summary>
        /// Third-party export options. Nullable values are converted with Convert.ToString(object),
        /// which returns an empty string for null, so clearing a value saves "" and does not throw.
        /// </summary>
        public partial class ThirdPartyObject
        {
            /// <summary>
            /// Starts null, so until something is assigned, Type returns null.
            /// </summary>
            private int? _type = null;
            public int? Type
            {
                get
                {
                    return _type;
                }
                set
                {
                    // Lifted comparison on int?. Null equals null, so clearing an already-null
                    // value writes nothing, while null against 5 counts as a change.
                    if (value != _type)
                    {
                        // Convert.ToString receives the boxed int?, so assigning 5 saves "5";
                        // setting 5 again writes nothing because 5 equals the held 5.
                        SettingsHelper.SaveSetting("finance_thirdparty_type", Convert.ToString(value), dc);
                        _type = value;
                    }
                }
            }

            private int? _templateId = null;
            /// <summary>
            /// Saved under "finance_thirdparty_templateid", a different key from
            /// InvoiceObject.TemplateId's "invoicetemplateid", so the two template ids are held and
            /// stored apart.
            /// </summary>
            public int? TemplateId
            {
                get { return _templateId; }
                set
                {
                    // Lifted comparison as in Type: null over null writes nothing, while null over
                    // 7 is a change that saves "".
                    if (value != _templateId)
                    {
                        SettingsHelper.SaveSetting("finance_thirdparty_templateid", Convert.ToString(value), dc);
                        _templateId = value;
                    }
                }
            }

            private DateTime? _startDate = null;
            public DateTime? StartDate
            {
                get { return _startDate; }
                set
                {
                    // DateTime equality compares ticks only, so two values with the same ticks but
                    // a different Kind compare equal here and nothing is saved.
                    if (value != _startDate)
                    {
                        // Convert.ToString formats the DateTime with the current culture. The
                        // stored text therefore depends on the regional settings of the machine
                        // that saves it.
                        SettingsHelper.SaveSetting("finance_thirdparty_startdate", Convert.ToString(value), dc);
                        _startDate = value;
                    }
                }
            }

            private string _defaultContractNo = "";
            /// <summary>
            /// Starts as "", so assigning "" first writes nothing, while assigning null is a change
            /// because null and "" differ under string !=.
            /// </summary>
            public string DefaultContractNo
            {
                get
                {
                    return _defaultContractNo;
                }
                set
                {
                    if (value != _defaultContractNo)
                    {
                        // Saved as given, without ToString, so a null here reaches SaveSetting
                        // unchanged.
                        SettingsHelper.SaveSetting("finance_thirdparty_defaultcontractno", value, dc);
                        _defaultContractNo = value;
                    }
                }
            }

            private bool _allAccountsEnabled = false;
            /// <summary>
            /// Starts false and is saved under "finance_thirdparty_allaccountsenabled" only when it
            /// changes.
            /// </summary>
            public bool AllAccountsEnabled
            {
                get { return _allAccountsEnabled; }
                set
                {
                    if (value != _allAccountsEnabled)
                    {
                        SettingsHelper.SaveSetting("finance_thirdparty_allaccountsenabled", value.ToString(), dc);
                        _allAccountsEnabled = value;
                    }
                }
            }

            private bool _removeXMLEntities = false;
            /// <summary>
            /// Independent of the other third-party options; its key is
            /// "finance_thirdparty_removexmlentities".
            /// </summary>
            public bool RemoveXMLEntities
            {
                get { return _removeXMLEntities; }
                set
                {
                    if (value != _removeXMLEntities)
                    {
                        SettingsHelper.SaveSetting("finance_thirdparty_removexmlentities", value.ToString(), dc);
                        _removeXMLEntities = value;
                    }
                }
            }
        }
        /// <summary>
        /// Multi-company options. Each property saves under its own key, and only when its value
        /// changes.
        /// </summary>
        public partial class MultiCompanyObject
        {
            private bool _enabled = false;
            /// <summary>
            /// Each flag in this class is independent: setting Enabled does not change
            /// EnableLinkedAccounts or any other property, and each change writes only its own key.
            /// </summary>
            public bool Enabled
            {
                get { return _enabled; }
                set
                {
                    if (value != _enabled)
                    {
                        SettingsHelper.SaveSetting("multicompanyenabled", value.ToString(), dc);
                        _enabled = value;
                    }
                }
            }

            private bool _enableLinkedAccounts = false;
            /// <summary>
            /// Starts false; turning this on does not turn on Enabled, so code reading both sees
            /// each value as it was last assigned.
            /// </summary>
            public bool EnableLinkedAccounts
            {
                get { return _enableLinkedAccounts; }
                set
                {
                    if (value != _enableLinkedAccounts)
                    {
                        SettingsHelper.SaveSetting("multicompanyenablelinkedaccounts", value.ToString(), dc);
                        _enableLinkedAccounts = value;
                    }
                }
            }

            private bool _enableLinkedAccountCreditLimits = false;
            /// <summary>
            /// Held apart from EnableLinkedAccounts, so it can be true while linked accounts are
            /// off; its key is "multicompanyenablelinkedaccountcreditlimits".
            /// </summary>
            public bool EnableLinkedAccountCreditLimits
            {
                get { return _enableLinkedAccountCreditLimits; }
                set
                {
                    if (value != _enableLinkedAccountCreditLimits)
                    {
                        SettingsHelper.SaveSetting("multicompanyenablelinkedaccountcreditlimits", value.ToString(), dc);
                        _enableLinkedAccountCreditLimits = value;
                    }
                }
            }

            private bool _enableCompanyByAddressOutletProductOverride = false;
            /// <summary>
            /// A plain boolean with its own long key; only a change from false to true, or back, is
            /// saved.
            /// </summary>
            public bool EnableCompanyByAddressOutletProductOverride
            {
                get { return _enableCompanyByAddressOutletProductOverride; }
                set
                {
                    if (value != _enableCompanyByAddressOutletProductOverride)
                    {
                        SettingsHelper.SaveSetting("multicompanyenablecompanybyaddressoutletproductoverride", value.ToString(), dc);
                        _enableCompanyByAddressOutletProductOverride = value;
                    }
                }
            }

            /// <summary>
            /// Default display labels for the four external reference fields. Their setters pass
            /// the text to the store as given, with no ToString call, so null is passed through
            /// unchanged.
            /// </summary>
            private string _extRef1Name = "Ext Ref 1";
            public string ExternalReference1Name
            {
                get
                {
                    return _extRef1Name;
                }
                set
                {
                    // With "Ext Ref 1" held, assigning "Ext Ref 1" writes nothing, while "ext ref
                    // 1" differs by letter case and is saved.
                    if (value != _extRef1Name)
                    {
                        SettingsHelper.SaveSetting("multicompanyexternalreference1name", value, dc);
                        _extRef1Name = value;
                    }
                }
            }

            private string _extRef2Name = "Ext Ref 2";
            /// <summary>
            /// Same pattern as the first name, with the number 2 in both its default text and its
            /// key.
            /// </summary>
            public string ExternalReference2Name
            {
                get
                {
                    return _extRef2Name;
                }
                set
                {
                    if (value != _extRef2Name)
                    {
                        SettingsHelper.SaveSetting("multicompanyexternalreference2name", value, dc);
                        _extRef2Name = value;
                    }
                }
            }

            private string _extRef3Name = "Ext Ref 3";
            /// <summary>
            /// Same pattern again, using the key "multicompanyexternalreference3name".
            /// </summary>
            public string ExternalReference3Name
            {
                get
                {
                    return _extRef3Name;
                }
                set
                {
                    if (value != _extRef3Name)
                    {
                        SettingsHelper.SaveSetting("multicompanyexternalreference3name", value, dc);
                        _extRef3Name = value;
                    }
                }
            }

            private string _extRef4Name = "Ext Ref 4";
            /// <summary>
            /// The last of the four names; its key ends in "4name", so each label is stored under
            /// its own entry.
            /// </summary>
            public string ExternalReference4Name
            {
                get
                {
                    return _extRef4Name;
                }
                set
                {
                    if (value != _extRef4Name)
                    {
                        SettingsHelper.SaveSetting("multicompanyexternalreference4name", value, dc);
                        _extRef4Name = value;
                    }
                }
            }

            private bool _ensureAllAccountsAreLinked = false;
            /// <summary>
            /// Starts false and is saved under "multicompanyensureallaccountsarelinked" when it
            /// changes.
            /// </summary>
            public bool EnsureAllAccountsAreLinked
            {
                get { return _ensureAllAccountsAreLinked; }
                set
                {
                    if (value != _ensureAllAccountsAreLinked)
                    {
                        SettingsHelper.SaveSetting("multicompanyensureallaccountsarelinked", value.ToString(), dc);
                        _ensureAllAccountsAreLinked = value;
                    }
                }
            }

            private bool _allowEditCompanyOnAccount = false;
            /// <summary>
            /// Starts false; assigning true saves "True" under
            /// "multicompanyalloweditcompanyonaccount".
            /// </summary>
            public bool AllowEditCompanyOnAccount
            {
                get { return _allowEditCompanyOnAccount; }
                set
                {
                    if (value != _allowEditCompanyOnAccount)
                    {
                        SettingsHelper.SaveSetting("multicompanyalloweditcompanyonaccount", value.ToString(), dc);
                        _allowEditCompanyOnAccount = value;
                    }
                }
            }

            /// <summary>
            /// All six retrieve-company flags start true and keep their own keys, which begin
            /// "retrievecompanyvia" without the "multicompany" prefix; turning one off leaves the
            /// others true.
            /// </summary>
            private bool _retrieveCompanyViaOutletForSkip = true;
            public bool RetrieveCompanyViaOutletForSkip
            {
                get
                {
                    return _retrieveCompanyViaOutletForSkip;
                }
                set
                {
                    // The operands are in the opposite order to the other setters. != is
                    // symmetric, so the result is the same.
                    if (_retrieveCompanyViaOutletForSkip != value)
                    {
                        SettingsHelper.SaveSetting("retrievecompanyviaoutletforskip", value.ToString(), dc);
                        _retrieveCompanyViaOutletForSkip = value;
                    }
                }
            }
            private bool _retrieveCompanyViaOutletForMaterial = true;
            /// <summary>
            /// Starts true, so only assigning false is saved on first use, under
            /// "retrievecompanyviaoutletformaterial".
            /// </summary>
            public bool RetrieveCompanyViaOutletForMaterial
            {
                get
                {
                    return _retrieveCompanyViaOutletForMaterial;
                }
                set
                {
                    if (_retrieveCompanyViaOutletForMaterial != value)
                    {
                        SettingsHelper.SaveSetting("retrievecompanyviaoutletformaterial", value.ToString(), dc);
                        _retrieveCompanyViaOutletForMaterial = value;
                    }
                }
            }
            private bool _retrieveCompanyViaOutletForWeighbridge = true;
            /// <summary>
            /// Same pattern, saved under "retrievecompanyviaoutletforweighbridge".
            /// </summary>
            public bool RetrieveCompanyViaOutletForWeighbridge
            {
                get
                {
                    return _retrieveCompanyViaOutletForWeighbridge;
                }
                set
                {
                    if (_retrieveCompanyViaOutletForWeighbridge != value)
                    {
                        SettingsHelper.SaveSetting("retrievecompanyviaoutletforweighbridge", value.ToString(), dc);
                        _retrieveCompanyViaOutletForWeighbridge = value;
                    }
                }
            }
            /// <summary>
            /// The field is named for "Other", but the property and key name SelectedOutlet. Only
            /// the key decides which store entry is written.
            /// </summary>
            private bool _retrieveCompanyViaOutletForOther = true;
            public bool RetrieveCompanyViaSelectedOutlet
            {
                get
                {
                    return _retrieveCompanyViaOutletForOther;
                }
                set
                {
                    if (_retrieveCompanyViaOutletForOther != value)
                    {
                        SettingsHelper.SaveSetting("retrievecompanyviaselectedoutlet", value.ToString(), dc);
                        _retrieveCompanyViaOutletForOther = value;
                    }
                }
            }
            private bool _retrieveCompanyViaOutletForRMC = true;
            /// <summary>
            /// Same pattern, saved under "retrievecompanyviaoutletforrmc".
            /// </summary>
            public bool RetrieveCompanyViaOutletForRMC
            {
                get
                {
                    return _retrieveCompanyViaOutletForRMC;
                }
                set
                {
                    if (_retrieveCompanyViaOutletForRMC != value)
                    {
                        SettingsHelper.SaveSetting("retrievecompanyviaoutletforrmc", value.ToString(), dc);
                        _retrieveCompanyViaOutletForRMC = value;
                    }
                }
            }
            private bool _retrieveCompanyViaOutletForTrade = true;
            /// <summary>
            /// The last of the retrieve-company flags, saved under
            /// "retrievecompanyviaoutletfortrade".
            /// </summary>
            public bool RetrieveCompanyViaOutletForTrade
            {
                get
                {
                    return _retrieveCompanyViaOutletForTrade;
                }
                set
                {
                    if (_retrieveCompanyViaOutletForTrade != value)
                    {
                        SettingsHelper.SaveSetting("retrievecompanyviaoutletfortrade", value.ToString(), dc);
                        _retrieveCompanyViaOutletForTrade = value;
                    }
                }
            }

            /// <summary>
            /// Keys from here on use the "multicompany_" prefix with an underscore, unlike the
            /// earlier "multicompany..." keys. Each must stay spelled as written to keep writing
            /// the same entry.
            /// </summary>
            private bool _enableUserCompanies = false;
            public bool EnableUserCompanies
            {
                get { return _enableUserCompanies; }
                set
                {
                    if (value != _enableUserCompanies)
                    {
                        SettingsHelper.SaveSetting("multicompany_enableusercompanies", value.ToString(), dc);
                        _enableUserCompanies = value;
                    }
                }
            }

            private bool _enableUserCompaniesForWeighbridge = false;
            /// <summary>
            /// Held apart from EnableUserCompanies, so it can be true while that flag is false; no
            /// setter here links the two.
            /// </summary>
            public bool EnableUserCompaniesForWeighbridge
            {
                get { return _enableUserCompaniesForWeighbridge; }
                set
                {
                    if (value != _enableUserCompaniesForWeighbridge)
                    {
                        SettingsHelper.SaveSetting("multicompany_enableusercompaniesforweighbridge", value.ToString(), dc);
                        _enableUserCompaniesForWeighbridge = value;
                    }
                }
            }

            private bool _operationsAllowAllUserCompanies = false;
            /// <summary>
            /// Starts false and saves under "multicompany_operationsallowallusercompanies" when
            /// changed.
            /// </summary>
            public bool OperationsAllowAllUserCompanies
            {
                get { return _operationsAllowAllUserCompanies; }
                set
                {
                    if (value != _operationsAllowAllUserCompanies)
                    {
                        SettingsHelper.SaveSetting("multicompany_operationsallowallusercompanies", value.ToString(), dc);
                        _operationsAllowAllUserCompanies = value;
                    }
                }
            }
        }
        public partial class InvoiceObject
        {
            
            /// <summary>
            /// These fields have no initializers. Bools start false, numbers start 0, and nullables
            /// and strings start null until assigned. Because strings start null, assigning ""
            /// counts as a change and is saved.
            /// </summary>
            private  bool _hideAddressInvoiceTab;
            private  bool _useConsolidatedAsFrequency;
            private  bool _enableEmailInvoices;
     
            /// <summary>
            /// Starts at 0, so the first StartId assignment of 0 writes nothing.
            /// </summary>
            private  long _startId;

            private  string _emailBody;
            private  bool _enableInvoiceRunScheduling;

            private  bool _emailAsPlainText;

            private  bool _invoiceEmailFromAddressUseUsersEmail;

            private  string _invoiceEmailFromAddress;
            private  string _advanceMessage;

            private  string _footerMessage;

            private  string _invoiceTradeOverweightDescription;
            private  bool _emailRangeEmptyDate;

            private  int? _templateId;

            /// <summary>
            /// A nullable decimal starting null, so DefaultVatRate returns null until a rate is
            /// assigned.
            /// </summary>
            private  decimal? _defaultVatRate;
            private  bool _useVatCode;
            private  string _defaultAddressPosition;

            private  string _defaultInvoiceTitlePosition;
            private  int? _preFixZeroCount;

            private  bool _createWhenCashJobFullPayment;

            private  bool _createWhenCashJobBacsPayment;
            private  bool _invoiceOnPaymentCreationUsePaymentDateAsInvoiceDate;
            private  bool _invoiceUseGenerationDateAsInvoiceDate;
            private  bool _appendInternalOrderNo;

            private  bool _sendOneInvoicePerEmail;
            private  bool _preInvoiceNewPageBreak;
            /// <summary>
            /// An int that starts at 0, so VatDecimalPlaces returns 0 until assigned.
            /// </summary>
            private  int _vatDecimalPlaces;
            private  DateTime? _creditNoteMailRunToDate;
            private  bool _includeInternalAccounts;
            private  bool _splitBySystemOrderWhenNoCustOrder;
            private  string _invoicePrintingOrder;

            private bool _showHaulierRefOnPreInvoiceReport;

            private bool _showContractOrderNoOnInvoice;

            private  bool _orderNoIsSystemOrderNo;
            private  bool _creditAllowPartialRowEdit;
            private  bool _creditAllowReinvoiceNettEdit;
            private  bool _creditSetDateReInvoiceAsToday;
            private  bool _creditSetAccountAddressOnlyOnReinvoice;

            private  bool _raiseCreditNoteRequireOutlet;
            private  bool _autoPopulateEWC;
            private  bool _warnIfCreditNotMoneyAndTonnage;
            private  bool _creditNoteReInvoiceDontCreateInvoice;
            private  string _standardCreditNoteTemplateId;
            private  bool _switchAddressWithAccNameInvoiceLedger;
            private  bool _setInvoiceAsPrintedOnView;

            private  bool _invoiceShowConfWasteType;
            private  bool _showFromDateOnArrears;
            private  bool _queryFromPaymentDate;

            private  bool _incTransItemsForContractOnContractInvoices;

            private  bool _enablePreInvoiceChecking;

            private  bool _invoiceLedgerShowAccNameInsteadOfCode;
            private  bool _DisplayCreditController;
            private  bool _IncludeInternal;
            private  bool _invoiceDetailsShowTaxCode;
            private  bool _invoiceDetailsShowTaxValue;
            private  bool _showFinanceSymbol;
            private  bool _switchToCreditNoteOnNegative;
            private string _trackerCountGreaterThan;

            /// <summary>
            /// Every setter in this class uses the order seen in FinanceObject: compare with the
            /// field, hand key and text to SettingsHelper.SaveSetting, then assign; if SaveSetting
            /// throws, the field keeps its old value.
            /// </summary>
            public bool HideAddressInvoiceTab
            {
                get { return _hideAddressInvoiceTab; }
                set
                {
                    if (value != _hideAddressInvoiceTab)
                    {
                        SettingsHelper.SaveSetting("hideaddressinvoicetab", value.ToString(), dc);
                        _hideAddressInvoiceTab = value;
                    }
                }
            }

            /// <summary>
            /// Starts false; assigning true saves "True" under "useconsolidatedasfrequency".
            /// </summary>
            public bool UseConsolidatedAsFrequency
            {
                get {
                    return _useConsolidatedAsFrequency;
                }
                set {
                    if (value != _useConsolidatedAsFrequency)
                    {
                        SettingsHelper.SaveSetting("useconsolidatedasfrequency", value.ToString(), dc);
                        _useConsolidatedAsFrequency = value;
                    }
                }
            }

            /// <summary>
            /// Starts false and is saved under "enableemailinvoices" only when the value changes.
            /// </summary>
            public bool EnableEmailInvoices
            {
                get {
                    return _enableEmailInvoices;
                }
                set {
                    if (value != _enableEmailInvoices)
                    {
                        SettingsHelper.SaveSetting("enableemailinvoices", value.ToString(), dc);
                        _enableEmailInvoices = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "invoicedocid", a key unrelated to the property name. long.ToString()
            /// gives plain digits, so 100045 is stored as "100045".
            /// </summary>
            public long StartId
            {
                get {
                    return _startId;
                }
                set {
                    // long comparison is exact, so assigning 0 while the starting 0 is held writes
                    // nothing; assigning 100045 and then 100045 again saves once.
                    if (value != _startId)
                    {
                        SettingsHelper.SaveSetting("invoicedocid", value.ToString(), dc);
                        _startId = value;
                    }
                }
            }

            public string EmailBody
            {
                get {
                    return _emailBody;
                }
                set {
                    if (value != _emailBody)
                    {
                        // Saved as given. Because the field starts null, assigning null before
                        // anything else writes nothing, while assigning "" saves an empty body.
                        SettingsHelper.SaveSetting("invoiceemailbody", value, dc);
                        _emailBody = value;
                    }
                }
            }

            /// <summary>
            /// Starts false; its key "enableinvoicerunscheduling" follows the property name in
            /// lower case.
            /// </summary>
            public bool EnableInvoiceRunScheduling
            {
                get {
                    return _enableInvoiceRunScheduling;
                }
                set {
                    if (value != _enableInvoiceRunScheduling)
                    {
                        SettingsHelper.SaveSetting("enableinvoicerunscheduling", value.ToString(), dc);
                        _enableInvoiceRunScheduling = value;
                    }
                }
            }

            public bool EmailAsPlainText
            {
                get {
                    return _emailAsPlainText;
                }
                set {
                    if (value != _emailAsPlainText)
                    {
                        // The key "invoiceemailsendasplaintext" adds "send" that the property name
                        // lacks; only this exact text addresses the entry.
                        SettingsHelper.SaveSetting("invoiceemailsendasplaintext", value.ToString(), dc);
                        _emailAsPlainText = value;
                    }
                }
            }

            public bool InvoiceEmailFromAddressUseUsersEmail
            {
                get {
                    return _invoiceEmailFromAddressUseUsersEmail;
                }
                set {
                    if (value != _invoiceEmailFromAddressUseUsersEmail)
                    {
                        // The key text is used exactly as written. Any respelling would save to a
                        // different entry.
                        SettingsHelper.SaveSetting("invoiceemailfromaddressuseuserseamil", value.ToString(), dc);
                        _invoiceEmailFromAddressUseUsersEmail = value;
                    }
                }
            }

            public string InvoiceEmailFromAddress
            {
                get {
                    return _invoiceEmailFromAddress;
                }
                set {
                    if (value != _invoiceEmailFromAddress)
                    {
                        // value.ToString() throws on null. With the field still null, assigning
                        // null writes nothing and never reaches this line. Assigning null over an
                        // address that is already set throws here before saving.
                        SettingsHelper.SaveSetting("invoiceemailfromaddress", value.ToString(), dc);
                        _invoiceEmailFromAddress = value;
                    }
                }
            }


            public string AdvanceMessage
            {
                get {
                    return _advanceMessage;
                }
                set {
                    if (value != _advanceMessage)
                    {
                        // Saved as given, without ToString, so null reaches SaveSetting unchanged.
                        // The footer and overweight description setters below behave the same way.
                        SettingsHelper.SaveSetting("invoiceadvancemessage", value, dc);
                        _advanceMessage = value;
                    }
                }
            }

            public string FooterMessage
            {
                get {
                    return _footerMessage;
                }
                set {
                    if (value != _footerMessage)
                    {
                        // Same pass-through as AdvanceMessage, saved under "invoicefootermessage".
                        SettingsHelper.SaveSetting("invoicefootermessage", value, dc);
                        _footerMessage = value;
                    }
                }
            }

            public string InvoiceTradeOverweightDescription
            {
                get {
                    return _invoiceTradeOverweightDescription;
                }
                set {
                    if (value != _invoiceTradeOverweightDescription)
                    {
                        // Saved under "invoicetradeoverweightdescription"; like the messages
                        // above, the text is passed with no trimming or checks.
                        SettingsHelper.SaveSetting("invoicetradeoverweightdescription", value, dc);
                        _invoiceTradeOverweightDescription = value;
                    }
                }
            }

            /// <summary>
            /// Starts false and is saved under "invoiceemailrangeemptydate" only when changed.
            /// </summary>
            public bool EmailRangeEmptyDate
            {
                get {
                    return _emailRangeEmptyDate;
                }
                set {
                    if (value != _emailRangeEmptyDate)
                    {
                        SettingsHelper.SaveSetting("invoiceemailrangeemptydate", value.ToString(), dc);
                        _emailRangeEmptyDate = value;
                    }
                }
            }

            public int? TemplateId
            {
                get {
                    return _templateId;
                }
                set {
                    // Lifted int? comparison: with null held, assigning 3 is a change and saves
                    // "3"; assigning 3 again writes nothing.
                    if (value != _templateId)
                    {
                        // Nullable<int>.ToString() returns an empty string when there is no value.
                        // Clearing the template therefore saves "" and does not throw.
                        SettingsHelper.SaveSetting("invoicetemplateid", value.ToString(), dc);
                        _templateId = value;
                    }
                }
            }

            public decimal? DefaultVatRate
            {
                get {
                    return _defaultVatRate;
                }
                set {
                    // Decimal equality ignores scale, so changing 20.0m to 20.00m compares equal
                    // and writes nothing.
                    if (value != _defaultVatRate)
                    {
                        // decimal.ToString() uses the current culture and keeps trailing zeros.
                        // For example, 17.5m is saved as "17.5" or "17,5" depending on the decimal
                        // separator, and 20.00m as "20.00". A null rate is saved as "".
                        SettingsHelper.SaveSetting("invoicedefaultvatrate", value.ToString(), dc);
                        _defaultVatRate = value;
                    }
                }
            }

            /// <summary>
            /// Starts false; held apart from DefaultVatRate, so switching it changes only the
            /// "invoiceusevatcode" entry.
            /// </summary>
            public bool UseVatCode
            {
                get {
                    return _useVatCode;
                }
                set {
                    if (value != _useVatCode)
                    {
                        SettingsHelper.SaveSetting("invoiceusevatcode", value.ToString(), dc);
                        _useVatCode = value;
                    }
                }
            }

            /// <summary>
            /// Starts at 0 and accepts any int, negatives included; no range is applied here, so
            /// the value is saved as given.
            /// </summary>
            public int VatDecimalPlaces
            {
                get {
                    return _vatDecimalPlaces;
                }
                set {
                    // Assigning 2 over the starting 0 saves "2"; assigning 2 again writes nothing.
                    if (value != _vatDecimalPlaces)
                    {
                        SettingsHelper.SaveSetting("invoicevatdecimalplaces", value.ToString(), dc);
                        _vatDecimalPlaces = value;
                    }
                }
            }
        }
        #endregion

    }
}
