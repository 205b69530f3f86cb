
/*
 * Holds skip and material configuration values as nested partial classes of AppConfig, with each
 * value in a private field that starts from an in-code default. Getters only read those fields, so
 * reading a setting never touches storage. Every setter except Scheduler first compares the new
 * value with the field. Only when the value differs does it call SettingsHelper.SaveSetting with a
 * fixed key, the value as text, and dc, and then it assigns the field. Because the save comes
 * before the assignment, a save that throws leaves the in-memory value unchanged.
 */
namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class SkipObject
        {
            #region Fields
            /// <summary>
            /// These initializers run each time a SkipObject is constructed, so every instance
            /// starts from these values. The properties in this file change a field only through
            /// their own setters, and only when the new value is different.
            /// </summary>
            bool _enableOrderSpend = false;
            /// <summary>
            /// This object is created eagerly, so the reference is non-null from construction and
            /// callers reaching it through this field need no null check before first use.
            /// </summary>
            SkipAutoWaitingTimeObject _autoWaitingTime = new SkipAutoWaitingTimeObject();
            /// <summary>
            /// This is a plain int with no range enforced where it is declared, so nothing here
            /// stops a zero or negative count from being stored in it.
            /// </summary>
            int _permitExpiringDayCount = 7;
            bool _permitCheckEnoughDayCover = false;
            bool _permitWarnDayCover = false;
            bool _permitExtendUsingPriceOnOrder = false;
            bool _showExtendPermitBtn = true;
            bool _showExtendPermitWithPaymentBtn = true;
            bool _showExtendPermitToTransactionBtn = true;
            bool _showCompletedPermits = true;
            bool _showAddressLine1 = false;
            bool _hideTakePaymentWhenTransactionExists = true;
            bool _allowPermitTransferOnCopy = true;
            bool _useOrderDateAsPermitStartDate = false;
            /// <summary>
            /// The integer template fields from here through _printTransTicketTemplate all start at
            /// 0. _outstandingTicketTemplate further down starts at 3, so the defaults are not
            /// uniform across template settings.
            /// </summary>
            int _inputTemplate = 0;
            int _printTicketTemplate = 0;
            int _emailTicketTemplate = 0;
            bool _skipTicketUsesReportService = false;
            int _printTransTicketTemplate = 0;
            /// <summary>
            /// Because this is nullable, "no value" (null) stays distinct from every real integer,
            /// including 0, and a caller has to check HasValue before reading Value.
            /// </summary>
            int? _defaultOutletId = null;
            bool _ticketsAllowPaymentOverValue = true;
            bool _productExchangePriceChoice = true;
            bool _cashTicketsCompleteRequireFullPayment = false;
            bool _cashTicketsAllowTonnageCharge = false;
            bool _ticketsContainerNameCompulsory = false;
            bool _ticketsTippedQuantityCompulsory = true;
            bool _ticketsTippedTicketNoCompulsory = true;
            /// <summary>
            /// C# class members are private by default, so the explicit private modifiers from here
            /// on grant exactly the same access as the bare declarations above them.
            /// </summary>
            private bool _mobileWaitingTimeAlertEnable = false;
            /// <summary>
            /// Text settings start as empty strings rather than null, so a caller can read Length
            /// or call string methods on them at once without first guarding against null.
            /// </summary>
            private string _mobileWaitingTimeAlertEmailTo = "";
            private string _mobileWaitingTimeAlertThreshold = "";
            private string _mobileWaitingTimeAlertEmailContent = "";
            private bool _mobileWasteConfirmationDiffAlertEnable = false;
            private string _mobileWasteConfirmationDiffAlertEmailTo = "";
            private string _mobileWasteConfirmationDiffAlertEmailContent = "";
            private string _wasteAnalysisExceptionEmails = "";
            private bool _wasteAnalysisExceptionEmailEnable = false;
            private bool _tareWeightExpiryAlertEnable = false;
            private string _tareWeightExpiryAlertEmails = "";
            private bool _skipsOnSiteAlertEnable = false;
            private bool _unexpectedContainerNoAlertEnable = false;
            private string _skipsOnSiteAlertEmailTo = "";
            private string _skipsOnSiteAlertEmailContent = "";
            private bool _incorrectContainerDeliveredEnable = false;
            private string _incorrectContainerDeliveredEmailTo = "";
            private string _incorrectContainerDeliveredEmailContent = "";
            private string _tipOutletEmailContent = "";
            private string _skipsOnSiteAlertTime = "";
            private string _skipsOnSiteAlertDaysTo = "";
            private string _unexpectedContainerNoAlertEmail = "";
            private string _unexpectedContainerNoAlertEmailContent = "";
            bool _preFillAccountAddressDetails = true;
            bool _showProductExchangeButton = true;
            bool _showSourceCashOnly = true;
            bool _sourceMandatory = false;
            bool _sourceMandatoryAccount = false;
            bool _wasteTypeMandatory = false;
            bool _tipOutletMandatory = false;
            bool _skipQuoteConversionUseItemNotes = false;
            bool _sicCodeMandatory = false;
            bool _showCashTickboc = true;
            string _defaultSalesRep = "";
            string _skipOrderExtRef1Name = "";
            string _skipOrderExtRef2Name = "";
            string _skipOrderExtRef3Name = "";
            string _defaultZone = "";
            bool _allowJobsWithZeroValue = true;
            bool _customerOrderNoNeedsValue = false;
            bool _orderedByRequired = true;
            bool _orderedByTelRequired = false;
            bool _orderedByEmailRequired = false;
            bool _siteContactRequired = true;
            bool _siteContactTelRequired = false;
            bool _siteContactEmailRequired = false;
            bool _siteNameRequired = false;
            bool _addressLine1Required = false;
            bool _addressLine2Required = false;
            bool _addressLine3Required = false;
            bool _addressLine4Required = false;
            bool _areaCodeRequired = true;
            bool _zoneRequired = false;
            bool _salesRepRequired = false;
            bool _SkipRoRoEWCRequired = false;
            bool _skipContainerNoRequired = true;
            bool _siteAccessTimesRequired = false;
            bool _skipAllowTimeCompleteEdit = false;
            bool _skipAllowTimeDeliveredEdit = false;
            bool _skipAllowWaitingTimeEdit = false;
            private bool _disableCreditCheckonCreateJobPageLoad = false;
            private bool _allowALTJ = true;
            private bool _restrictALTJtoAdmin = false;
            private bool _AutoCreateComponentsForComponentProducts = false;
            private bool _createJobEmptyDateField = false;
            private bool _highlightSkipOrderNotes = false;
            private bool _highlightSkipOrderPrivateNotes = false;
            private bool _highlightSkipOrderExtRef1Notes = false;
            private bool _highlightSkipOrderExtRef2Notes = false;
            private bool _highlightSkipOrderExtRef3Notes = false;
            private bool _enableUncheckCashsaleWarning = false;
            private bool _showReplicateJobQuestion = true;
            private bool _createNewPriceEntry = true;
            private bool _showJobTBCOption = true;
            /// <summary>
            /// This template default is 3, whereas the template fields near the top of the list
            /// default to 0.
            /// </summary>
            private int _outstandingTicketTemplate = 3;
            private string _orderLoadDefaultTab = "";
            private string _orderDefaultZone = "";
            private string _zoneSpecifies = "";
            private string _supplierDocsToAddress = "";
            private string _zoneSpecifiesOutletCode = "";
            private string _defaultTimeType = "";
            private bool _jobOrderNoChanges = false;
            private bool _hideDelCollRecurrence = false;
            private bool _autoCreatePriceExcludeOutlet = false;
            private int _orderCompletionRoute = 0;
            private bool _jobCreationTypeChecks = true;
            private bool _showColWarningOnOrder = false;
            private bool _outstandingPaymentsWarningOnSkipJobCreation = false;
            private bool _alertNewOrderNoJob = false;
            private bool _rentalsAllowIndividualDelete = false;
            private bool _newCashREIAutoSetup = false;
            private bool _newCashREIContactAutoSetup = false;
            /// <summary>
            /// This default is a literal string, and a setter's != test compares it by content.
            /// Assigning the same text again therefore does not count as a change.
            /// </summary>
            private string _wasteTypeConfRoute = "tipwastetype";
            bool _allowTicketNoChange = false;
            bool _getOrderPriorityFromAddress = true;
            bool _checkFor100PercentWasteComponents = true;
            bool _trackOrderQtyMultiplier = false;
            bool _useTippWasteEWCOnCompletion = false;
            bool _showCloseOrderLastJobNotCollection = false;
            bool _showExtraChargePeriodicChargeOption = false;
            bool _showSignaturesWhenAgencyEnabled = false;
            bool _showPromptAtEndOfServiceJob = true;
            bool _onstopRecurrenceDeleteEntry = true;
            private bool _allowSkipCompletiononContainerConfllict = false;
            bool _outstandingIncludeWeighbridgeAsScheduled = false;
            private bool _disableSendOrderSkipNo = false;
            private string _orderSearchSkipOrderBy = "AccNoDelName";
            bool _copyOrderClearProduct = false;
            bool _copyOrderClearArea = false;
            bool _copyOrderClearTonnage = false;
            bool _copyOrderClearZone = false;
            bool _copyOrderKeepPrice = true;
            private bool _showMultiAccJobCreate = false;
            bool _preTickOrderTTBC = false;
            private string _pOTemplate = "";
            bool _orderSearchShowDeliveryAddress = false;
            bool _autoTickTonnageCharge = false;
            private bool _hideJobCreateOnCustomerOrderNoReached = false;
            private bool _showServiceButton = false;
            private bool _showAllButtonWithService = false;
            private bool _showAllProductsPop = false;
            private bool _showAllProductsPopIncWaste = false;
            private bool _onlyShowOutletsWithActivityK = false;
            private bool _landingShowOnSiteNo = false;
            private bool _showUpdatePriceFromLookupOnUpdatePriceScreen = false;
            private bool _autoAddComponentFromWasteType = false;
            private bool _deassociatePermitOnCancel = false;
            bool _importedOrderDontCalcPries = false;
            private bool _includeImportedOrdersInOnSiteCount = false;
            private bool _useEachForWLPrices = false;
            private bool _disableSupplierComponentGeneration = true;
            /// <summary>
            /// This is another int default, with no range check at declaration. The value 7 stays
            /// until something assigns over it.
            /// </summary>
            private int _alertFirstCollTimeSpan = 7;
            private bool _custOrderNoCountOrderOnly = true;
            private bool _custOrderNoCountProductAndWasteType = false;
            private bool _custOrderNoCountExcludeColls = false;
            private bool _custOrderNoCheckDuplicate = false;
            private bool _useJobCompletionForRentd = false;
            private bool _useJobCompletionForRentAll = true;
            private string _rentdDayAllowance = "";
            private string _iswApplyDays = "";
            private string _iswExcludedProducts = "";
            private bool _rentalQtyBreakdown = false;
            private bool _rentalIncludeExcAsStart = false;
            private bool _rentalIncludeWandLandServiceAsStart = false;
            private bool _oustandinGridShowAddress = true;
            private bool _oustandinGridShowPostcode = true;
            private bool _oustandinGridShowWasteType = false;
            private bool _outstandingGridShowSupplier = false;
            private bool _outstandingGridShowAccountCode = false;
            /// <summary>
            /// This row limit is a plain int with no clamp here, so 0 or a negative value could be
            /// stored if assigned.
            /// </summary>
            private int _outstandinGridMaxRecordCount = 250;
            private bool _excludeCtlrFromContacts = false;
            private bool _allowSameTipTicketNo = false;
            private bool _jobCreateRequireNewContactDetails = false;
            private bool _timeCollatedSetEmpty = false;
            private bool _oustandingAddTonnageForTotal = false;
            /// <summary>
            /// A nullable decimal keeps "unset" (null) apart from 0m, so a zero percentage and an
            /// unset one can be told apart.
            /// </summary>
            private decimal? _noneRecycledWarnPercent = null;
            private bool _enableTippingTaxCode = false;
            private bool _autoCalculateTipCharge = true;
            private bool _autoCalculateSurcharge = true;
            private bool _allowEditQtyChargeUpdatePrice = true;
            private bool _useContainerGroupOnSurcharge = true;
            private bool _clearTonnagePriceInputOnPriceSearch = false;
            private bool __requireTonnageChargeValue = false;
            private bool _recalcJobValueForCashOnly = false;
            private bool _useSkipTonangeChargeRouteOnWB = true;
            private bool _tipOutletPopShowAll = false;
            private bool _allowMobileDeliveredContainerIdOverride = true;
            private bool _autoTickSendOrderedByEmail = false;
            /// <summary>
            /// The account-type settings are kept as strings, not ints, so they compare by text.
            /// Assigning "00" differs from "0" under != and triggers a save even though both parse
            /// to the same number.
            /// </summary>
            private string _autoTickSendOrderedByEmailAccountType = "0";
            private bool _autoTickSendContactEmail = false;
            private string _autoTickSendContactEmailAccountType = "0";
            private bool _autoTickSendOrderedBySms = false;
            private string _autoTickSendOrderedBySmsAccountType = "0";
            private bool _autoTickSendContactSms = false;
            private string _autoTickSendContactSmsAccountType = "0";
            /// <summary>
            /// Numeric-looking values such as this threshold are stored as text, and nothing at the
            /// declaration parses or range-checks them.
            /// </summary>
            private string _waitingTimeWarningThreshold = "";
            private string _dutyOfCareDate = "";
            /// <summary>
            /// The 0m literal makes this a decimal from the start. Decimal equality ignores
            /// trailing zeros, so later assigning 0.00m counts as no change.
            /// </summary>
            private decimal _dutyOfCarePrice = 0m;
            private decimal _dutyOfCareDailyPrice = 0m;
            private bool _rollingYear = false;
            private bool _enableDutyOfCareEmails = false;
            private string _doCGroupingValues = "";
            private string _docRunProductGroups = "";
            private string _docEmailFromAddress = "";
            private bool _docEmailFromAddressIsNoReply = false;
            private bool _supplierDefaultUnitOfSaleOverride = false;
            /// <summary>
            /// This string default is compared and saved as plain text by its setter. Its setter is
            /// the one here that passes the value straight through instead of calling ToString.
            /// </summary>
            private string _defaultVehicleOwnerForSkipVehicleSchedule = "internal";
            private bool _useExtraChargeOutletForExtraChargeTransactions = true;
            private bool _qtyMultiplierIncludesExtraCharges = false;
            private bool _updatePriceExtraChargeRequireValidProduct = true;
            private bool _updatePriceExtraChargeRequireValidOutlet = true;
            private bool _updatePriceExtraChargeRequireValidUnit = true;
            private bool _updatePriceExtraChargeRequireValidDate = true;
            private bool _updatePriceExtraChargeRequireValidQty = true;
            #endregion

            #region Properties
            /// <summary>
            /// The setter does three steps in order: compare, save, assign. Example: the field is
            /// true and false is assigned, so SaveSetting("skip_useskiptonangechargerouteonwb",
            /// "False", dc) runs and then the field becomes false. Assigning false again makes no
            /// call.
            /// </summary>
            public bool UseSkipTonangeChargeRouteOnWB
            {
                get { return _useSkipTonangeChargeRouteOnWB; }
                set
                {
                    if (value != _useSkipTonangeChargeRouteOnWB)
                    {
                        // The save runs before the assignment. If SaveSetting throws, the field
                        // keeps its old value, and the next assignment of the same value fails the
                        // != test again and so retries the save.
                        SettingsHelper.SaveSetting("skip_useskiptonangechargerouteonwb", value.ToString(), dc);
                        _useSkipTonangeChargeRouteOnWB = value;
                    }
                }
            }

            /// <summary>
            /// The keys in this class follow no single prefix pattern ("skip_", "skip", "skips_",
            /// or none). Each key string must be copied exactly wherever the same setting is used.
            /// </summary>
            public bool TipOutletPopShowAll
            {
                get { return _tipOutletPopShowAll; }
                set
                {
                    if (value != _tipOutletPopShowAll)
                    {
                        // bool.ToString() yields "True" or "False", with a capital first letter,
                        // so that is the exact text handed to SaveSetting for every flag in this
                        // file.
                        SettingsHelper.SaveSetting("skiptipoutletpopshowall", value.ToString(), dc);
                        _tipOutletPopShowAll = value;
                    }
                }
            }

            /// <summary>
            /// This key carries no "skip" prefix, unlike most keys in SkipObject.
            /// </summary>
            public bool AllowMobileDeliveredContainerIdOverride
            {
                get { return _allowMobileDeliveredContainerIdOverride; }
                set
                {
                    if (value != _allowMobileDeliveredContainerIdOverride)
                    {
                        SettingsHelper.SaveSetting("allowmobiledeliveredcontaineridoverride", value.ToString(), dc);
                        _allowMobileDeliveredContainerIdOverride = value;
                    }
                }
            }

            /// <summary>
            /// Each of the four AutoTickSend flags has a matching AccountType string with a key
            /// ending in "AccType". The flag and the type are saved separately, so changing both
            /// makes two SaveSetting calls.
            /// </summary>
            public bool AutoTickSendOrderedByEmail
            {
                get { return _autoTickSendOrderedByEmail; }
                set
                {
                    if (value != _autoTickSendOrderedByEmail)
                    {
                        SettingsHelper.SaveSetting("skipautoticketsendorderedbyemail", value.ToString(), dc);
                        _autoTickSendOrderedByEmail = value;
                    }
                }
            }

            /// <summary>
            /// The != test on strings compares content with case sensitivity. Assigning "0" again
            /// writes nothing, but assigning "A" after "a" writes. A null assignment differs from
            /// the "0" default, reaches value.ToString(), throws NullReferenceException, and leaves
            /// the field unchanged.
            /// </summary>
            public string AutoTickSendOrderedByEmailAccountType
            {
                get { return _autoTickSendOrderedByEmailAccountType; }
                set
                {
                    if (value != _autoTickSendOrderedByEmailAccountType)
                    {
                        // string.ToString() returns the same string, so the saved text equals the
                        // assigned text exactly. Note the key mixes case in its "AccType" suffix.
                        SettingsHelper.SaveSetting("skipautoticketsendorderedbyemailAccType", value.ToString(), dc);
                        _autoTickSendOrderedByEmailAccountType = value;
                    }
                }
            }

            /// <summary>
            /// This has the same compare-save-assign flow as the ordered-by flag above. It is saved
            /// under its own key, so the two flags change independently.
            /// </summary>
            public bool AutoTickSendContactEmail
            {
                get { return _autoTickSendContactEmail; }
                set
                {
                    if (value != _autoTickSendContactEmail)
                    {
                        SettingsHelper.SaveSetting("skipautoticketsendcontactemail", value.ToString(), dc);
                        _autoTickSendContactEmail = value;
                    }
                }
            }

            /// <summary>
            /// This string is paired with AutoTickSendContactEmail. A null assignment throws at
            /// value.ToString(), because null is never equal to the "0" default.
            /// </summary>
            public string AutoTickSendContactEmailAccountType
            {
                get { return _autoTickSendContactEmailAccountType; }
                set
                {
                    if (value != _autoTickSendContactEmailAccountType)
                    {
                        SettingsHelper.SaveSetting("skipautoticketsendcontactemailAccType", value.ToString(), dc);
                        _autoTickSendContactEmailAccountType = value;
                    }
                }
            }

            /// <summary>
            /// This SMS flag is independent of the email flags. Turning it on writes only
            /// "skipautoticketsendorderedbysms" and leaves the email keys alone.
            /// </summary>
            public bool AutoTickSendOrderedBySms
            {
                get { return _autoTickSendOrderedBySms; }
                set
                {
                    if (value != _autoTickSendOrderedBySms)
                    {
                        SettingsHelper.SaveSetting("skipautoticketsendorderedbysms", value.ToString(), dc);
                        _autoTickSendOrderedBySms = value;
                    }
                }
            }

            /// <summary>
            /// This account type is held as text like the other AccType settings. Any non-null
            /// string, numeric or not, is saved as given.
            /// </summary>
            public string AutoTickSendOrderedBySmsAccountType
            {
                get { return _autoTickSendOrderedBySmsAccountType; }
                set
                {
                    if (value != _autoTickSendOrderedBySmsAccountType)
                    {
                        SettingsHelper.SaveSetting("skipautoticketsendorderedbysmsAccType", value.ToString(), dc);
                        _autoTickSendOrderedBySmsAccountType = value;
                    }
                }
            }

            /// <summary>
            /// This is the last of the four AutoTickSend flags. It defaults to false like the other
            /// three, so a fresh instance has none of them on.
            /// </summary>
            public bool AutoTickSendContactSms
            {
                get { return _autoTickSendContactSms; }
                set
                {
                    if (value != _autoTickSendContactSms)
                    {
                        SettingsHelper.SaveSetting("skipautoticketsendcontactsms", value.ToString(), dc);
                        _autoTickSendContactSms = value;
                    }
                }
            }

            /// <summary>
            /// This has the same string rules as the other AccType properties: content comparison,
            /// case-sensitive, and a throw on null before anything is saved.
            /// </summary>
            public string AutoTickSendContactSmsAccountType
            {
                get { return _autoTickSendContactSmsAccountType; }
                set
                {
                    if (value != _autoTickSendContactSmsAccountType)
                    {
                        SettingsHelper.SaveSetting("skipautoticketsendcontactsmsAccType", value.ToString(), dc);
                        _autoTickSendContactSmsAccountType = value;
                    }
                }
            }

            /// <summary>
            /// The threshold is kept as text and is not parsed here, so "abc" is saved as readily
            /// as "15". Any conversion to a number is left to whichever code reads it.
            /// </summary>
            public string WaitingTimeWarningThreshold
            {
                get { return _waitingTimeWarningThreshold; }
                set
                {
                    if (value != _waitingTimeWarningThreshold)
                    {
                        SettingsHelper.SaveSetting("skipwaitingtimewarningthreshold", value.ToString(), dc);
                        _waitingTimeWarningThreshold = value;
                    }
                }
            }

            /// <summary>
            /// The date is a plain string with no format or validity check in the setter. An empty
            /// string is the starting value, and any text differing from it is saved as given.
            /// </summary>
            public string DutyOfCareDate
            {
                get { return _dutyOfCareDate; }
                set
                {
                    if (value != _dutyOfCareDate)
                    {
                        SettingsHelper.SaveSetting("skipdutyofcaredate", value.ToString(), dc);
                        _dutyOfCareDate = value;
                    }
                }
            }

            /// <summary>
            /// Decimal != ignores scale, so assigning 10.0m over 10m writes nothing, even though
            /// ToString would have produced "10.0" rather than "10".
            /// </summary>
            public decimal DutyOfCarePrice
            {
                get { return _dutyOfCarePrice; }
                set
                {
                    if (value != _dutyOfCarePrice)
                    {
                        // decimal.ToString() formats with the current culture, so 12.5m is saved
                        // as "12.5" under a culture with a dot separator and as "12,5" under one
                        // with a comma.
                        SettingsHelper.SaveSetting("skipdutyofcareprice", value.ToString(), dc);
                        _dutyOfCarePrice = value;
                    }
                }
            }

            /// <summary>
            /// This follows the same decimal rules as DutyOfCarePrice. Starting from 0m, assigning
            /// 0.00m is no change, while assigning 1.5m saves "1.5" or "1,5" depending on culture.
            /// </summary>
            public decimal DutyOfCareDailyPrice
            {
                get { return _dutyOfCareDailyPrice; }
                set
                {
                    if (value != _dutyOfCareDailyPrice)
                    {
                        SettingsHelper.SaveSetting("skipdutyofcaredailyprice", value.ToString(), dc);
                        _dutyOfCareDailyPrice = value;
                    }
                }
            }

            /// <summary>
            /// The key "skipdocrollingyear" does not echo the property name. Searching storage by
            /// the property name would not find it.
            /// </summary>
            public bool RollingYear
            {
                get { return _rollingYear; }
                set
                {
                    if (value != _rollingYear)
                    {
                        SettingsHelper.SaveSetting("skipdocrollingyear", value.ToString(), dc);
                        _rollingYear = value;
                    }
                }
            }

            /// <summary>
            /// Setting this to true saves "True". Setting it to true again is a no-op because the
            /// field already matches.
            /// </summary>
            public bool EnableDutyOfCareEmails
            {
                get { return _enableDutyOfCareEmails; }
                set
                {
                    if (value != _enableDutyOfCareEmails)
                    {
                        SettingsHelper.SaveSetting("skipenabledutyofcareemails", value.ToString(), dc);
                        _enableDutyOfCareEmails = value;
                    }
                }
            }

            /// <summary>
            /// The grouping values are one string. Any splitting into separate values happens
            /// elsewhere, so a list must be passed in already joined.
            /// </summary>
            public string DoCGroupingValues
            {
                get { return _doCGroupingValues; }
                set
                {
                    if (value != _doCGroupingValues)
                    {
                        SettingsHelper.SaveSetting("skipdocgroupingvalues", value.ToString(), dc);
                        _doCGroupingValues = value;
                    }
                }
            }

            /// <summary>
            /// The key ends in "groupnames" while the property ends in "Groups". The key string,
            /// not the property name, is what SaveSetting receives.
            /// </summary>
            public string DocRunProductGroups
            {
                get { return _docRunProductGroups; }
                set
                {
                    if (value != _docRunProductGroups)
                    {
                        SettingsHelper.SaveSetting("skipdocrunproductgroupnames", value.ToString(), dc);
                        _docRunProductGroups = value;
                    }
                }
            }

            /// <summary>
            /// No address format check is made here. Any string other than the current one,
            /// including one that is not an email address, is saved.
            /// </summary>
            public string DocEmailFromAddress
            {
                get { return _docEmailFromAddress; }
                set
                {
                    if (value != _docEmailFromAddress)
                    {
                        SettingsHelper.SaveSetting("skipdocemailfromaddress", value.ToString(), dc);
                        _docEmailFromAddress = value;
                    }
                }
            }

            /// <summary>
            /// This flag is stored separately from DocEmailFromAddress. Changing one never saves
            /// the other.
            /// </summary>
            public bool DocEmailFromAddressIsNoReply
            {
                get { return _docEmailFromAddressIsNoReply; }
                set
                {
                    if (value != _docEmailFromAddressIsNoReply)
                    {
                        SettingsHelper.SaveSetting("skipdocemailfromaddressisnoreply", value.ToString(), dc);
                        _docEmailFromAddressIsNoReply = value;
                    }
                }
            }

            /// <summary>
            /// This follows the same boolean pattern, with a key prefixed "skip" and otherwise
            /// matching the property name in lower case.
            /// </summary>
            public bool SupplierDefaultUnitOfSaleOverride
            {
                get { return _supplierDefaultUnitOfSaleOverride; }
                set
                {
                    if (value != _supplierDefaultUnitOfSaleOverride)
                    {
                        SettingsHelper.SaveSetting("skipsupplierdefaultunitofsaleoverride", value.ToString(), dc);
                        _supplierDefaultUnitOfSaleOverride = value;
                    }
                }
            }

            /// <summary>
            /// This is the only SkipObject setter that passes value itself rather than
            /// value.ToString(). A null assignment therefore reaches SaveSetting instead of
            /// throwing here, and what happens next depends on SaveSetting.
            /// </summary>
            public string DefaultVehicleOwnerForSkipVehicleSchedule
            {
                get { return _defaultVehicleOwnerForSkipVehicleSchedule; }
                set
                {
                    if (value != _defaultVehicleOwnerForSkipVehicleSchedule)
                    {
                        SettingsHelper.SaveSetting("skipdefaultvehicleownerforskipvehicleschedule", value, dc);
                        _defaultVehicleOwnerForSkipVehicleSchedule = value;
                    }
                }
            }

            /// <summary>
            /// The key uses a "skips_" prefix, which differs from the "skip_" and "skip" prefixes
            /// used elsewhere in this class.
            /// </summary>
            public bool UseExtraChargeOutletForExtraChargeTransactions
            {
                get { return _useExtraChargeOutletForExtraChargeTransactions; }
                set
                {
                    if (value != _useExtraChargeOutletForExtraChargeTransactions)
                    {
                        SettingsHelper.SaveSetting("skips_useextrachargeoutletforextrachargetransactions", value.ToString(), dc);
                        _useExtraChargeOutletForExtraChargeTransactions = value;
                    }
                }
            }

            /// <summary>
            /// This defaults to false. A new instance reports false until a setter receives true,
            /// which also saves "True" under "skips_qtymultiplierincludesextracharges".
            /// </summary>
            public bool QtyMultiplierIncludesExtraCharges
            {
                get { return _qtyMultiplierIncludesExtraCharges; }
                set
                {
                    if (value != _qtyMultiplierIncludesExtraCharges)
                    {
                        SettingsHelper.SaveSetting("skips_qtymultiplierincludesextracharges", value.ToString(), dc);
                        _qtyMultiplierIncludesExtraCharges = value;
                    }
                }
            }

            /// <summary>
            /// The five UpdatePriceExtraChargeRequireValid flags all default to true and save
            /// independently. Each key begins "skippriceupdateextracharge", with the words in a
            /// different order from the property name.
            /// </summary>
            public bool UpdatePriceExtraChargeRequireValidProduct
            {
                get { return _updatePriceExtraChargeRequireValidProduct; }
                set
                {
                    if (value != _updatePriceExtraChargeRequireValidProduct)
                    {
                        SettingsHelper.SaveSetting("skippriceupdateextrachargerequirevalidproduct", value.ToString(), dc);
                        _updatePriceExtraChargeRequireValidProduct = value;
                    }
                }
            }

            /// <summary>
            /// Turning this off saves "False" under its own key and leaves the other four
            /// require-valid flags as they are.
            /// </summary>
            public bool UpdatePriceExtraChargeRequireValidOutlet
            {
                get { return _updatePriceExtraChargeRequireValidOutlet; }
                set
                {
                    if (value != _updatePriceExtraChargeRequireValidOutlet)
                    {
                        SettingsHelper.SaveSetting("skippriceupdateextrachargerequirevalidoutlet", value.ToString(), dc);
                        _updatePriceExtraChargeRequireValidOutlet = value;
                    }
                }
            }

            /// <summary>
            /// This is independent of the product and outlet flags. Each flag is compared and saved
            /// only against its own field.
            /// </summary>
            public bool UpdatePriceExtraChargeRequireValidUnit
            {
                get { return _updatePriceExtraChargeRequireValidUnit; }
                set
                {
                    if (value != _updatePriceExtraChargeRequireValidUnit)
                    {
                        SettingsHelper.SaveSetting("skippriceupdateextrachargerequirevalidunit", value.ToString(), dc);
                        _updatePriceExtraChargeRequireValidUnit = value;
                    }
                }
            }

            /// <summary>
            /// This has the same pattern. Assigning true when the field is already true makes no
            /// SaveSetting call.
            /// </summary>
            public bool UpdatePriceExtraChargeRequireValidDate
            {
                get { return _updatePriceExtraChargeRequireValidDate; }
                set
                {
                    if (value != _updatePriceExtraChargeRequireValidDate)
                    {
                        SettingsHelper.SaveSetting("skippriceupdateextrachargerequirevaliddate", value.ToString(), dc);
                        _updatePriceExtraChargeRequireValidDate = value;
                    }
                }
            }

            /// <summary>
            /// This is the last of the five require-valid flags. Like the others, it writes only
            /// when its own value actually changes.
            /// </summary>
            public bool UpdatePriceExtraChargeRequireValidQty
            {
                get { return _updatePriceExtraChargeRequireValidQty; }
                set
                {
                    if (value != _updatePriceExtraChargeRequireValidQty)
                    {
                        SettingsHelper.SaveSetting("skippriceupdateextrachargerequirevalidqty", value.ToString(), dc);
                        _updatePriceExtraChargeRequireValidQty = value;
                    }
                }
            }
            #endregion
        }

        public partial class MaterialObject
        {
            /// <summary>
            /// This is the only property in this file with no SaveSetting call. Assigning a new
            /// scheduler swaps the in-memory object and persists nothing. The != test uses
            /// MaterialsSchedulerObject's equality operator, which is a reference comparison unless
            /// that type overloads it.
            /// </summary>
            public MaterialsSchedulerObject Scheduler
            {
                get { return _scheduler; }
                set
                {
                    if (value != _scheduler)
                    {
                        _scheduler = value;
                    }
                }
            }

            /// <summary>
            /// MaterialObject setters use the same compare, save, then assign order, so a save that
            /// throws leaves the old value in the field.
            /// </summary>
            public bool EnableOrderSpend
            {
                get { return _enableOrderSpend; }
                set
                {
                    if (value != _enableOrderSpend)
                    {
                        SettingsHelper.SaveSetting("materialenableorderspend", value.ToString(), dc);
                        _enableOrderSpend = value;
                    }
                }
            }

            /// <summary>
            /// This key and the other material keys are written without a separator after
            /// "material". The text must match wherever the setting is used.
            /// </summary>
            public bool OrderRefUnique
            {
                get { return _orderRefUnique; }
                set
                {
                    if (value != _orderRefUnique)
                    {
                        SettingsHelper.SaveSetting("materialorderrefunique",value.ToString(), dc);
                        _orderRefUnique = value;
                    }
                }
            }

            /// <summary>
            /// int.ToString() gives the digits as text, so assigning 2 saves "2". There is no range
            /// check, so any int that differs from the current value is saved.
            /// </summary>
            public int InputTemplate
            {
                get { return _inputTemplate; }
                // The closing brace after the assignment shares a line with it. This is only
                // layout: the save and the assign still run only inside the if.
                set {
                    if (value != _inputTemplate)
                    {
                        SettingsHelper.SaveSetting("materialinputtemplate",value.ToString(), dc);
                        _inputTemplate = value;}
                }
            }

            /// <summary>
            /// This has the same boolean pattern, saved under
            /// "materialshowscheduleoverloadsizemsg".
            /// </summary>
            public bool ShowScheduleOverLoadsizeMsg
            {
                get { return _showScheduleOverLoadsizeMsg; }
                set
                {
                    if (value != _showScheduleOverLoadsizeMsg)
                    {
                        SettingsHelper.SaveSetting("materialshowscheduleoverloadsizemsg", value.ToString(), dc);
                        _showScheduleOverLoadsizeMsg = value;
                    }
                }
            }

            /// <summary>
            /// Hours are stored as strings with no parsing or range check, so "25" or "abc" is
            /// saved as given.
            /// </summary>
            public string DispatchOverviewStartHour
            {
                get { return _dispatchOverviewStartHour; }
                set
                {
                    if (value != _dispatchOverviewStartHour)
                    {
                        SettingsHelper.SaveSetting("materialdispatchoverviewstarthour", value.ToString(), dc);
                        _dispatchOverviewStartHour = value;
                    }
                }
            }

            /// <summary>
            /// This is compared and saved independently of DispatchOverviewStartHour. Nothing here
            /// checks that the end hour falls after the start hour.
            /// </summary>
            public string DispatchOverviewEndHour
            {
                get { return _dispatchOverviewEndHour; }
                set
                {
                    if (value != _dispatchOverviewEndHour)
                    {
                        SettingsHelper.SaveSetting("materialdispatchoverviewendhour", value.ToString(), dc);
                        _dispatchOverviewEndHour = value;
                    }
                }
            }

            /// <summary>
            /// The key includes "dispatchoverview" even though the property name does not. Use the
            /// key as written.
            /// </summary>
            public bool ShowToBeLabTested
            {
                get { return _showToBeLabTested; }
                set { 
                    if(value!=_showToBeLabTested){
                        SettingsHelper.SaveSetting("materialdispatchoverviewshowtobelabtested", value.ToString(), dc);
                        _showToBeLabTested=value;
                    }
                }
            }

            /// <summary>
            /// This follows the same pattern. It saves "True" or "False" under
            /// "materialdispatchoverviewsplitloadsonexport".
            /// </summary>
            public bool DispatchOverviewSplitLoadsOnExport
            {
                get { return _dispatchOverviewSplitLoadsOnExport; }
                set
                {
                    if (value != _dispatchOverviewSplitLoadsOnExport)
                    {
                        SettingsHelper.SaveSetting("materialdispatchoverviewsplitloadsonexport", value.ToString(), dc);
                        _dispatchOverviewSplitLoadsOnExport = value;
                    }
                }
            }

            /// <summary>
            /// This key has no "material" prefix. Copy it character for character wherever the same
            /// setting is needed.
            /// </summary>
            public bool DispatchOverviewLoadTodaysDateOnLoad
            {
                get { return _dispatchOverviewLoadTodaysDateOnLoad; }
                set
                {
                    if (value != _dispatchOverviewLoadTodaysDateOnLoad)
                    {
                        SettingsHelper.SaveSetting("dispatchoverviewtoadtodaysdateonload", value.ToString(), dc);
                        _dispatchOverviewLoadTodaysDateOnLoad = value;
                    }
                }
            }

            /// <summary>
            /// The compact brace layout does not change behaviour: it compares, then saves, then
            /// assigns, as in the other setters.
            /// </summary>
            public bool DispatchOverviewPreSetUserLocation
            {
                get { return _dispatchOverviewPreSetUserLocation; }
                set { 
                    if(value!=_dispatchOverviewPreSetUserLocation){
                        SettingsHelper.SaveSetting("dispatchoverviewpresetuserlocation", value.ToString(), dc);
                        _dispatchOverviewPreSetUserLocation=value;
                    }
                }
            }

            /// <summary>
            /// The key has no "material" prefix, like the two dispatch-overview keys above it.
            /// </summary>
            public bool DispatchOverviewCSVIncludeDate
            {
                get { return _dispatchOverviewCSVIncludeDate; }
                set
                {
                    if (value != _dispatchOverviewCSVIncludeDate)
                    {
                        SettingsHelper.SaveSetting("dispatchoverviewcsvincludedate", value.ToString(), dc);
                        _dispatchOverviewCSVIncludeDate = value;
                    }
                }
            }

            /// <summary>
            /// The three ExtRef label keys are the mixed-case property names themselves. A null
            /// assignment differs from a non-null current value and throws at value.ToString()
            /// before anything is saved.
            /// </summary>
            public string MaterialExtRef1Label
            {
                get { return _MaterialExtRef1Label; }
                set
                {
                    if (value != _MaterialExtRef1Label)
                    {
                        SettingsHelper.SaveSetting("MaterialExtRef1Label", value.ToString(), dc);
                        _MaterialExtRef1Label = value;
                    }
                    
                }
            }

            /// <summary>
            /// This is independent of the other two labels. Changing it writes only the
            /// "MaterialExtRef2Label" key.
            /// </summary>
            public string MaterialExtRef2Label
            {
                get { return _MaterialExtRef2Label; }
                set
                {
                    if (value != _MaterialExtRef2Label)
                    {
                        SettingsHelper.SaveSetting("MaterialExtRef2Label", value.ToString(), dc);
                        _MaterialExtRef2Label = value;
                    }
                    
                }
            }

            /// <summary>
            /// This follows the same rules as the other labels: comparison is by string content,
            /// and an identical label makes no call.
            /// </summary>
            public string MaterialExtRef3Label
            {
                get { return _MaterialExtRef3Label; }
                set
                {
                    if (value != _MaterialExtRef3Label)
                    {
                        SettingsHelper.SaveSetting("MaterialExtRef3Label", value.ToString(), dc);
                        _MaterialExtRef3Label = value;
                    }
                    
                }
            }

            /// <summary>
            /// The getter is spread over several lines, but it simply returns the field. The setter
            /// follows the usual compare-save-assign order.
            /// </summary>
            public bool PreFillAccountAddressDetails
            {
                get
                {
                    return _preFillAccountAddressDetails;
                }
                set
                {
                    if (value != _preFillAccountAddressDetails)
                    {
                        SettingsHelper.SaveSetting("materialnewaddprefillaccdetails", value.ToString(), dc);
                        _preFillAccountAddressDetails = value;
                    }
                }
            }

            /// <summary>
            /// This reads and writes the field _showCashTickboc and saves under
            /// "materialshowcashtickbox". The field name and the key are spelled differently, so
            /// each must be used as written.
            /// </summary>
            public bool ShowCashTickbox
            {
                get { return _showCashTickboc; }
                set
                {
                    if (value != _showCashTickboc)
                    {
                        SettingsHelper.SaveSetting("materialshowcashtickbox",value.ToString(), dc);
                        _showCashTickboc = value;
                    }
                }
            }

            /// <summary>
            /// The key "allowmatticketnochange" has no "material" prefix. Its layout is compact,
            /// but it follows the same compare-save-assign flow.
            /// </summary>
            public bool AllowTicketNoChange
            {
                get { return _allowTicketNoChange; }
                set { 
                    if(value!=_allowTicketNoChange){
                        SettingsHelper.SaveSetting("allowmatticketnochange", value.ToString(), dc);
                        _allowTicketNoChange=value;
                    }
                }
            }

            /// <summary>
            /// Setting this to true saves "True" under "materialallowzerovaluecashjobgeneration".
            /// Assigning the same value again writes nothing.
            /// </summary>
            public bool AllowZeroValueCashJobGeneration
            {
                get { return _allowZeroValueCashJobGeneration; }
                set
                {
                    if (value != _allowZeroValueCashJobGeneration)
                    {
                        SettingsHelper.SaveSetting("materialallowzerovaluecashjobgeneration", value.ToString(), dc);
                        _allowZeroValueCashJobGeneration = value;
                    }
                }
            }

            /// <summary>
            /// This is compared against its own field and saved under a "material" key. The same
            /// boolean flow applies.
            /// </summary>
            public bool CustomerOrderNoNeedsValue
            {
                get { return _customerOrderNoNeedsValue; }
                set
                {
                    if (value != _customerOrderNoNeedsValue)
                    {
                        SettingsHelper.SaveSetting("materialcustomerordernoneedsvalue", value.ToString(), dc);
                        _customerOrderNoNeedsValue = value;
                    }
                }
            }

            /// <summary>
            /// This follows the same boolean pattern, and the save comes before the field changes.
            /// </summary>
            public bool DefaultSplitJobsInGrouping
            {
                get { return _defaultSplitJobsInGrouping; }
                set
                {
                    if (value != _defaultSplitJobsInGrouping)
                    {
                        SettingsHelper.SaveSetting("materialdefaultsplitjobsingrouping", value.ToString(), dc);
                        _defaultSplitJobsInGrouping = value;
                    }
                }
            }

            /// <summary>
            /// This has the same compare-save-assign order. A save that throws leaves the previous
            /// answer in place for readers.
            /// </summary>
            public bool AllowPastOrderDates
            {
                get { return _allowPastOrderDates; }
                set
                {
                    if (value != _allowPastOrderDates)
                    {
                        SettingsHelper.SaveSetting("materialallowpastorderdates", value.ToString(), dc);
                        _allowPastOrderDates = value;
                    }
                }
            }

            /// <summary>
            /// This is the last setting in MaterialObject. Like the rest, it writes "True" or
            /// "False" only when the new value differs from the stored one.
            /// </summary>
            public bool CustOrderNoCheckDuplicate
            {
                get { return _custOrderNoCheckDuplicate; }
                set
                {
                    if (value != _custOrderNoCheckDuplicate)
                    {
                        SettingsHelper.SaveSetting("materialcustordernocheckduplicate", value.ToString(), dc);
                        _custOrderNoCheckDuplicate = value;
                    }
                }
            }
        }
    }
}
