/*
 * Five nested settings classes of AppConfig are defined here: Solderia, SmartWaste, defaults,
 * orders and product settings. Each one exposes settings as properties over private fields. A
 * getter returns its field. A setter passes the new value's text, a fixed lowercase key and dc to
 * SettingsHelper.SaveSetting, then stores the value in the field. Every setter except the six
 * ExtRef name setters first compares the value with the field and skips both steps when they are
 * equal. The field initializers are the values reported before a field changes, and each key
 * string is what ties a property to its stored entry.
 */
using Zalronia.Core;

namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class SolderiaObject
        {
            /// <summary>
            /// Each field initializer is what the matching property reports until it is assigned.
            /// Each setter here compares with the field and calls SaveSetting only on a difference,
            /// so assigning the current value again costs no write.
            /// </summary>
            private bool _enabled = false;
            private bool _testModeEnabled = false;
            private bool _acceptWaitNLoadAfterDelivery = false;
            private bool _acceptWaitNLoadAfterExchange = false;
            private bool _acceptExchangeAfterService = false;
            private bool _acceptCollectionAfterService = false;
            private bool _acceptOneOffWaitAndLoads = false;
            private bool _enableSendingImages = false;
            private bool _enableSendingPdf = false;
            /// <summary>
            /// The string fields start as empty strings, not null. A getter read before any
            /// assignment returns "", and assigning "" on a fresh object matches the field and
            /// writes nothing.
            /// </summary>
            private string _username = "";
            private string _password = "";
            private string _url = "";
            private string _rejectQueryEmail = "";
            private string _siteContactDefaultEmail = "";
            private string _orderByDefaultEmail = "";
            private string _orderByDefaultTel = "";
            private string _accountCode = "";
            private string _supplierCodeOutletConfigString = "";
            /// <summary>
            /// 15 is reported until the property is assigned. No unit is fixed in this class.
            /// </summary>
            private int _apiCycleInterval = 15;

            /// <summary>
            /// Trace on a fresh object: the field is false. Assigning true finds a difference,
            /// writes "True" under solderia_acceptcollectionafterservice and sets the field. A
            /// second assignment of true finds no difference and does nothing.
            /// </summary>
            public bool AcceptCollectionAfterService
            {
                get { return _acceptCollectionAfterService; }
                set
                {
                    if (value != _acceptCollectionAfterService)
                    {
                        // The store write comes before the field update. If SaveSetting throws,
                        // the field keeps its old value, so memory never runs ahead of the store.
                        // bool.ToString() writes "True" or "False".
                        SettingsHelper.SaveSetting("solderia_acceptcollectionafterservice", value.ToString(), dc);
                        _acceptCollectionAfterService = value;
                    }
                }
            }

            /// <summary>
            /// Assigning false on a fresh object matches the initial false, so that assignment
            /// writes nothing. The first SaveSetting call for this key comes only when the flag
            /// first becomes true.
            /// </summary>
            public bool AcceptOneOffWaitAndLoads
            {
                get { return _acceptOneOffWaitAndLoads; }
                set
                {
                    if (value != _acceptOneOffWaitAndLoads)
                    {
                        SettingsHelper.SaveSetting("solderia_acceptoneoffwaitandloads", value.ToString(), dc);
                        _acceptOneOffWaitAndLoads = value;
                    }
                }
            }

            /// <summary>
            /// This flag is independent of EnableSendingPdf. Each has its own key, and neither
            /// setter reads or changes the other, so images and PDF can be switched on in any
            /// combination.
            /// </summary>
            public bool EnableSendingImages
            {
                get { return _enableSendingImages; }
                set
                {
                    if (value != _enableSendingImages)
                    {
                        SettingsHelper.SaveSetting("solderia_enablesendingimages", value.ToString(), dc);
                        _enableSendingImages = value;
                    }
                }
            }

            /// <summary>
            /// Turning the flag on and then off again causes two writes, "True" and then "False",
            /// because each assignment differs from the field at that moment.
            /// </summary>
            public bool EnableSendingPdf
            {
                get { return _enableSendingPdf; }
                set
                {
                    if (value != _enableSendingPdf)
                    {
                        SettingsHelper.SaveSetting("solderia_enablesendingpdf", value.ToString(), dc);
                        _enableSendingPdf = value;
                    }
                }
            }

            /// <summary>
            /// Trace: assigning "" on a fresh object matches the field and writes nothing.
            /// Assigning "abc" writes "abc". Assigning "abc" again is skipped.
            /// </summary>
            public string Username
            {
                get { return _username; }
                set
                {
                    if (value != _username)
                    {
                        // For strings, != compares by ordinal value, so a change of case alone
                        // triggers a save. A null value differs from any string and then throws in
                        // ToString(), so neither the store nor the field changes.
                        SettingsHelper.SaveSetting("solderia_username", value.ToString(), dc);
                        _username = value;
                    }
                }
            }

            /// <summary>
            /// Username, Password and Url are saved under separate keys by separate calls.
            /// Assigning all three makes up to three SaveSetting calls, and if a later call throws,
            /// the earlier ones have already been made.
            /// </summary>
            public string Password
            {
                get { return _password; }
                set
                {
                    if (value != _password)
                    {
                        // The value goes through the same SaveSetting path and ToString() format
                        // as every other setting in this class. Nothing here transforms it.
                        SettingsHelper.SaveSetting("solderia_password", value.ToString(), dc);
                        _password = value;
                    }
                }
            }

            /// <summary>
            /// Leading or trailing spaces make the text differ, so changing "x" to "x " writes
            /// again even though the two look alike.
            /// </summary>
            public string Url
            {
                get { return _url; }
                set
                {
                    if (value != _url)
                    {
                        // No URL check happens here. Any string that differs from the current one
                        // is saved.
                        SettingsHelper.SaveSetting("solderia_url", value.ToString(), dc);
                        _url = value;
                    }
                }
            }

            /// <summary>
            /// This is free text. An empty string assigned after a non-empty one differs and is
            /// saved as an empty value, not skipped.
            /// </summary>
            public string RejectQueryEmail
            {
                get { return _rejectQueryEmail; }
                set
                {
                    if (value != _rejectQueryEmail)
                    {
                        SettingsHelper.SaveSetting("solderia_rejectqueryemail", value.ToString(), dc);
                        _rejectQueryEmail = value;
                    }
                }
            }

            /// <summary>
            /// This follows the same save-on-difference rule as the other Solderia strings. A null
            /// value differs from the current text and throws in ToString() before the save,
            /// leaving the old address in place.
            /// </summary>
            public string SiteContactDefaultEmail
            {
                get { return _siteContactDefaultEmail; }
                set
                {
                    if (value != _siteContactDefaultEmail)
                    {
                        SettingsHelper.SaveSetting("solderia_sitecontactdefaultemail", value.ToString(), dc);
                        _siteContactDefaultEmail = value;
                    }
                }
            }

            /// <summary>
            /// This is separate from SiteContactDefaultEmail. Both may hold the same address, and
            /// changing one never touches the other's key.
            /// </summary>
            public string OrderByDefaultEmail
            {
                get { return _orderByDefaultEmail; }
                set
                {
                    if (value != _orderByDefaultEmail)
                    {
                        SettingsHelper.SaveSetting("solderia_orderbydefaultemail", value.ToString(), dc);
                        _orderByDefaultEmail = value;
                    }
                }
            }

            /// <summary>
            /// The telephone value is a string, so leading zeros, spaces and symbols are compared
            /// and saved exactly as assigned. "0123" and "123" count as different.
            /// </summary>
            public string OrderByDefaultTel
            {
                get { return _orderByDefaultTel; }
                set
                {
                    if (value != _orderByDefaultTel)
                    {
                        SettingsHelper.SaveSetting("solderia_orderbydefaulttel", value.ToString(), dc);
                        _orderByDefaultTel = value;
                    }
                }
            }

            /// <summary>
            /// The account code is compared as exact text. A change of case alone, such as "ab" to
            /// "AB", causes a save.
            /// </summary>
            public string AccountCode
            {
                get { return _accountCode; }
                set
                {
                    if (value != _accountCode)
                    {
                        SettingsHelper.SaveSetting("solderia_accountcode", value.ToString(), dc);
                        _accountCode = value;
                    }
                }
            }

            /// <summary>
            /// Changes are detected only on the whole string. Editing any part of the text makes
            /// the whole value differ, and the full string is written again.
            /// </summary>
            public string SupplierCodeOutletConfigString
            {
                get { return _supplierCodeOutletConfigString; }
                set
                {
                    if (value != _supplierCodeOutletConfigString)
                    {
                        // The whole configuration goes in as one string. Nothing here splits or
                        // checks it, so any text, including an empty one, is saved as given.
                        SettingsHelper.SaveSetting("solderia_suppliercodeoutletconfigstring", value.ToString(), dc);
                        _supplierCodeOutletConfigString = value;
                    }
                }
            }

            /// <summary>
            /// Assigning 15 on a fresh object matches the initializer and writes nothing. Any other
            /// value, such as 30, is written as its int.ToString() text, which formats with the
            /// current culture.
            /// </summary>
            public int ApiCycleInterval
            {
                get { return _apiCycleInterval; }
                set
                {
                    if (value != _apiCycleInterval)
                    {
                        // Any int is accepted, including zero and negatives. No range is enforced
                        // before the write.
                        SettingsHelper.SaveSetting("solderia_apicycleinterval", value.ToString(), dc);
                        _apiCycleInterval = value;
                    }
                }
            }
        }

        /// <summary>
        /// This follows the same save-on-difference pattern as SolderiaObject. Keys use the
        /// smartwaste_ prefix, but the PostAfterDays key is not built from the property name.
        /// </summary>
        public partial class SmartWasteObject
        {
            /// <summary>
            /// Enabled, SendToPortal and PostZeroValueTransactions all start false. PostAfterDays
            /// starts at 3, and every string field starts empty.
            /// </summary>
            private bool _enabled = false;
            private bool _sendToPortal = false;
            /// <summary>
            /// Kept as a string. Nothing here parses or validates a date, so any differing text is
            /// saved.
            /// </summary>
            private string _fromdate = "";
            /// <summary>
            /// 3 is reported until the property is assigned. The setter accepts any int, zero and
            /// negatives included.
            /// </summary>
            private int _postAfterDays = 3;
            private string _defaultSupplier = "";
            private bool _postZeroValueTransactions = false;
            private string _url = "";
            private string _username = "";
            /// <summary>
            /// Both keys are held as plain strings and passed to SaveSetting exactly like any other
            /// value. Nothing in this class encodes or masks them.
            /// </summary>
            private string _publicKey = "";
            private string _privateKey = "";

            /// <summary>
            /// The key smartwaste_enabled is separate from every Solderia key, so enabling one
            /// integration leaves the other's flag unchanged. Trace: false to true writes "True"; a
            /// repeat true is skipped.
            /// </summary>
            public bool Enabled
            {
                get { return _enabled; }
                set
                {
                    if (value != _enabled)
                    {
                        SettingsHelper.SaveSetting("smartwaste_enabled", value.ToString(), dc);
                        _enabled = value;
                    }
                }
            }

            /// <summary>
            /// This is independent of Enabled. The setter does not check Enabled, so SendToPortal
            /// can be saved as true while Enabled is false.
            /// </summary>
            public bool SendToPortal
            {
                get { return _sendToPortal; }
                set
                {
                    if (value != _sendToPortal)
                    {
                        SettingsHelper.SaveSetting("smartwaste_sendtoportal", value.ToString(), dc);
                        _sendToPortal = value;
                    }
                }
            }

            /// <summary>
            /// Two spellings of the same date are different strings, so switching from one written
            /// form to another causes a save even if the date is unchanged.
            /// </summary>
            public string FromDate
            {
                get { return _fromdate; }
                set
                {
                    if (value != _fromdate)
                    {
                        SettingsHelper.SaveSetting("smartwaste_fromdate", value.ToString(), dc);
                        _fromdate = value;
                    }
                }
            }

            /// <summary>
            /// Trace: on a fresh object, assigning 3 is no change and writes nothing. Assigning 0
            /// writes "0", and assigning -1 writes the current culture's text for -1.
            /// </summary>
            public int PostAfterDays
            {
                get { return _postAfterDays; }
                set
                {
                    if (value != _postAfterDays)
                    {
                        // The key reads postdaysafterinvoice while the property is PostAfterDays.
                        // The key is what gets persisted: renaming the property changes nothing
                        // stored, but changing this string leaves values already saved under the
                        // old key.
                        SettingsHelper.SaveSetting("smartwaste_postdaysafterinvoice", value.ToString(), dc);
                        _postAfterDays = value;
                    }
                }
            }

            /// <summary>
            /// This is free text compared by exact value. Clearing it to "" after a non-empty
            /// supplier is a change and is written.
            /// </summary>
            public string DefaultSupplier
            {
                get { return _defaultSupplier; }
                set
                {
                    if (value != _defaultSupplier)
                    {
                        SettingsHelper.SaveSetting("smartwaste_defaultsupplier", value.ToString(), dc);
                        _defaultSupplier = value;
                    }
                }
            }

            public bool PostZeroValueTransactions
            {
                get { return _postZeroValueTransactions; }
                set
                {
                    if (value != _postZeroValueTransactions)
                    {
                        // A separate flag from Enabled and SendToPortal. Nothing here ties the
                        // three together.
                        SettingsHelper.SaveSetting("smartwaste_postzerovaluetransactions", value.ToString(), dc);
                        _postZeroValueTransactions = value;
                    }
                }
            }

            /// <summary>
            /// This key is smartwaste_url, distinct from solderia_url, so the two Url properties in
            /// this file never overwrite each other's stored value.
            /// </summary>
            public string Url
            {
                get { return _url; }
                set
                {
                    if (value != _url)
                    {
                        SettingsHelper.SaveSetting("smartwaste_url", value.ToString(), dc);
                        _url = value;
                    }
                }
            }

            /// <summary>
            /// This is separate from SolderiaObject.Username, with its own key smartwaste_username.
            /// A null value throws in ToString() before the save.
            /// </summary>
            public string Username
            {
                get { return _username; }
                set
                {
                    if (value != _username)
                    {
                        SettingsHelper.SaveSetting("smartwaste_username", value.ToString(), dc);
                        _username = value;
                    }
                }
            }

            /// <summary>
            /// Each key property is compared and saved on its own. Updating PublicKey and
            /// PrivateKey together takes two separate SaveSetting calls, one per property.
            /// </summary>
            public string PublicKey
            {
                get { return _publicKey; }
                set
                {
                    if (value != _publicKey)
                    {
                        SettingsHelper.SaveSetting("smartwaste_publickey", value.ToString(), dc);
                        _publicKey = value;
                    }
                }
            }

            /// <summary>
            /// If this call throws after PublicKey has already been saved, the stored public and
            /// private keys are no longer a matched pair.
            /// </summary>
            public string PrivateKey
            {
                get { return _privateKey; }
                set
                {
                    if (value != _privateKey)
                    {
                        SettingsHelper.SaveSetting("smartwaste_privatekey", value.ToString(), dc);
                        _privateKey = value;
                    }
                }
            }
        }

        /// <summary>
        /// Keys in this class are plain literals and often differ from the property names. For
        /// example, CreditLimit saves under defaultinvoicecreditlimit and InvoiceGroupingLevel2
        /// under defaultinvoicegrouplevel2. To trace a stored value, search by key, not by
        /// property.
        /// </summary>
        public partial class DefaultObject
        {
            private bool _congestionCharge = false;
            private bool _emailInvoices = false;
            private bool _printInvoices = false;
            private bool _disableTicketsOnInvoices = false;
            /// <summary>
            /// Priority and LoadSize start empty, while OrderLoadSize starts "20". Reading them
            /// before assignment gives "" for the first two.
            /// </summary>
            private string _priority = "";
            private string _loadSize = "";
            /// <summary>
            /// The load size and the invoice item limit are strings with numeric defaults, "20" and
            /// "12". This class never parses them, so a non-numeric string is saved as readily as a
            /// number.
            /// </summary>
            private string _orderLoadSize = "20";
            private bool _showAccountNameInOrderSearch = false;
            private bool _enableCRMEvents = false;
            private bool _enableCRMCases = false;
            private bool _enableStopNotesFromBeingEdited = false;
            /// <summary>
            /// CreateInvoices, AccAddZoneRequired and WasteAnalyzerRequired start true. Every other
            /// bool flag in this class starts false.
            /// </summary>
            private bool _createInvoices = true;
            private bool _noPost = false;
            private bool _internal = false;
            private bool _orderRefRequired = false;
            private bool _accAddZoneRequired = true;
            private bool _enforcePostcodeOnAddress = false;
            private bool _sicCodeRequired = false;
            private bool _jobUniqueOrderNo = false;
            private string _invoiceMaxItems = "12";
            private string _invoiceComments = "";
            private string _creditLimit = "";
            /// <summary>
            /// These nullable settings start with no value. The two level-1 invoice groupings below
            /// start at 0.
            /// </summary>
            private int? _invoiceTerms = null;
            /// <summary>
            /// The nullable fields are compared with lifted operators. While a field is null,
            /// assigning null is no change, and assigning any number, 0 included, is a change.
            /// </summary>
            private int? _vatCode = null;
            private int? _category = null;
            /// <summary>
            /// This starts at 0, while InvoiceTerms, VatCode, Category and the output groupings
            /// start at null. On a fresh object, assigning 0 is no change and writes nothing.
            /// Assigning null is a change and saves an empty string.
            /// </summary>
            private int? _invoiceGroupLevel1 = 0;
            private int? _tradeInvoiceGroupLevel1 = 0;
            /// <summary>
            /// Grouping levels 2 and 3 are bools, while level 1 is an int?. So levels 2 and 3 save
            /// "True" or "False", and level 1 saves a number or "".
            /// </summary>
            private bool _invoiceGroupingLevel2 = false;
            private bool _invoiceGroupingLevel3 = false;
            /// <summary>
            /// Both output groupings start null, unlike the level-1 groupings, which start at 0.
            /// </summary>
            private int? _invoiceOutputGrouping = null;
            private int? _invoiceOutputGroupingTrade = null;
            private bool _wasteAnalyzerRequired = true;
            private bool _useTownForZoneLookup = false;
            private bool _showTownLabel = false;
            private bool _useAccInvoiceSettings = false;
            private bool _useAccAddressSettings = false;
            private bool _enableDStarPriceLookup = false;
            private bool _disablePriceLookup = false;
            private bool _custOrderNoExcludeCancelledJobs = false;
            private bool _saveNameSurnameSeperately = false;
            private bool _contactTypeRequiredOnOrder = false;
            /// <summary>
            /// This starts empty. Its setter is the only one in this class that passes the string
            /// itself to SaveSetting.
            /// </summary>
            private string _defaultSiteContactType = "";
            /// <summary>
            /// These fields carry a default prefix that their properties, AddOrderedByToContacts
            /// and the two CreditLimitCheck properties, do not.
            /// </summary>
            private bool _defaultAddOrderedByToContacts = false;
            private bool _defaultCreditLimitCheckWarnIfCommittedAboveCreditLimit = false;
            private bool _copySicCodeFromAccountToAddress = false;
            private bool _defaultCreditLimitCheckStopIfCommittedAboveCreditLimit = false;

            /// <summary>
            /// Trace: false to true writes "True" under defaultcongestioncharge. Assigning true
            /// again is skipped.
            /// </summary>
            public bool CongestionCharge
            {
                get { return _congestionCharge; }
                set
                {
                    if (value != _congestionCharge)
                    {
                        SettingsHelper.SaveSetting("defaultcongestioncharge", value.ToString(), dc);
                        _congestionCharge = value;
                    }
                }
            }

            /// <summary>
            /// This is independent of PrintInvoices. Both can be true, or both false, and each
            /// setter writes only its own key.
            /// </summary>
            public bool EmailInvoices
            {
                get { return _emailInvoices; }
                set
                {
                    if (value != _emailInvoices)
                    {
                        SettingsHelper.SaveSetting("defaultemailinvoices", value.ToString(), dc);
                        _emailInvoices = value;
                    }
                }
            }

            /// <summary>
            /// Toggling this flag never changes EmailInvoices. Each is compared with its own field
            /// only.
            /// </summary>
            public bool PrintInvoices
            {
                get { return _printInvoices; }
                set
                {
                    if (value != _printInvoices)
                    {
                        SettingsHelper.SaveSetting("defaultprintinvoices", value.ToString(), dc);
                        _printInvoices = value;
                    }
                }
            }

            /// <summary>
            /// Saved as "True" or "False" under defaultdisableticketsoninvoices. Assigning false on
            /// a fresh object writes nothing.
            /// </summary>
            public bool DisableTicketsOnInvoices
            {
                get { return _disableTicketsOnInvoices; }
                set
                {
                    if (value != _disableTicketsOnInvoices)
                    {
                        SettingsHelper.SaveSetting("defaultdisableticketsoninvoices", value.ToString(), dc);
                        _disableTicketsOnInvoices = value;
                    }
                }
            }

            /// <summary>
            /// Priority is free text. "" and " " are different values, so setting a single space
            /// after an empty string still writes.
            /// </summary>
            public string Priority
            {
                get { return _priority; }
                set
                {
                    if (value != _priority)
                    {
                        SettingsHelper.SaveSetting("defaultpriority", value.ToString(), dc);
                        _priority = value;
                    }
                }
            }

            /// <summary>
            /// LoadSize and OrderLoadSize are separate keys with different starting values, "" and
            /// "20". Neither setter updates the other.
            /// </summary>
            public string LoadSize
            {
                get { return _loadSize; }
                set
                {
                    if (value != _loadSize)
                    {
                        SettingsHelper.SaveSetting("defaultloadsize", value.ToString(), dc);
                        _loadSize = value;
                    }
                }
            }

            /// <summary>
            /// Assigning "20" on a fresh object equals the initializer and writes nothing. "020"
            /// differs as text and is written, even though it reads as the same number.
            /// </summary>
            public string OrderLoadSize
            {
                get { return _orderLoadSize; }
                set
                {
                    if (value != _orderLoadSize)
                    {
                        SettingsHelper.SaveSetting("defaultorderloadsize", value.ToString(), dc);
                        _orderLoadSize = value;
                    }
                }
            }

            /// <summary>
            /// This key has no default prefix. Search for showaccountnameinordersearch to find the
            /// stored entry.
            /// </summary>
            public bool ShowAccountNameInOrderSearch
            {
                get { return _showAccountNameInOrderSearch; }
                set
                {
                    if (value != _showAccountNameInOrderSearch)
                    {
                        SettingsHelper.SaveSetting("showaccountnameinordersearch", value.ToString(), dc);
                        _showAccountNameInOrderSearch = value;
                    }
                }
            }

            /// <summary>
            /// This is separate from EnableCRMCases. Turning events on leaves cases as they were.
            /// </summary>
            public bool EnableCRMEvents
            {
                get { return _enableCRMEvents; }
                set
                {
                    if (value != _enableCRMEvents)
                    {
                        SettingsHelper.SaveSetting("enablecrmevents", value.ToString(), dc);
                        _enableCRMEvents = value;
                    }
                }
            }

            /// <summary>
            /// This has its own key, enablecrmcases. Assigning it does not read or write
            /// EnableCRMEvents.
            /// </summary>
            public bool EnableCRMCases
            {
                get { return _enableCRMCases; }
                set
                {
                    if (value != _enableCRMCases)
                    {
                        SettingsHelper.SaveSetting("enablecrmcases", value.ToString(), dc);
                        _enableCRMCases = value;
                    }
                }
            }

            /// <summary>
            /// Starts false. The first write happens only when true is assigned.
            /// </summary>
            public bool EnableStopNotesFromBeingEdited
            {
                get { return _enableStopNotesFromBeingEdited; }
                set
                {
                    if (value != _enableStopNotesFromBeingEdited)
                    {
                        SettingsHelper.SaveSetting("enablestopnotesfrombeingedited", value.ToString(), dc);
                        _enableStopNotesFromBeingEdited = value;
                    }
                }
            }


            /// <summary>
            /// This starts true, so the first write comes from assigning false. Assigning true on a
            /// fresh object matches the field and writes nothing.
            /// </summary>
            public bool CreateInvoices
            {
                get { return _createInvoices; }
                set
                {
                    if (value != _createInvoices)
                    {
                        SettingsHelper.SaveSetting("defaultcreateinvoices", value.ToString(), dc);
                        _createInvoices = value;
                    }
                }
            }

            /// <summary>
            /// This is independent of CreateInvoices. The setter does not look at any other flag
            /// before saving.
            /// </summary>
            public bool NoPost
            {
                get { return _noPost; }
                set
                {
                    if (value != _noPost)
                    {
                        SettingsHelper.SaveSetting("defaultnopost", value.ToString(), dc);
                        _noPost = value;
                    }
                }
            }

            /// <summary>
            /// Saved under defaultinternal. A repeat assignment of the current value is skipped.
            /// </summary>
            public bool Internal
            {
                get { return _internal; }
                set
                {
                    if (value != _internal)
                    {
                        SettingsHelper.SaveSetting("defaultinternal", value.ToString(), dc);
                        _internal = value;
                    }
                }
            }

            /// <summary>
            /// This starts false. Assigning true writes "True" under defaultorderrefrequired.
            /// </summary>
            public bool OrderRefRequired
            {
                get { return _orderRefRequired; }
                set
                {
                    if (value != _orderRefRequired)
                    {
                        SettingsHelper.SaveSetting("defaultorderrefrequired", value.ToString(), dc);
                        _orderRefRequired = value;
                    }
                }
            }

            /// <summary>
            /// This starts true, and its key has no default prefix. Assigning false is the first
            /// change on a fresh object.
            /// </summary>
            public bool AccAddZoneRequired
            {
                get { return _accAddZoneRequired; }
                set
                {
                    if (value != _accAddZoneRequired)
                    {
                        SettingsHelper.SaveSetting("accaddzonerequired", value.ToString(), dc);
                        _accAddZoneRequired = value;
                    }
                }
            }

            /// <summary>
            /// This is separate from AccAddZoneRequired. Each is saved under its own key.
            /// </summary>
            public bool EnforcePostcodeOnAddress
            {
                get { return _enforcePostcodeOnAddress; }
                set
                {
                    if (value != _enforcePostcodeOnAddress)
                    {
                        SettingsHelper.SaveSetting("enforcepostcodeonaddress", value.ToString(), dc);
                        _enforcePostcodeOnAddress = value;
                    }
                }
            }

            /// <summary>
            /// This is independent of CopySicCodeFromAccountToAddress further down. Neither setter
            /// reads the other.
            /// </summary>
            public bool SicCodeRequired
            {
                get { return _sicCodeRequired; }
                set
                {
                    if (value != _sicCodeRequired)
                    {
                        SettingsHelper.SaveSetting("siccoderequired", value.ToString(), dc);
                        _sicCodeRequired = value;
                    }
                }
            }

            /// <summary>
            /// Saved under defaultjobuniqueorderno. This setter enforces nothing about order
            /// numbers; it only stores the flag.
            /// </summary>
            public bool JobUniqueOrderNo
            {
                get { return _jobUniqueOrderNo; }
                set
                {
                    if (value != _jobUniqueOrderNo)
                    {
                        SettingsHelper.SaveSetting("defaultjobuniqueorderno", value.ToString(), dc);
                        _jobUniqueOrderNo = value;
                    }
                }
            }

            /// <summary>
            /// The comparison is by text. "12" on a fresh object is no change, while " 12" or
            /// "12.0" differ and are written as given.
            /// </summary>
            public string InvoiceMaxItems
            {
                get { return _invoiceMaxItems; }
                set
                {
                    if (value != _invoiceMaxItems)
                    {
                        SettingsHelper.SaveSetting("defaultinvoicemaxitems", value.ToString(), dc);
                        _invoiceMaxItems = value;
                    }
                }
            }

            /// <summary>
            /// This is free text with no length check here. Any differing string, including a
            /// cleared one, is saved.
            /// </summary>
            public string InvoiceComments
            {
                get { return _invoiceComments; }
                set
                {
                    if (value != _invoiceComments)
                    {
                        SettingsHelper.SaveSetting("defaultinvoicecomments", value.ToString(), dc);
                        _invoiceComments = value;
                    }
                }
            }

            /// <summary>
            /// Trace: assigning "1000" and then "1000.00" writes twice, because the strings differ
            /// even though the amounts match.
            /// </summary>
            public string CreditLimit
            {
                get { return _creditLimit; }
                set
                {
                    if (value != _creditLimit)
                    {
                        // The credit limit is kept as a string, with no numeric parsing here. Its
                        // key carries an invoice prefix that the property name does not.
                        SettingsHelper.SaveSetting("defaultinvoicecreditlimit", value.ToString(), dc);
                        _creditLimit = value;
                    }
                }
            }

            public int? InvoiceTerms
            {
                get { return _invoiceTerms; }
                set
                {
                    if (value != _invoiceTerms)
                    {
                        // Nullable<int>.ToString() returns an empty string when there is no value,
                        // so clearing the terms saves "" under this key and does not skip the
                        // write. The lifted != treats null and 0 as different values, so switching
                        // between them saves.
                        SettingsHelper.SaveSetting("defaultinvoiceterms", value.ToString(), dc);
                        _invoiceTerms = value;
                    }
                }
            }

            /// <summary>
            /// Trace: null to 5 writes "5". Then 5 to null writes "". A later null is no change and
            /// writes nothing.
            /// </summary>
            public int? VatCode
            {
                get { return _vatCode; }
                set
                {
                    if (value != _vatCode)
                    {
                        SettingsHelper.SaveSetting("defaultvatcode", value.ToString(), dc);
                        _vatCode = value;
                    }
                }
            }

            /// <summary>
            /// This works like VatCode. It starts null, and assigning 0 is a change that writes
            /// "0".
            /// </summary>
            public int? Category
            {
                get { return _category; }
                set
                {
                    if (value != _category)
                    {
                        SettingsHelper.SaveSetting("defaultcategory", value.ToString(), dc);
                        _category = value;
                    }
                }
            }

            public int? InvoiceGroupLevel1
            {
                get { return _invoiceGroupLevel1; }
                set
                {
                    // The comparison is lifted over int?: 0 to null, or null to 0, is a change and
                    // writes. null to null is not.
                    if (value != _invoiceGroupLevel1)
                    {
                        SettingsHelper.SaveSetting("defaultinvoicegrouplevel1", value.ToString(), dc);
                        _invoiceGroupLevel1 = value;
                    }
                }
            }

            /// <summary>
            /// This starts at 0 and follows the same rules as InvoiceGroupLevel1, but under its own
            /// key. Trace: 0 to 2 writes "2", and 2 to null writes "".
            /// </summary>
            public int? TradeInvoiceGroupLevel1
            {
                get { return _tradeInvoiceGroupLevel1; }
                set
                {
                    if (value != _tradeInvoiceGroupLevel1)
                    {
                        SettingsHelper.SaveSetting("defaulttradeinvoicegrouplevel1", value.ToString(), dc);
                        _tradeInvoiceGroupLevel1 = value;
                    }
                }
            }

            /// <summary>
            /// This is a bool, unlike the int? level-1 groupings, so its stored text is "True" or
            /// "False" rather than a number.
            /// </summary>
            public bool InvoiceGroupingLevel2
            {
                get { return _invoiceGroupingLevel2; }
                set
                {
                    if (value != _invoiceGroupingLevel2)
                    {
                        SettingsHelper.SaveSetting("defaultinvoicegrouplevel2", value.ToString(), dc);
                        // The property is named InvoiceGroupingLevel2, but the key is
                        // defaultinvoicegrouplevel2. The key is what the store holds.
                        _invoiceGroupingLevel2 = value;
                    }
                }
            }

            /// <summary>
            /// This is independent of InvoiceGroupingLevel2. Level 3 can be saved as true while
            /// level 2 is false.
            /// </summary>
            public bool InvoiceGroupingLevel3
            {
                get { return _invoiceGroupingLevel3; }
                set
                {
                    if (value != _invoiceGroupingLevel3)
                    {
                        SettingsHelper.SaveSetting("defaultinvoicegrouplevel3", value.ToString(), dc);
                        _invoiceGroupingLevel3 = value;
                    }
                }
            }

            /// <summary>
            /// This starts null, so on a fresh object assigning null is no change and writes
            /// nothing. Assigning 0 differs from null and writes "0".
            /// </summary>
            public int? InvoiceOutputGrouping
            {
                get { return _invoiceOutputGrouping; }
                set
                {
                    if (value != _invoiceOutputGrouping)
                    {
                        SettingsHelper.SaveSetting("defaultinvoiceoutputgrouping", value.ToString(), dc);
                        _invoiceOutputGrouping = value;
                    }
                }
            }

            /// <summary>
            /// This is separate from InvoiceOutputGrouping, with its own key. Setting one leaves
            /// the other unchanged.
            /// </summary>
            public int? InvoiceOutputGroupingTrade
            {
                get { return _invoiceOutputGroupingTrade; }
                set
                {
                    if (value != _invoiceOutputGroupingTrade)
                    {
                        SettingsHelper.SaveSetting("defaultinvoiceoutputgroupingtrade", value.ToString(), dc);
                        _invoiceOutputGroupingTrade = value;
                    }
                }
            }

            /// <summary>
            /// This starts true. The first write on a fresh object happens only when false is
            /// assigned.
            /// </summary>
            public bool WasteAnalyzerRequired
            {
                get { return _wasteAnalyzerRequired; }
                set
                {
                    if (value != _wasteAnalyzerRequired)
                    {
                        SettingsHelper.SaveSetting("defaultwasteanalyzerrequired", value.ToString(), dc);
                        _wasteAnalyzerRequired = value;
                    }
                }
            }

            /// <summary>
            /// This key uses an orders prefix rather than default. Search for
            /// ordersusetownforzonelookup to trace it.
            /// </summary>
            public bool UseTownForZoneLookup
            {
                get { return _useTownForZoneLookup; }
                set
                {
                    if (value != _useTownForZoneLookup)
                    {
                        SettingsHelper.SaveSetting("ordersusetownforzonelookup", value.ToString(), dc);
                        _useTownForZoneLookup = value;
                    }
                }
            }

            /// <summary>
            /// This is independent of UseTownForZoneLookup. Each setter saves only its own flag.
            /// </summary>
            public bool ShowTownLabel
            {
                get { return _showTownLabel; }
                set
                {
                    if (value != _showTownLabel)
                    {
                        SettingsHelper.SaveSetting("ordersshowtownlabel", value.ToString(), dc);
                        _showTownLabel = value;
                    }
                }
            }

            /// <summary>
            /// This is separate from UseAccAddressSettings. Each setter writes only its own key.
            /// </summary>
            public bool UseAccInvoiceSettings
            {
                get { return _useAccInvoiceSettings; }
                set
                {
                    if (value != _useAccInvoiceSettings)
                    {
                        SettingsHelper.SaveSetting("defaultuseaccinvoicesettings", value.ToString(), dc);
                        _useAccInvoiceSettings = value;
                    }
                }
            }

            public bool UseAccAddressSettings
            {
                get { return _useAccAddressSettings; }
                set
                {
                    if (value != _useAccAddressSettings)
                    {
                        // The key defaultuseaccdefaultaddresssetting does not mirror
                        // UseAccAddressSettings. Changing the string leaves previously saved
                        // values under the old name.
                        SettingsHelper.SaveSetting("defaultuseaccdefaultaddresssetting", value.ToString(), dc);
                        _useAccAddressSettings = value;
                    }
                }
            }

            /// <summary>
            /// Saved under orderenabledstarpricelookup. Assigning false on a fresh object writes
            /// nothing.
            /// </summary>
            public bool EnableDStarPriceLookup
            {
                get { return _enableDStarPriceLookup; }
                set
                {
                    if (value != _enableDStarPriceLookup)
                    {
                        SettingsHelper.SaveSetting("orderenabledstarpricelookup", value.ToString(), dc);
                        _enableDStarPriceLookup = value;
                    }
                }
            }

            public bool DisablePriceLookup
            {
                get { return _disablePriceLookup; }
                set
                {
                    if (value != _disablePriceLookup)
                    {
                        // This flag and EnableDStarPriceLookup are saved under separate keys.
                        // Neither setter checks the other.
                        SettingsHelper.SaveSetting("orderdisablepricelookup", value.ToString(), dc);
                        _disablePriceLookup = value;
                    }
                }
            }

            /// <summary>
            /// Saved under ordercustordernoexcludecancelledjobs. A repeat assignment of the current
            /// value is skipped.
            /// </summary>
            public bool CustOrderNoExcludeCancelledJobs
            {
                get { return _custOrderNoExcludeCancelledJobs; }
                set
                {
                    if (value != _custOrderNoExcludeCancelledJobs)
                    {
                        SettingsHelper.SaveSetting("ordercustordernoexcludecancelledjobs", value.ToString(), dc);
                        _custOrderNoExcludeCancelledJobs = value;
                    }
                }
            }

            /// <summary>
            /// Saved under defaultsavenamesurnameseperately. The key text must match exactly for
            /// stored values to be found.
            /// </summary>
            public bool SaveNameSurnameSeperately
            {
                get { return _saveNameSurnameSeperately; }
                set
                {
                    if (value != _saveNameSurnameSeperately)
                    {
                        SettingsHelper.SaveSetting("defaultsavenamesurnameseperately", value.ToString(), dc);
                        _saveNameSurnameSeperately = value;
                    }
                }
            }

            /// <summary>
            /// This starts false. Assigning true writes "True" under
            /// defaultcontacttyperequiredonorder.
            /// </summary>
            public bool ContactTypeRequiredOnOrder
            {
                get { return _contactTypeRequiredOnOrder; }
                set
                {
                    if (value != _contactTypeRequiredOnOrder)
                    {
                        SettingsHelper.SaveSetting("defaultcontacttyperequiredonorder", value.ToString(), dc);
                        _contactTypeRequiredOnOrder = value;
                    }
                }
            }

            public string DefaultSiteContactType
            {
                get { return _defaultSiteContactType; }
                set
                {
                    if (value != _defaultSiteContactType)
                    {
                        // Unlike every other setter here, this one hands the string itself to
                        // SaveSetting instead of calling ToString(). A null value is not stopped
                        // in this setter: it differs from any string, so it is passed on and
                        // SaveSetting decides what happens with it.
                        SettingsHelper.SaveSetting("defaultdefaultsitecontacttype", value, dc);
                        _defaultSiteContactType = value;
                    }
                }
            }

            /// <summary>
            /// The property name, the field name and the key defaultddorderedbytocontacts all
            /// differ. The key is what the store holds, so search by that exact text.
            /// </summary>
            public bool AddOrderedByToContacts
            {
                get { return _defaultAddOrderedByToContacts; }
                set
                {
                    if (value != _defaultAddOrderedByToContacts)
                    {
                        SettingsHelper.SaveSetting("defaultddorderedbytocontacts", value.ToString(), dc);
                        _defaultAddOrderedByToContacts = value;
                    }
                }
            }

            /// <summary>
            /// This starts false, and its key is spelled in full. Assigning true writes "True".
            /// </summary>
            public bool CreditLimitCheckWarnIfCommittedAboveCreditLimit
            {
                get { return _defaultCreditLimitCheckWarnIfCommittedAboveCreditLimit; }
                set
                {
                    if (value != _defaultCreditLimitCheckWarnIfCommittedAboveCreditLimit)
                    {
                        SettingsHelper.SaveSetting("defaultcreditlimitcheckwarnifcommittedabovecreditlimit", value.ToString(), dc);
                        _defaultCreditLimitCheckWarnIfCommittedAboveCreditLimit = value;
                    }
                }
            }

            /// <summary>
            /// This starts false. This setter copies nothing; it only stores the flag under
            /// copysiccodefromaccounttoaddress.
            /// </summary>
            public bool CopySicCodeFromAccountToAddress
            {
                get { return _copySicCodeFromAccountToAddress; }
                set
                {
                    if (value != _copySicCodeFromAccountToAddress)
                    {
                        SettingsHelper.SaveSetting("copysiccodefromaccounttoaddress", value.ToString(), dc);
                        _copySicCodeFromAccountToAddress = value;
                    }
                }
            }

            public bool CreditLimitCheckStopIfCommittedAboveCreditLimit
            {
                get { return _defaultCreditLimitCheckStopIfCommittedAboveCreditLimit; }
                set
                {
                    if (value != _defaultCreditLimitCheckStopIfCommittedAboveCreditLimit)
                    {
                        // The warn flag and the stop flag are independent. Nothing here prevents
                        // both from being true at once.
                        SettingsHelper.SaveSetting("defaultcreditlimitcheckstopifcommittedabovecreditlimit", value.ToString(), dc);
                        _defaultCreditLimitCheckStopIfCommittedAboveCreditLimit = value;
                    }
                }
            }
        }

        /// <summary>
        /// Holds a single order option with the same save-on-difference pattern. The key uses an
        /// orders_ prefix.
        /// </summary>
        public partial class OrdersObject
        {
            /// <summary>
            /// The only option in OrdersObject starts false, so the first write comes from
            /// assigning true.
            /// </summary>
            private bool _calcHaulLNetFromDefaultLoadSize = false;

            /// <summary>
            /// Trace: false to true writes "True" under orders_calchaullnetfromdefaultloadsize, and
            /// a second true is skipped. This setter does not read LoadSize or OrderLoadSize.
            /// </summary>
            public bool CalcHaulLNetFromDefaultLoadSize
            {
                get { return _calcHaulLNetFromDefaultLoadSize; }
                set
                {
                    if (value != _calcHaulLNetFromDefaultLoadSize)
                    {
                        SettingsHelper.SaveSetting("orders_calchaullnetfromdefaultloadsize", value.ToString(), dc);
                        _calcHaulLNetFromDefaultLoadSize = value;
                    }
                }
            }
        }

        public partial class ProductSettings
        {
            /// <summary>
            /// The flags and the int in this class save only on a difference. The ExtRef name
            /// properties further down write on every assignment.
            /// </summary>
            public bool LimitToAccountPriced
            {
                get { return _limitToAccountPriced; }
                set
                {
                    if (value != _limitToAccountPriced)
                    {
                        SettingsHelper.SaveSetting("productlimittoaccountpriced", value.ToString(), dc);
                        _limitToAccountPriced = value;
                    }
                }
            }

            /// <summary>
            /// This is independent of LimitToAccountPriced. Both flags can be true at once, and
            /// neither setter changes the other.
            /// </summary>
            public bool LimitToAccountPricedExclMaterials
            {
                get { return _limitToAccountPricedExclMaterials; }
                set
                {
                    if (value != _limitToAccountPricedExclMaterials)
                    {
                        SettingsHelper.SaveSetting("productlimittoaccountpricedexclmaterials", value.ToString(), dc);
                        _limitToAccountPricedExclMaterials = value;
                    }
                }
            }

            /// <summary>
            /// Saved under productlimitprodtoaccpricedusingactivity. A repeat assignment of the
            /// current value writes nothing.
            /// </summary>
            public bool LimitProdToAccPricedUsingActivity
            {
                get { return _limitProdToAccPricedUsingActivity; }
                set
                {
                    if (value != _limitProdToAccPricedUsingActivity)
                    {
                        SettingsHelper.SaveSetting("productlimitprodtoaccpricedusingactivity", value.ToString(), dc);
                        _limitProdToAccPricedUsingActivity = value;
                    }
                }
            }

            /// <summary>
            /// Saved under allproductsforextracharges, with no product prefix on the key.
            /// </summary>
            public bool AllProductsForExtraCharges
            {
                get { return _allProductsForExtraCharges; }
                set
                {
                    if (value != _allProductsForExtraCharges)
                    {
                        SettingsHelper.SaveSetting("allproductsforextracharges", value.ToString(), dc);
                        _allProductsForExtraCharges = value;
                    }
                }
            }

            public bool ForceNAC
            {
                // ForceNAC reads and writes _allProductsForceNAC and saves under
                // allproductsforcenac. The property, field and key names do not match one another.
                get { return _allProductsForceNAC; }
                set
                {
                    if (value != _allProductsForceNAC)
                    {
                        SettingsHelper.SaveSetting("allproductsforcenac", value.ToString(), dc);
                        _allProductsForceNAC = value;
                    }
                }
            }

            public int ProdStopWarnRestrictedOutlet
            {
                get { return _prodStopWarnRestrictedOutlet; }
                set
                {
                    if (value != _prodStopWarnRestrictedOutlet)
                    {
                        // Any int is saved. No range is checked here.
                        SettingsHelper.SaveSetting("prodstopwarnrestrictedoutlet", value.ToString(), dc);
                        _prodStopWarnRestrictedOutlet = value;
                    }
                }
            }

            /// <summary>
            /// Assigning the same name twice calls SaveSetting twice with the same text, unlike the
            /// flag setters above, which skip the second call.
            /// </summary>
            public string ExtRef1Name
            {
                get { return _extRef1Name; }
                set
                {
                    // This setter has no change check. Every assignment writes to the store, even
                    // when the name is unchanged. A null value throws in ToString() before the
                    // store or the field is touched.
                    SettingsHelper.SaveSetting("prodextref1name", value.ToString(), dc);
                    _extRef1Name = value;
                }
            }

            public string ExtRef2Name
            {
                get { return _extRef2Name; }
                set
                {
                    // Writes on every assignment, whether or not the value changed. Null throws in
                    // ToString() and leaves the old name in place.
                    SettingsHelper.SaveSetting("prodextref2name", value.ToString(), dc);
                    _extRef2Name = value;
                }
            }

            public string ExtRef3Name
            {
                get { return _extRef3Name; }
                set
                {
                    // Writes on every assignment, whether or not the value changed. Null throws in
                    // ToString() and leaves the old name in place.
                    SettingsHelper.SaveSetting("prodextref3name", value.ToString(), dc);
                    _extRef3Name = value;
                }
            }

            public string ExtRef4Name
            {
                get { return _extRef4Name; }
                set
                {
                    // Writes on every assignment, whether or not the value changed. Null throws in
                    // ToString() and leaves the old name in place.
                    SettingsHelper.SaveSetting("prodextref4name", value.ToString(), dc);
                    _extRef4Name = value;
                }
            }

            public string ExtRef5Name
            {
                get { return _extRef5Name; }
                set
                {
                    // Writes on every assignment, whether or not the value changed. Null throws in
                    // ToString() and leaves the old name in place.
                    SettingsHelper.SaveSetting("prodextref5name", value.ToString(), dc);
                    _extRef5Name = value;
                }
            }

            public string ExtRef6Name
            {
                get { return _extRef6Name; }
                set
                {
                    // Writes on every assignment, whether or not the value changed. Null throws in
                    // ToString() and leaves the old name in place.
                    SettingsHelper.SaveSetting("prodextref6name", value.ToString(), dc);
                    _extRef6Name = value;
                }
            }
        }
    }
}
