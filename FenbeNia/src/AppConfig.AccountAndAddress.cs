/*
 * Holds settings for suppliers, outlets, postcode lookup, support contact, user options, accounts,
 * the AdobeSignObject group and addresses, as nested partial classes of AppConfig. Nearly every
 * property follows one pattern: the getter returns a private or public backing field, and the
 * setter turns the new value into text and passes it to SettingsHelper.SaveSetting under a fixed
 * lower-case key before storing it in the field. Most setters skip the save when the value is
 * unchanged, but the SuppliersObject setters save on every assignment. Each property has its own
 * key string, so changing one setting never writes another.
 */
using System;

namespace FenbeNia
{
    public partial class AppConfig
    {
        /// <summary>
        /// Class Specific to Supplier Settings
        /// </summary>
        public partial class SuppliersObject
        {
            /// <summary>
            /// Six label texts, "Ref 1" to "Ref 6". These are plain public fields with no property,
            /// so assigning them only changes the in-memory text and does not call SaveSetting.
            /// </summary>
            public string _ref1Name = "Ref 1";
            public string _ref2Name = "Ref 2";
            public string _ref3Name = "Ref 3";
            public string _ref4Name = "Ref 4";
            public string _ref5Name = "Ref 5";
            public string _ref6Name = "Ref 6";
            /// <summary>
            /// A public flag with no matching property in this class, so writes to it go straight
            /// to the field and no save is made for them.
            /// </summary>
            public bool _enablegrouplookup = false;
            /// <summary>
            /// The backing field is public, so code can assign it directly and skip the SaveSetting
            /// call that the SupplierDefaultToSelfBill setter makes.
            /// </summary>
            public bool _supplierDefaultToSelfBill = false;
            /// <summary>
            /// Gets or sets a value indicating whether is supplier default to self bill in a count chit
            /// </summary>
            public bool SupplierDefaultToSelfBill
            {
                get { return _supplierDefaultToSelfBill; }
                set
                {
                    // Unlike most setters in this file, there is no check for an unchanged value,
                    // so assigning true while it is already true still calls SaveSetting with
                    // "True". The save runs before the field is assigned, so if SaveSetting
                    // throws, the getter keeps returning the old value.
                    SettingsHelper.SaveSetting("supplierdefaulttoselfbill", value.ToString(), dc);
                    _supplierDefaultToSelfBill = value;
                }
            }
            public bool _supplierDefaultToCreateSelfBillInvoices = false;
            /// <summary>
            /// Gets or sets a value indicating whether is supplier default to create self bill invoice in a count chit
            /// </summary>
            public bool SupplierDefaultToCreateSelfBillInvoices
            {
                get { return _supplierDefaultToCreateSelfBillInvoices; }
                set
                {
                    // Same save-then-assign order with no change check. A bool is written as
                    // "True" or "False" through ToString, so the stored text never depends on
                    // culture.
                    SettingsHelper.SaveSetting("supplierdefaulttocreateselfbillinvoices", value.ToString(), dc);
                    _supplierDefaultToCreateSelfBillInvoices = value;
                }
            }
            /// <summary>
            /// This key, "supplierenablepostcodelookup", is separate from the
            /// "postcodelookupenabled" key written by PostcodeLookupObject.Enabled. The two flags
            /// can therefore hold different values, and setting one leaves the other as it was.
            /// </summary>
            public bool _enablePostcodeLookup = false;
            public bool EnablePostcodeLookup
            {
                get { return _enablePostcodeLookup; }
                set
                {
                    // Again saved on every assignment, whether or not the value changed.
                    SettingsHelper.SaveSetting("supplierenablepostcodelookup", value.ToString(), dc);
                    _enablePostcodeLookup = value;
                }
            }
        }
        public partial class OutletsObject
        {
            /// <summary>
            /// Outlet external reference labels start as empty strings, so the getter returns ""
            /// until a setter assigns a value.
            /// </summary>
            private string _outletExtRef1Name = "";
            public string OutletExtRef1Name
            {
                get { return _outletExtRef1Name; }
                set
                {
                    // String != compares the characters exactly, case included. Setting "Area"
                    // when the field holds "area" counts as a change and is saved, while assigning
                    // the same text saves nothing. A null value differs from the initial "", so it
                    // reaches value.ToString() and throws NullReferenceException before anything
                    // is saved or assigned.
                    if (value != _outletExtRef1Name)
                    {
                        // The save comes first and the field is updated only after it, so a
                        // failing SaveSetting leaves the old label in place.
                        SettingsHelper.SaveSetting("outletextref1name", value.ToString(), dc);
                        _outletExtRef1Name = value;
                    }
                }
            }
            private string _outletExtRef2Name = "";
            public string OutletExtRef2Name
            {
                get { return _outletExtRef2Name; }
                set
                {
                    // Same guard and order as OutletExtRef1Name, written under key
                    // "outletextref2name".
                    if (value != _outletExtRef2Name)
                    {
                        SettingsHelper.SaveSetting("outletextref2name", value.ToString(), dc);
                        _outletExtRef2Name = value;
                    }
                }
            }
            private string _outletExtRef3Name = "";
            public string OutletExtRef3Name
            {
                get { return _outletExtRef3Name; }
                set
                {
                    // Same pattern again, under key "outletextref3name". The three labels are
                    // independent, so renaming one never touches the others.
                    if (value != _outletExtRef3Name)
                    {
                        SettingsHelper.SaveSetting("outletextref3name", value.ToString(), dc);
                        _outletExtRef3Name = value;
                    }
                }
            }
        }

        public partial class PostcodeLookupObject
        {
            /// <summary>
            /// Lookup is off until Enabled is assigned true. Assigning false to a fresh object does
            /// nothing, because the guard sees no change.
            /// </summary>
            private bool _enabled = false;
            public bool Enabled
            {
                get { return _enabled; }
                set
                {
                    // Only a real change reaches SaveSetting. For example, going from false to
                    // true writes "True" under "postcodelookupenabled".
                    if (value != _enabled)
                    {
                        SettingsHelper.SaveSetting("postcodelookupenabled", value.ToString(), dc);
                        _enabled = value;
                    }
                }
            }
            /// <summary>
            /// This stays SimplyPostcode until a different lookup type is assigned.
            /// </summary>
            private Zalronia.Core.PostcodeLookupType _lookupType = Zalronia.Core.PostcodeLookupType.SimplyPostcode;

            public Zalronia.Core.PostcodeLookupType Type
            {
                get { return _lookupType; }
                set
                {
                    if (value != _lookupType)
                    {
                        // Enum ToString() gives the member name, so the type is stored as text
                        // such as "SimplyPostcode" and not as its number.
                        SettingsHelper.SaveSetting("postcodelookuptype", value.ToString(), dc);
                        _lookupType = value;
                    }
                }
            }
            /// <summary>
            /// Free-text sub-type for the lookup. It starts empty and is kept separate from the
            /// Type enum above.
            /// </summary>
            private string _SimplyPostcodeType = "";

            public string SimplyPostcodeType
            {
                get { return _SimplyPostcodeType; }
                set
                {
                    if (value != _SimplyPostcodeType)
                    {
                        // Here the value is passed to SaveSetting as it is, without ToString. A
                        // null value therefore does not throw in this setter: it goes to
                        // SaveSetting and then becomes the field value.
                        SettingsHelper.SaveSetting("simplypostcodetype", value, dc);
                        _SimplyPostcodeType = value;
                    }
                }
            }

            /// <summary>
            /// Key, Url and Password are saved under keys that begin with "simplypostcode" whatever
            /// Type is set to. Changing Type does not clear or rename them.
            /// </summary>
            private string _key = "";

            public string Key
            {
                get { return _key; }
                set
                {
                    // Same pass-through as SimplyPostcodeType. The text is compared exactly, so
                    // leading or trailing spaces count as a different key and trigger a save.
                    if (value != _key)
                    {
                        SettingsHelper.SaveSetting("simplypostcodedatakey", value, dc);
                        _key = value;
                    }
                }
            }

            private string _url = "";

            public string Url
            {
                get { return _url; }
                set
                {
                    // Compared and saved as raw text. Unlike AdobeSignObject.OAuthUrl, no trailing
                    // slash is trimmed here, so the getter returns exactly what was set.
                    if (value != _url)
                    {
                        SettingsHelper.SaveSetting("simplypostcodeurl", value, dc);
                        _url = value;
                    }
                }
            }

            private string _password = "";

            public string Password
            {
                get { return _password; }
                set
                {
                    // The text is saved under "simplypostcodepassword" only when it differs from
                    // the current field. The getter returns it unchanged.
                    if (value != _password)
                    {
                        SettingsHelper.SaveSetting("simplypostcodepassword", value, dc);
                        _password = value;
                    }
                }
            }
        }

        public partial class SupportObject
        {
            /// <summary>
            /// Starts as true, so the first assignment of true is a no-op. Only assigning false
            /// saves anything, writing "False" under "supportenable".
            /// </summary>
            private bool _enable = true;
            public bool Enable
            {
                get { return _enable; }
                set
                {
                    if (value != _enable)
                    {
                        SettingsHelper.SaveSetting("supportenable", value.ToString(), dc);
                        _enable = value;
                    }
                }
            }
            private string _supportEmailAddress = "";
            public string EmailAddress
            {
                get { return _supportEmailAddress; }
                set
                {
                    // Exact string comparison guards the save. A null value differs from the
                    // initial "" and throws at value.ToString() before the field changes.
                    if (value != _supportEmailAddress)
                    {
                        SettingsHelper.SaveSetting("supportemailaddress", value.ToString(), dc);
                        _supportEmailAddress = value;
                    }
                }
            }
            private string _supportEmailAddressInternal = "";
            public string EmailAddressInternal
            {
                get { return _supportEmailAddressInternal; }
                set
                {
                    // Kept under its own key, "supportemailaddressinternal", so it can differ from
                    // EmailAddress. Setting one never updates the other.
                    if (value != _supportEmailAddressInternal)
                    {
                        SettingsHelper.SaveSetting("supportemailaddressinternal", value.ToString(), dc);
                        _supportEmailAddressInternal = value;
                    }
                }
            }
            /// <summary>
            /// Off by default. Turning it on writes "True" under
            /// "supportsendemailsfromappserviceonfail".
            /// </summary>
            private bool _sendEmailsFromAppServiceOnFail = false;
            public bool SendEmailsFromAppServiceOnFail
            {
                get { return _sendEmailsFromAppServiceOnFail; }
                set
                {
                    if (value != _sendEmailsFromAppServiceOnFail)
                    {
                        SettingsHelper.SaveSetting("supportsendemailsfromappserviceonfail", value.ToString(), dc);
                        _sendEmailsFromAppServiceOnFail = value;
                    }
                }
            }
            private string _supportPostAddress = "";
            public string PostAddress
            {
                get { return _supportPostAddress; }
                set
                {
                    // Same pattern as the other support strings. Whatever text is given, line
                    // breaks included, is passed to SaveSetting as one value.
                    if (value != _supportPostAddress)
                    {
                        SettingsHelper.SaveSetting("supportpostaddress", value.ToString(), dc);
                        _supportPostAddress = value;
                    }
                }
            }
            private string _supportPhone = "";
            public string Phone
            {
                get { return _supportPhone; }
                set
                {
                    // The phone number is kept as text, so a value such as "0123 456" is compared
                    // and saved character for character, with no reformatting.
                    if (value != _supportPhone)
                    {
                        SettingsHelper.SaveSetting("supportphone", value.ToString(), dc);
                        _supportPhone = value;
                    }
                }
            }
        }
        public partial class ActiveUsersObject
        {
            /// <summary>
            /// UserSetting5 is text, UserSetting4 is a flag, and UserSetting1 to UserSetting3 are
            /// integers. Each is saved under its own "usersettingN" key, and only when its value
            /// changes.
            /// </summary>
            private string _userSetting5 = "";
            public string UserSetting5
            {
                get { return _userSetting5; }
                set
                {
                    if (value != _userSetting5)
                    {
                        SettingsHelper.SaveSetting("usersetting5", value.ToString(), dc);
                        _userSetting5 = value;
                    }
                }
            }
            private bool _userSetting4 = false;
            public bool UserSetting4
            {
                get { return _userSetting4; }
                set
                {
                    // The bool is written as "True" or "False". Assigning false to a fresh object
                    // saves nothing, because false is the default.
                    if (value != _userSetting4)
                    {
                        SettingsHelper.SaveSetting("usersetting4", value.ToString(), dc);
                        _userSetting4 = value;
                    }
                }
            }
            private int _userSetting1 = 0;
            public int UserSetting1
            {
                get { return _userSetting1; }
                set
                {
                    // An int is turned into text with ToString. For example, 12 is saved as "12".
                    // An initial 0 means assigning 0 saves nothing.
                    if (value != _userSetting1)
                    {
                        SettingsHelper.SaveSetting("usersetting1", value.ToString(), dc);
                        _userSetting1 = value;
                    }
                }
            }
            private int _userSetting2 = 0;
            public int UserSetting2
            {
                get { return _userSetting2; }
                set
                {
                    if (value != _userSetting2)
                    {
                        SettingsHelper.SaveSetting("usersetting2", value.ToString(), dc);
                        _userSetting2 = value;
                    }
                }
            }
            /// <summary>
            /// Starts at -3, not 0. On a fresh object, assigning -3 saves nothing, while assigning
            /// 0 counts as a change and saves "0" under "usersetting3".
            /// </summary>
            private int _userSetting3 = -3;
            public int UserSetting3
            {
                get { return _userSetting3; }
                set
                {
                    if (value != _userSetting3)
                    {
                        SettingsHelper.SaveSetting("usersetting3", value.ToString(), dc);
                        _userSetting3 = value;
                    }
                }
            }
        }
        public partial class AccountObject
        {
            /// <summary>
            /// Account display and validation flags. Their defaults are mixed: ShowPrimaryAddress,
            /// AccountContactButtonVisible, ShowTradeStats, ShowMainContactDetail,
            /// ShowTransactionDataGrid and DefaultShowAddressPricesInPricesTable start true, and
            /// the other flags start false. A setter only saves when the new value differs from the
            /// current one.
            /// </summary>
            private bool _showPrimaryAddress = true;
            public bool ShowPrimaryAddress
            {
                get { return _showPrimaryAddress; }
                set
                {
                    if (value != _showPrimaryAddress)
                    {
                        SettingsHelper.SaveSetting("accshowprimaryaddress", value.ToString(), dc);
                        _showPrimaryAddress = value;
                    }
                }
            }
            private bool _showNomAndRefFields = false;

            public bool ShowNomAndRefFields
            {
                get { return _showNomAndRefFields; }
                set
                {
                    // The key is "accnomreffields", which does not follow the property name.
                    // SaveSetting receives exactly this text, so editing it would write the flag
                    // under a different key.
                    if (value != _showNomAndRefFields)
                    {
                        SettingsHelper.SaveSetting("accnomreffields", value.ToString(), dc);
                        _showNomAndRefFields = value;
                    }
                }
            }

            private bool _showNotesOnOrder = false;

            public bool ShowNotesOnOrder
            {
                get { return _showNotesOnOrder; }
                set
                {
                    // The account-level notes flags use "accshownotes..." keys. The AddressObject
                    // flags with the same names use "addressshownotes..." keys, so the two sets
                    // stay independent.
                    if (value != _showNotesOnOrder)
                    {
                        SettingsHelper.SaveSetting("accshownotesonorder", value.ToString(), dc);
                        _showNotesOnOrder = value;
                    }
                }
            }

            private bool _showNotesOnAcc = false;

            public bool ShowNotesOnAcc
            {
                get { return _showNotesOnAcc; }
                set
                {
                    if (value != _showNotesOnAcc)
                    {
                        SettingsHelper.SaveSetting("accshownotesonacc", value.ToString(), dc);
                        _showNotesOnAcc = value;
                    }
                }
            }

            private bool _showNotesOnQuote = false;

            public bool ShowNotesOnQuote
            {
                get { return _showNotesOnQuote; }
                set
                {
                    if (value != _showNotesOnQuote)
                    {
                        SettingsHelper.SaveSetting("accshownotesonquote", value.ToString(), dc);
                        _showNotesOnQuote = value;
                    }
                }
            }

            private bool _hideOutstandingBalance = false;
            public bool HideOutstandingBalance
            {
                get { return _hideOutstandingBalance; }
                set
                {
                    // Off by default. Turning it on saves "True" under
                    // "acchideoutstandingbalance".
                    if (value != _hideOutstandingBalance)
                    {
                        SettingsHelper.SaveSetting("acchideoutstandingbalance", value.ToString(), dc);
                        _hideOutstandingBalance = value;
                    }
                }
            }
            private bool _popSearchShowName = false;

            public bool PopSearchShowName
            {
                get { return _popSearchShowName; }
                set
                {
                    if (value != _popSearchShowName)
                    {
                        SettingsHelper.SaveSetting("accpopsearchshowname", value.ToString(), dc);
                        _popSearchShowName = value;
                    }
                }
            }

            private bool _propogateLiveStatusDown = false;

            public bool PropogateLiveStatusDown
            {
                get { return _propogateLiveStatusDown; }
                set
                {
                    if (value != _propogateLiveStatusDown)
                    {
                        SettingsHelper.SaveSetting("accpropogatelivestatusdowntoaddress", value.ToString(), dc);
                        _propogateLiveStatusDown = value;
                    }
                }
            }

            /// <summary>
            /// This key has no "acc" prefix, unlike most account settings. It is saved as
            /// "salesreprequiredonaccount".
            /// </summary>
            private bool _salesRepRequiredOnAccount = false;
            public bool SalesRepRequiredOnAccount
            {
                get { return _salesRepRequiredOnAccount; }
                set
                {
                    if (value != _salesRepRequiredOnAccount)
                    {
                        SettingsHelper.SaveSetting("salesreprequiredonaccount", value.ToString(), dc);
                        _salesRepRequiredOnAccount = value;
                    }
                }
            }

            /// <summary>
            /// Uses the "account_" prefix, the same as the reference-name keys further down, rather
            /// than "acc".
            /// </summary>
            private bool _customerSegmentRequired = false;
            public bool CustomerSegmentRequired
            {
                get { return _customerSegmentRequired; }
                set
                {
                    if (value != _customerSegmentRequired)
                    {
                        SettingsHelper.SaveSetting("account_customersegmentrequired", value.ToString(), dc);
                        _customerSegmentRequired = value;
                    }
                }
            }


            /// <summary>
            /// Starts true, so only hiding the button, that is assigning false, causes a save. The
            /// key is "accountaddcontactvisible".
            /// </summary>
            private bool _AccountContactButtonVisible = true;
            public bool AccountContactButtonVisible
            {
                get { return _AccountContactButtonVisible; }
                set
                {
                    if (value != _AccountContactButtonVisible)
                    {
                        SettingsHelper.SaveSetting("accountaddcontactvisible", value.ToString(), dc);
                        _AccountContactButtonVisible = value;
                    }
                }
            }

            /// <summary>
            /// The key spells out "address" in full: "useaddressreiifaddressgroupingl1". The
            /// property name is used as it stands and has no further meaning here.
            /// </summary>
            private bool _UseAddREIIfAddressGroupingL1 = false;
            public bool UseAddREIIfAddressGroupingL1
            {
                get { return _UseAddREIIfAddressGroupingL1; }
                set
                {
                    if (value != _UseAddREIIfAddressGroupingL1)
                    {
                        SettingsHelper.SaveSetting("useaddressreiifaddressgroupingl1", value.ToString(), dc);
                        _UseAddREIIfAddressGroupingL1 = value;
                    }
                }
            }

            /// <summary>
            /// Each of the six contact fields, first name, surname, email, phone, mobile phone and
            /// type, has its own mandatory flag and key. Setting one never changes the others, and
            /// all start false.
            /// </summary>
            private bool _AccountContactFirstNameMandatory = false;
            public bool AccountContactFirstNameMandatory
            {
                get { return _AccountContactFirstNameMandatory; }
                set
                {
                    if (value != _AccountContactFirstNameMandatory)
                    {
                        SettingsHelper.SaveSetting("accountcontactfirstnamemandatory", value.ToString(), dc);
                        _AccountContactFirstNameMandatory = value;
                    }
                }
            }

            private bool _AccountContactSurnameMandatory = false;
            public bool AccountContactSurnameMandatory
            {
                get { return _AccountContactSurnameMandatory; }
                set
                {
                    if (value != _AccountContactSurnameMandatory)
                    {
                        SettingsHelper.SaveSetting("accountcontactsurnamemandatory", value.ToString(), dc);
                        _AccountContactSurnameMandatory = value;
                    }
                }
            }

            private bool _AccountContactEmailMandatory = false;
            public bool AccountContactEmailMandatory
            {
                get { return _AccountContactEmailMandatory; }
                set
                {
                    // Same guard and save order as the other contact flags, under key
                    // "accountcontactemailmandatory".
                    if (value != _AccountContactEmailMandatory)
                    {
                        SettingsHelper.SaveSetting("accountcontactemailmandatory", value.ToString(), dc);
                        _AccountContactEmailMandatory = value;
                    }
                }
            }

            private bool _AccountContactPhoneNoMandatory = false;
            public bool AccountContactPhoneNoMandatory
            {
                get { return _AccountContactPhoneNoMandatory; }
                set
                {
                    if (value != _AccountContactPhoneNoMandatory)
                    {
                        SettingsHelper.SaveSetting("accountcontactphonenomandatory", value.ToString(), dc);
                        _AccountContactPhoneNoMandatory = value;
                    }
                }
            }

            private bool _AccountContactMobPhoneNoMandatory = false;
            public bool AccountContactMobPhoneNoMandatory
            {
                get { return _AccountContactMobPhoneNoMandatory; }
                set
                {
                    // Saved under "accountcontactmobphonenomandatory", which is separate from the
                    // phone flag's "accountcontactphonenomandatory".
                    if (value != _AccountContactMobPhoneNoMandatory)
                    {
                        SettingsHelper.SaveSetting("accountcontactmobphonenomandatory", value.ToString(), dc);
                        _AccountContactMobPhoneNoMandatory = value;
                    }
                }
            }

            private bool _AccountContactTypeMandatory = false;
            public bool AccountContactTypeMandatory
            {
                get { return _AccountContactTypeMandatory; }
                set
                {
                    if (value != _AccountContactTypeMandatory)
                    {
                        SettingsHelper.SaveSetting("accountcontacttypemandatory", value.ToString(), dc);
                        _AccountContactTypeMandatory = value;
                    }
                }
            }
            /// <summary>
            /// Starts true, so hiding trade stats, by assigning false, is the change that gets
            /// saved.
            /// </summary>
            private bool _showTradeStats = true;
            public bool ShowTradeStats
            {
                get { return _showTradeStats; }
                set
                {
                    if (value != _showTradeStats)
                    {
                        SettingsHelper.SaveSetting("accshowtradestats", value.ToString(), dc);
                        _showTradeStats = value;
                    }
                }
            }
            private bool _showMainContactDetail = true;

            public bool ShowMainContactDetail
            {
                get { return _showMainContactDetail; }
                set
                {
                    if (value != _showMainContactDetail)
                    {
                        SettingsHelper.SaveSetting("accshowmaincontactdetail", value.ToString(), dc);
                        _showMainContactDetail = value;
                    }
                }
            }

            private bool _showCustomerSegment = false;

            public bool ShowCustomerSegment
            {
                get { return _showCustomerSegment; }
                set
                {
                    // Display flag for the customer segment. It is independent of
                    // CustomerSegmentRequired, so a segment can be required while hidden, or shown
                    // while optional.
                    if (value != _showCustomerSegment)
                    {
                        SettingsHelper.SaveSetting("accshowcustomersegment", value.ToString(), dc);
                        _showCustomerSegment = value;
                    }
                }
            }

            private bool _showTransactionDataGrid = true;

            public bool ShowTransactionDataGrid
            {
                get { return _showTransactionDataGrid; }
                set
                {
                    if (value != _showTransactionDataGrid)
                    {
                        // Starts true. Assigning false writes "False" under
                        // "accshowtransactiondatagrid".
                        SettingsHelper.SaveSetting("accshowtransactiondatagrid", value.ToString(), dc);
                        _showTransactionDataGrid = value;
                    }
                }
            }

            private bool _showContainerInPricesTable = false;

            /// <summary>
            /// Gets or sets a value indicating whether to show master container in price table
            /// True - Show Master Container in Price table
            /// False - Do not show Master Container in Price table
            /// </summary>
            public bool ShowContainerInPricesTable
            {
                get { return _showContainerInPricesTable; }
                set
                {
                    // Only a change from the current value is saved, under
                    // "accshowcontainerinpricestable".
                    if (value != _showContainerInPricesTable)
                    {
                        SettingsHelper.SaveSetting("accshowcontainerinpricestable", value.ToString(), dc);
                        _showContainerInPricesTable = value;
                    }
                }
            }

            private bool _defaultShowAddressPricesInPricesTable = true;

            /// <summary>
            /// True - Shows the address prices initially on pricing table
            /// False - Shows the account prices initially on pricing table
            /// </summary>
            public bool DefaultShowAddressPricesInPricesTable
            {
                get { return _defaultShowAddressPricesInPricesTable; }
                set
                {
                    // Because the default is true, a fresh object shows address prices first. Only
                    // assigning false, to show account prices first, writes a value.
                    if (value != _defaultShowAddressPricesInPricesTable)
                    {
                        SettingsHelper.SaveSetting("accdefaultshowaddresspricesinpricestable", value.ToString(), dc);
                        _defaultShowAddressPricesInPricesTable = value;
                    }
                }
            }

            private bool _showOnStopPanel = false;

            /// <summary>
            /// True - On Stop Panel
            /// False - Not on Stop Panel
            /// </summary>
            public bool ShowOnStopPanel
            {
                get { return _showOnStopPanel; }
                set
                {
                    if (value != _showOnStopPanel)
                    {
                        // Account key "accshowonstoppanel". The address-level flag of the same
                        // name saves under "addshowonstoppanel", so the two are set separately.
                        SettingsHelper.SaveSetting("accshowonstoppanel", value.ToString(), dc);
                        _showOnStopPanel = value;
                    }
                }
            }

            private bool _stopOrderCreationWhenInactive = false;

            /// <summary>
            /// Off by default. Turning it on saves "True" under "stopordercreationwheninactive".
            /// </summary>
            public bool StopOrderCreationWhenInactive
            {
                get { return _stopOrderCreationWhenInactive; }
                set
                {
                    if (value != _stopOrderCreationWhenInactive)
                    {
                        SettingsHelper.SaveSetting("stopordercreationwheninactive", value.ToString(), dc);
                        _stopOrderCreationWhenInactive = value;
                    }
                }
            }

            /// <summary>
            /// The reference labels start as "Reference 1" to "Reference 4". Setting the default
            /// text again saves nothing, but setting "Reference 1" after another label was stored
            /// is a change and is saved.
            /// </summary>
            private string _reference1Name = "Reference 1";
            public string Reference1Name
            {
                get { return _reference1Name; }
                set
                {
                    if (value != _reference1Name)
                    {
                        // A null label differs from the stored text and throws at value.ToString()
                        // before SaveSetting runs.
                        SettingsHelper.SaveSetting("account_reference1name", value.ToString(), dc);
                        _reference1Name = value;
                    }
                }
            }
            private string _reference2Name = "Reference 2";
            public string Reference2Name
            {
                get { return _reference2Name; }
                set
                {
                    if (value != _reference2Name)
                    {
                        SettingsHelper.SaveSetting("account_reference2name", value.ToString(), dc);
                        _reference2Name = value;
                    }
                }
            }
            private string _reference3Name = "Reference 3";
            public string Reference3Name
            {
                get { return _reference3Name; }
                set
                {
                    if (value != _reference3Name)
                    {
                        SettingsHelper.SaveSetting("account_reference3name", value.ToString(), dc);
                        _reference3Name = value;
                    }
                }
            }
            private string _reference4Name = "Reference 4";
            public string Reference4Name
            {
                get { return _reference4Name; }
                set
                {
                    if (value != _reference4Name)
                    {
                        SettingsHelper.SaveSetting("account_reference4name", value.ToString(), dc);
                        _reference4Name = value;
                    }
                }
            }
        }

        public partial class AdobeSignObject
        {
            private string _oAuthUrl = "";
            public string OAuthUrl
            {
                // The getter removes one trailing "/" from the stored URL. Stored "a/b/" is
                // returned as "a/b", and "a/b//" is returned as "a/b/", because only the final
                // character is cut. A lone "/" comes back as "", and null or "" are returned
                // unchanged.
                get { return ((_oAuthUrl != null) && (_oAuthUrl != "") && (_oAuthUrl.LastIndexOf("/") == (_oAuthUrl.Length - 1)) ? _oAuthUrl.Substring(0, _oAuthUrl.Length - 1) : _oAuthUrl); }
                set
                {
                    // The comparison uses the raw field, not the trimmed getter value. With "a/b/"
                    // stored, assigning "a/b" counts as a change and is saved, even though the
                    // getter already returned "a/b".
                    if (value != _oAuthUrl)
                    {
                        // Convert.ToString on a string returns the same string, so null stays
                        // null. Unlike the ToString setters above, a null value is passed on here
                        // without throwing.
                        SettingsHelper.SaveSetting("adobesign_oauthurl", Convert.ToString(value), dc);
                        _oAuthUrl = value;
                    }
                }
            }
            private string _clientId = "";
            public string ClientId
            {
                get { return _clientId; }
                set
                {
                    // Same guard and Convert.ToString pass-through, under key
                    // "adobesign_clientid".
                    if (value != _clientId)
                    {
                        SettingsHelper.SaveSetting("adobesign_clientid", Convert.ToString(value), dc);
                        _clientId = value;
                    }
                }
            }
            private string _clientSecret = "";
            public string ClientSecret
            {
                get { return _clientSecret; }
                set
                {
                    // The secret text is compared and saved as given, and the getter returns it
                    // unchanged.
                    if (value != _clientSecret)
                    {
                        SettingsHelper.SaveSetting("adobesign_clientsecret", Convert.ToString(value), dc);
                        _clientSecret = value;
                    }
                }
            }
            private string _scope = "";
            public string Scope
            {
                get { return _scope; }
                set
                {
                    if (value != _scope)
                    {
                        // Scope is kept as one string. Any separators inside it are saved exactly
                        // as supplied.
                        SettingsHelper.SaveSetting("adobesign_scope", Convert.ToString(value), dc);
                        _scope = value;
                    }
                }
            }
            private string _redirectUrl = "";
            public string RedirectUrl
            {
                get { return _redirectUrl; }
                set
                {
                    if (value != _redirectUrl)
                    {
                        // Unlike OAuthUrl, RedirectUrl has no trailing-slash trim, so "x/" and "x"
                        // are different stored values.
                        SettingsHelper.SaveSetting("adobesign_redirecturl", Convert.ToString(value), dc);
                        _redirectUrl = value;
                    }
                }
            }
            private string _integrationKey = "";
            public string IntegrationKey
            {
                get { return _integrationKey; }
                set
                {
                    if (value != _integrationKey)
                    {
                        SettingsHelper.SaveSetting("adobesign_integrationkey", Convert.ToString(value), dc);
                        _integrationKey = value;
                    }
                }
            }
            /// <summary>
            /// Kept as text with a default of "24". Nothing here parses it as a number, so any
            /// string, digits or not, is compared and saved as given.
            /// </summary>
            private string _refreshTokenExpiryInHours = "24";
            public string RefreshTokenExpiryInHours
            {
                get { return _refreshTokenExpiryInHours; }
                set
                {
                    if (value != _refreshTokenExpiryInHours)
                    {
                        SettingsHelper.SaveSetting("adobesign_refreshtokenexpiryinhours", Convert.ToString(value), dc);
                        _refreshTokenExpiryInHours = value;
                    }
                }
            }

            private bool _enableDutyOfCare = false;
            public bool EnableDutyOfCare
            {
                get { return _enableDutyOfCare; }
                set
                {
                    if (value != _enableDutyOfCare)
                    {
                        // For a bool, Convert.ToString gives the same "True" or "False" text as
                        // ToString.
                        SettingsHelper.SaveSetting("adobesign_enabledutyofcare", Convert.ToString(value), dc);
                        _enableDutyOfCare = value;
                    }
                }
            }
            private string _tokenRequestCode = "";
            public string TokenRequestCode
            {
                get { return _tokenRequestCode; }
                set
                {
                    if (value != _tokenRequestCode)
                    {
                        // The request code and the refresh token below are saved under their own
                        // keys whenever they change. Setting one does not clear the other.
                        SettingsHelper.SaveSetting("adobesign_tokenrequestcode", Convert.ToString(value), dc);
                        _tokenRequestCode = value;
                    }
                }
            }
            private string _refreshToken = "";
            public string RefreshToken
            {
                get { return _refreshToken; }
                set
                {
                    if (value != _refreshToken)
                    {
                        // Saved only when the token text differs from the current field, so
                        // assigning the same token twice calls SaveSetting once.
                        SettingsHelper.SaveSetting("adobesign_refreshtoken", Convert.ToString(value), dc);
                        _refreshToken = value;
                    }
                }
            }
            private string _apiUrl = "";
            public string ApiUrl
            {
                get { return _apiUrl; }
                set
                {
                    if (value != _apiUrl)
                    {
                        // ApiUrl is stored and returned as given, with no slash trimming.
                        SettingsHelper.SaveSetting("adobesign_apiurl", Convert.ToString(value), dc);
                        _apiUrl = value;
                    }
                }
            }
        }
        public partial class AddressObject
        {
            /// <summary>
            /// Return or Set the setting for showing the external ref fields
            /// </summary>
            public bool ShowExtRefFields
            {
                get { return _showExtRefFields; }
                set
                {
                    // AddressObject properties follow the same compare, save, then assign pattern.
                    // Assigning an unchanged value makes no SaveSetting call.
                    if (value != _showExtRefFields)
                    {
                        SettingsHelper.SaveSetting("addshowexternalreffields", value.ToString(), dc);
                        _showExtRefFields = value;
                    }
                }
            }
            /// <summary>
            ///  Return or Set the setting for AutoIncrementExtRef1Field
            /// </summary>
            public bool AutoIncrementExtRef1Field
            {
                get { return _autoIncrementExtRef1Field; }
                set
                {
                    if (value != _autoIncrementExtRef1Field)
                    {
                        // SaveSetting receives the key spelled "addautoincrmentextref1field". The
                        // last-value setting below uses the same "addautoincrment" spelling, and
                        // changing either text would change the key that is written.
                        SettingsHelper.SaveSetting("addautoincrmentextref1field", value.ToString(), dc);
                        _autoIncrementExtRef1Field = value;
                    }
                }
            }
            /// <summary>
            /// Return or Set the setting for the AutoIncrementExtRef1LastValue
            /// </summary>
            public string AutoIncrementExtRef1LastValue
            {
                get { return _autoIncrementExtRef1LastValue; }
                set
                {
                    // This setter only records the text it is given. It does no incrementing. A
                    // null value that differs from the field throws at value.ToString() before the
                    // save.
                    if (value != _autoIncrementExtRef1LastValue)
                    {
                        SettingsHelper.SaveSetting("addautoincrmentextref1lastvalue", value.ToString(), dc);
                        _autoIncrementExtRef1LastValue = value;
                    }
                }
            }

            public bool AddressContactButtonVisible
            {
                get { return _AddressContactButtonVisible; }
                set
                {
                    if (value != _AddressContactButtonVisible)
                    {
                        // Address-level counterpart of AccountObject.AccountContactButtonVisible,
                        // with its own key, "addressaddcontactvisible".
                        SettingsHelper.SaveSetting("addressaddcontactvisible", value.ToString(), dc);
                        _AddressContactButtonVisible = value;
                    }
                }
            }

            public bool UseDefaultOrderNo
            {
                get { return _useDefaultOrderNo; }
                set
                {
                    if (value != _useDefaultOrderNo)
                    {
                        // Compared first, so only a real change saves "True" or "False" under
                        // "addusedefaultorderno".
                        SettingsHelper.SaveSetting("addusedefaultorderno", value.ToString(), dc);
                        _useDefaultOrderNo = value;
                    }
                }
            }

            public bool EnableAutoComplete
            {
                get { return _addressEnableAutoComplete; }
                set
                {
                    if (value != _addressEnableAutoComplete)
                    {
                        SettingsHelper.SaveSetting("addenableautocomplete", value.ToString(), dc);
                        _addressEnableAutoComplete = value;
                    }
                }
            }

            public bool IncludeExtRef1InSearch
            {
                get { return _addressIncludeExtRef1InSearch; }
                set
                {
                    if (value != _addressIncludeExtRef1InSearch)
                    {
                        // Saved under "addincludeextref1insearch". It is separate from
                        // ShowExtRefFields, so a reference can be searchable while its fields are
                        // hidden.
                        SettingsHelper.SaveSetting("addincludeextref1insearch", value.ToString(), dc);
                        _addressIncludeExtRef1InSearch = value;
                    }
                }
            }

            public bool ShowNotesOnQuote
            {
                get { return _showNotesOnQuote; }
                set
                {
                    if (value != _showNotesOnQuote)
                    {
                        // Address key "addressshownotesonquote", not the account's
                        // "accshownotesonquote". The two quote flags are set independently.
                        SettingsHelper.SaveSetting("addressshownotesonquote", value.ToString(), dc);
                        _showNotesOnQuote = value;
                    }
                }
            }
            public bool ShowNotesOnOrder
            {
                get { return _showNotesOnOrder; }
                set
                {
                    if (value != _showNotesOnOrder)
                    {
                        SettingsHelper.SaveSetting("addressshownotesonorder", value.ToString(), dc);
                        _showNotesOnOrder = value;
                    }
                }
            }

            public bool ShowAccNoInSearchRes
            {
                get { return _showAccNoInSearchRes; }
                set
                {
                    if (value != _showAccNoInSearchRes)
                    {
                        // This key and the next two, "showpricebands" and "enablesitespend", carry
                        // no "add" or "address" prefix.
                        SettingsHelper.SaveSetting("showaccnoinsearchres", value.ToString(), dc);
                        _showAccNoInSearchRes = value;
                    }
                }
            }

            public bool ShowPriceBands
            {
                get { return _showPriceBands; }
                set
                {
                    if (value != _showPriceBands)
                    {
                        SettingsHelper.SaveSetting("showpricebands", value.ToString(), dc);
                        _showPriceBands = value;
                    }
                }
            }

            public bool EnableSiteSpend
            {
                get { return _enableSiteSpend; }
                set
                {
                    if (value != _enableSiteSpend)
                    {
                        SettingsHelper.SaveSetting("enablesitespend", value.ToString(), dc);
                        _enableSiteSpend = value;
                    }
                }
            }

            public bool EnablePinnedImages
            {
                get { return _enablePinnedImages; }
                set
                {
                    if (value != _enablePinnedImages)
                    {
                        // Saved under "addressenablepinnedimages" when the flag changes.
                        SettingsHelper.SaveSetting("addressenablepinnedimages", value.ToString(), dc);
                        _enablePinnedImages = value;
                    }
                }
            }

            public bool DefaultPriceActive
            {
                get { return _defaultPriceActive; }
                set
                {
                    if (value != _defaultPriceActive)
                    {
                        // Same guard and save order, under "addressdefaultpriceactive".
                        SettingsHelper.SaveSetting("addressdefaultpriceactive", value.ToString(), dc);
                        _defaultPriceActive = value;
                    }
                }
            }

            public bool HidePriceCreateOrderWhenAddressNotLive
            {
                get { return _hidePriceCreateOrderWhenAddressNotLive; }
                set
                {
                    if (value != _hidePriceCreateOrderWhenAddressNotLive)
                    {
                        // Saved under "addresshidepricecreateorderwhenaddressnotlive". As with
                        // every setter here, the field is updated only after SaveSetting returns.
                        SettingsHelper.SaveSetting("addresshidepricecreateorderwhenaddressnotlive", value.ToString(), dc);
                        _hidePriceCreateOrderWhenAddressNotLive = value;
                    }
                }
            }

            public bool ShowExtraCountyField
            {
                get { return _showExtraCountyField; }
                set
                {
                    if (value != _showExtraCountyField)
                    {
                        SettingsHelper.SaveSetting("addressshowextracountyfield", value.ToString(), dc);
                        _showExtraCountyField = value;
                    }
                }
            }

            public bool SiteAccessTimesRequired
            {
                get { return _siteAccessTimesRequired; }
                set
                {
                    if (value != _siteAccessTimesRequired)
                    {
                        // Stored under "addresssiteaccesstimesrequired". Assigning the current
                        // value makes no call.
                        SettingsHelper.SaveSetting("addresssiteaccesstimesrequired", value.ToString(), dc);
                        _siteAccessTimesRequired = value;
                    }
                }
            }

            /// <summary>
            /// True - On Stop Panel
            /// False - Not on Stop Panel
            /// </summary>
            public bool ShowOnStopPanel
            {
                get { return _showOnStopPanel; }
                set
                {
                    if (value != _showOnStopPanel)
                    {
                        // Address-level stop panel flag, under "addshowonstoppanel", which is
                        // separate from the account-level "accshowonstoppanel".
                        SettingsHelper.SaveSetting("addshowonstoppanel", value.ToString(), dc);
                        _showOnStopPanel = value;
                    }
                }
            }

            public bool IsAddressMandatory
            {
                get { return _IsAddressMandatory; }
                set
                {
                    if (value != _IsAddressMandatory)
                    {
                        // The key matches the property name in lower case, "isaddressmandatory".
                        SettingsHelper.SaveSetting("isaddressmandatory", value.ToString(), dc);
                        _IsAddressMandatory = value;
                    }
                }
            }

            public bool AreaRequired
            {
                get { return _AreaRequired; }
                set
                {
                    if (value != _AreaRequired)
                    {
                        // The key, "isareamandatory", does not follow the property name
                        // AreaRequired. SaveSetting receives this exact text.
                        SettingsHelper.SaveSetting("isareamandatory", value.ToString(), dc);
                        _AreaRequired = value;
                    }
                }
            }
            public bool EnableSiteLevelDOC
            {
                get { return _enableSiteLevelDOC; }
                set
                {
                    if (value != _enableSiteLevelDOC)
                    {
                        // Saved under "enablesiteleveldoc". This is separate from
                        // AdobeSignObject.EnableDutyOfCare, whose key is
                        // "adobesign_enabledutyofcare".
                        SettingsHelper.SaveSetting("enablesiteleveldoc", value.ToString(), dc);
                        _enableSiteLevelDOC = value;
                    }
                }
            }
        }
    }
}
