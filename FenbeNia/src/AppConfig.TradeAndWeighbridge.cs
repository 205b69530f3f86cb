/*
 * Declares, inside the partial AppConfig class, default values for trade settings and
 * read-through, write-on-change properties for arrears empty-charge settings, letter headers and
 * footers, and weighbridge settings. Almost every property setter follows one rule. It compares
 * the incoming value with its backing field and, only when they differ, calls
 * SettingsHelper.SaveSetting with a fixed key string, the value's text and dc, then updates the
 * field. Assigning an equal value makes no call. Getters mostly return the backing field. The
 * tare-file expiry getters cap their result at 9999, and WasteAnalyserMode falls back to reading
 * an older key while its field is 0.
 */
using SO = FenbeNia.Settings.Objects;
using FenbeNia;
using FenbeNia.Settings.Objects;

namespace FenbeNia
{
    public partial class AppConfig
    {

        public partial class TradeObject
        {
            /// <summary>
            /// Created eagerly so the disposals settings object is non-null from construction;
            /// SO.Trade.DisposalsObject and Settings.Objects.Trade.DisposalsObject name the same
            /// type, once through the alias and once through the namespace.
            /// </summary>
            private SO.Trade.DisposalsObject _disposals = new Settings.Objects.Trade.DisposalsObject();
            /// <summary>
            /// Every frequency flag from here down to _frequencyShowIndividual starts as true, so
            /// each frequency option is shown until something sets its flag to false.
            /// </summary>
            private bool _showContractDuration = true;
            private bool _frequencyShowMonthlyAdvanceDD = true;
            private bool _frequencyShowMonthlyScheduledAdvance = true;
            private bool _frequencyShowMonthlyScheduledArrears = true;
            private bool _frequencyShowQuarterlyScheduledAdvance = true;
            private bool _frequencyShowQuarterlyScheduledArrears = true;
            private bool _frequencyShowSixMonthScheduledAdvance = true;
            private bool _frequencyShowSixMonthScheduledArrears = true;
            private bool _frequencyShowAnnualScheduledAdvance = true;
            private bool _frequencyShowMonthlyScheduledAdvanceDD = true;
            private bool _frequencyShowMonthlyScheduledArrearsDD = true;
            private bool _frequencyShowQuarterlyScheduledAdvanceDD = true;
            private bool _frequencyShowQuarterlyScheduledArrearsDD = true;
            private bool _frequencyShowSixMonthScheduledAdvanceDD = true;
            private bool _frequencyShowSixMonthScheduledArrearsDD = true;
            private bool _frequencyShowAnnualScheduledAdvanceDD = true;
            private bool _frequencyShowMonthlyAdvance = true;
            private bool _frequencyShowQuarterlyAdvance = true;
            private bool _frequencyShowQuarterlyAdvanceDD = true;
            private bool _frequencyShowSixMonthAdvance = true;
            private bool _frequencyShowSixMonthArrears = true;
            private bool _frequencyShowMonthlyArrearsDD = true;
            private bool _frequencyShowMonthlyArrears = true;
            private bool _frequencyShowQuarterlyArrears = true;
            private bool _frequencyShowTwelveMonthArrears = true;
            private bool _frequencyShowAnnualAdvance = true;
            private bool _frequencyShowDaily = true;
            private bool _frequencyShowWeekly = true;
            private bool _frequencyShowMonthly = true;
            private bool _frequencyShowIndividual = true;
            /// <summary>
            /// The block from here to _docUseNewPage mixes bools, strings and ints; string defaults
            /// are empty text rather than null, so string comparisons and ToString calls on them do
            /// not hit a null reference at start.
            /// </summary>
            private bool _reimburseUncollectedDefault = false;
            private string _collectionCycleStartDate = "";
            private string _maxCollectionsBehaviour = "";
            /// <summary>
            /// Kept as an int, unlike _daysInAdvanceToCreateRounds below.
            /// </summary>
            private int _weeksInCollectionCycle = 2;
            private bool _allowRoundDeleteViaTemplateMove = false;
            private bool _templateOrderAdvanced = true;
            /// <summary>
            /// Held as the text "7" rather than a number, while the next field holds the int 3, so
            /// this one is not numeric until something parses it.
            /// </summary>
            private string _daysInAdvanceToCreateRounds = "7";
            private int _daysInAdvanceToSendRounds = 3;
            private int _alertFirstCollTimeSpan = 14;
            private bool _docUseNewPage = false;

            /// <summary>
            /// Duty-of-care block: the new-feature flag starts on, while prices start at 0 decimal,
            /// the template id at 0, text settings empty and emails off.
            /// </summary>
            private bool _dutyOfCareNewEnabled = true;
            private string _dutyOfCareDate = "";
            /// <summary>
            /// Decimal rather than double, so price values keep exact base-10 fractions such as
            /// 0.10.
            /// </summary>
            private decimal _dutyOfCarePrice = 0;
            private decimal _dutyOfCareDailyPrice = 0;
            private int _dutyOfCareTemplate = 0;
            private string _selectedDutyOfCare = "";
            private string _docRunProductGroups = "";
            private string _doCGroupingValues = "";
            private bool _enableDutyOfCareEmails = false;


            /// <summary>
            /// The single bools declared from here down keep the default shown on each line; there
            /// is no shared rule between them beyond that.
            /// </summary>
            private bool _rollingYear = false;

            private string _selectedTradeRoundsheet = "";
            private bool _showRoundCompletionExtraDetails = false;

            private bool _excludeOnStopCollections = false;
            private string _closureCharge = "";
            private bool _showRoundSheetVehicleInfoBoxes = false;

            private bool _roundSheetSeperateOneOffCollections = true;

            private bool _showSimpleNames = false;


            private bool _templatePatternMultiSchedule = true;


            /// <summary>
            /// Contract item defaults start as empty text, meaning no product, unit, outlet or
            /// waste type is preselected by these fields alone.
            /// </summary>
            private string _contractItemProductDefault = "";
            private string _contractItemUnitDefault = "";
            private string _contractItemOutletDefault = "";
            private string _contractItemWasteTypeDefault = "";

            private bool _useSPForRoundView = true;

            private bool _useRoundDetails2 = false;


            private bool _completeCollectionAssignedAllBinLifts = false;

            private bool _collectionCompleteUseProEstWeights = false;

            private bool _collectionCompleteUseProductEstimatedWeightWhenZero = false;


            private bool _emptyBinChargeExcludeKeyCustomers = true;

            private bool _addAddressNotesToCollection = true;
            private bool _addContractItemNotesToCollection = true;

            private bool _completeCollectionPBWMustHaveWeight = true;

            private bool _mobileExcludeOneOffInSuspension = true;

            private bool _warnForDisposalOnRoundComplete = false;

            private bool _defaultRetainCollectionOrderOnTransfer = false;

            private bool _roundDetailsUseMobileTimeComplete = false;

            private bool _doNotCreateEmptyBinChargesForAccountsOnStop = false;

            private bool _showAssignOnlyButton = false;

            private bool _accountDDPushToContract = true;
            private bool _autoTickCreateBins = true;

            private bool _mobileAllocateBinLiftRFID = false;

            private bool _binStockAutoAssignExcludeRFID = true;

            private bool _allowPayments = false;

            private bool _logoutAfterRoundCompletion = true;

            private bool _DisableCASIOHandheldCommunication = true;
            private bool _tradeShowHandheldChanges = true;

            private bool _completeCollectionOnReceive = true;

            /// <summary>
            /// Default frequency is stored as the text "1", not as an int.
            /// </summary>
            private string _defaultFrequency = "1";

            private string _emailExceptionsRaised = "";

            /// <summary>
            /// Product, unit and outlet start as required on contracts, while waste type starts as
            /// not required.
            /// </summary>
            private bool _contractProductRequired = true;
            private bool _contractUnitRequired = true;
            private bool _contractOutletRequired = true;
            private bool _contractWasteTypeRequired = false;
            /// <summary>
            /// Nullable so "no default fuel cost" (null) stays distinct from a cost of exactly 0.
            /// </summary>
            private decimal? _defaultFuelCost = null;
            private string _surchargeProductSwitch = "";
            /// <summary>
            /// Self-contained charge flags: weekly and full-year-only start off, while creating a
            /// full year by default starts on.
            /// </summary>
            private bool _selfContainedChargesWeekly = false;
            private bool _selfContainedChargesFullYearOnly = false;
            private bool _selfContainedChargesDefaultCreateFullYear = true;
            private bool _SCCUseStartDateForAdvanceCharges = false;
            private bool _surchargeSwithToWasteType = true;
            private bool _sCCQtyBreakdown = false;
            private bool _checkScheduleQty = true;
            private bool _scheduleEnableNearestFeature = true;
            /// <summary>
            /// Starts true, so overriding price is disabled until changed.
            /// </summary>
            private bool _disableOverridePrice = true;


            private bool _contractItemSignatureRequired = false;
            private bool _enablePBWPayPerTon = false;
            private bool _pbwCollectionCompleteNeedsBinLift = false;

            /// <summary>
            /// Email sender address starts empty, and the no-reply flag beside it starts false.
            /// </summary>
            private string _docEmailFromAddress = "";
            private bool _tradeActionEventGen1ColDef = false;
            private bool _tradeActionEventDisableDefaultUnit = false;
            private bool _tradeActionEventDisableDefaultDate = false;
            private bool _tradeActionEventEnablePayment = false;
            private bool _docEmailFromAddressIsNoReply = false;

            private bool _collectionMapUseSiteName = false;
            private bool _collectionMapUseCollectedOrderAsPinValue = false;
            private bool _onRoundCompleteCompleteAll = false;

            private bool _contractItemSalesRepRequired = false;
            private bool _enableCustomSchedules = false;
            private bool _schedulerDisableNewContract = false;
            private bool _schedulerShowOnlyTradeProducts = true;

            /// <summary>
            /// Container weight alert recipient, subject and body are three independent text
            /// settings, all empty by default.
            /// </summary>
            private string _containerWeightAlertEmailTo = "";
            private string _containerWeightAlertSubject = "";
            private string _containerWeightAlertBody = "";

            /// <summary>
            /// An int that starts at 2; its meaning is not expressed anywhere in this class.
            /// </summary>
            private int _actionEventDateMonth = 2;
            private bool _overWeightBinAlertEnable = false;
            private bool _overWeightEmailInMassGenerationEnabled = false;

            /// <summary>
            /// Overweight bin email Bcc, subject and content start empty and are set independently
            /// of the overweight alert flags above.
            /// </summary>
            private string _overweightBinEmailBcc = "";
            private string _overweightBinEmailSubject = "";
            private string _overweightBinEmailContent = "";


            private bool roundCollectionDeletedSendMobileNotification = false;

            /// <summary>
            /// Pay-by-weight default rate and threshold are held as text, not numbers, and start
            /// empty.
            /// </summary>
            private bool _enablePayByWeightDefault = false;
            private string _payByWeightDefaultRate = "";
            private string _payByWeightDefaultAbove = "";
            private bool _pbwGenerateTransactionAsOverweightCharge = false;

            private bool _pbwIncludeZeroWeightDefaultValue = false;

            /// <summary>
            /// Created eagerly so code reaching the arrears empty-charge settings through this
            /// object does not meet a null reference at start.
            /// </summary>
            private ArrearsEmptyChargeObject _arrearsEmptyCharge = new ArrearsEmptyChargeObject();
        }


        public partial class ArrearsEmptyChargeObject
        {

            private bool _enabled = false;
            /// <summary>
            /// Write-on-change flag. Setting true when the field is false calls SaveSetting with
            /// key "tradearrearsemptyenabled" and the text "True", because bool.ToString yields
            /// "True" or "False". Setting true a second time makes no call. The field is updated
            /// only after SaveSetting returns, so if that call throws, the getter still reports the
            /// old value.
            /// </summary>
            public bool Enabled
            {
                get { return this._enabled; }
                set
                {
                    if (value != this._enabled)
                    {
                        SettingsHelper.SaveSetting("tradearrearsemptyenabled", value.ToString(), dc);
                        this._enabled = value;
                    }
                }
            }

            private string _minCount = "";
            /// <summary>
            /// Minimum count is kept as free text and not parsed here, so "abc" is accepted and
            /// saved as is. ToString on a string returns the same string, but assigning null while
            /// the field differs throws a NullReferenceException at value.ToString(), leaving the
            /// field unchanged.
            /// </summary>
            public string MinCount
            {
                get { return this._minCount; }
                set
                {
                    if (value != this._minCount)
                    {
                        SettingsHelper.SaveSetting("tradearrearsemptymincount", value.ToString(), dc);
                        this._minCount = value;
                    }
                }
            }

            private string _price = "";
            /// <summary>
            /// Price is also plain text with no numeric check. String != is an ordinal,
            /// case-sensitive comparison, so "5.0" and "5" count as different and the second
            /// assignment triggers a save.
            /// </summary>
            public string Price
            {
                get { return this._price; }
                set
                {
                    if (value != this._price)
                    {
                        SettingsHelper.SaveSetting("tradearrearsemptyprice", value.ToString(), dc);
                        this._price = value;
                    }
                }
            }

            private bool _asPercent = false;
            /// <summary>
            /// Stored under its own key, independent of Price; flipping this flag does not re-save
            /// the price text.
            /// </summary>
            public bool AsPercent
            {
                get { return this._asPercent; }
                set
                {
                    if (value != this._asPercent)
                    {
                        SettingsHelper.SaveSetting("tradearrearsemptyaspercent", value.ToString(), dc);
                        this._asPercent = value;
                    }
                }
            }

        }

        public partial class LetterObject
        {

            private string _portraitHeader = "";
            /// <summary>
            /// Header text for portrait letters, empty by default. Any change, even only in letter
            /// case or whitespace, differs under ordinal comparison and is passed to SaveSetting
            /// before the field changes.
            /// </summary>
            public string PortraitHeader
            {
                get { return this._portraitHeader; }
                set
                {
                    if (value != this._portraitHeader)
                    {
                        SettingsHelper.SaveSetting("letterportraitheader", value.ToString(), dc);
                        this._portraitHeader = value;
                    }
                }
            }

            private string _portraitFooter = "";
            /// <summary>
            /// Same write-on-change rule as the header, under its own key, so header and footer are
            /// saved separately.
            /// </summary>
            public string PortraitFooter
            {
                get { return this._portraitFooter; }
                set
                {
                    if (value != this._portraitFooter)
                    {
                        SettingsHelper.SaveSetting("letterportraitfooter", value.ToString(), dc);
                        this._portraitFooter = value;
                    }
                }
            }

        }


        /// <summary>
        /// Weighbridge configuration
        /// </summary>
        public partial class WeighbridgeObject
        {
            private PartLoadObject _partLoad;
            /// <summary>
            /// Plain get and set with no change check and no SaveSetting call, so assigning here
            /// changes only the in-memory reference. The field declaration gives no initial value,
            /// and null is accepted.
            /// </summary>
            public PartLoadObject PartLoad
            {
                get { return this._partLoad; }
                set { this._partLoad = value; }
            }

            /// <summary>
            /// No SaveSetting call either; only the reference is replaced.
            /// </summary>
            public LoadAnalysisObject LoadAnalysis
            {
                get { return this._loadAnalysis; }
                set
                {
                    // Casting both sides to object forces reference comparison, so an overloaded
                    // == on LoadAnalysisObject is bypassed. Only a different instance is assigned,
                    // and assigning the same instance leaves the field as it was.
                    if ((object)value != (object)this._loadAnalysis)
                    {
                        this._loadAnalysis = value;
                    }

                }
            }

            /// <summary>
            /// Template ids are ints saved as their decimal text, for example 12 is saved as "12".
            /// No range check is made, so 0 or negative ids are accepted.
            /// </summary>
            public int InputTemplate
            {
                get { return this._inputTemplate; }
                set
                {
                    if (value != this._inputTemplate)
                    {
                        SettingsHelper.SaveSetting("weighbridgeinputtemplate", value.ToString(), dc);
                        this._inputTemplate = value;
                    }
                }
            }


            public int PrintTicketTemplate
            {
                get { return this._printTicketTemplate; }
                set
                {
                    if (value != this._printTicketTemplate)
                    {
                        SettingsHelper.SaveSetting("weighbridgeprinttickettemplate", value.ToString(), dc);
                        this._printTicketTemplate = value;
                    }
                }
            }

            /// <summary>
            /// Text with the same change rule; there is no length or format check.
            /// </summary>
            public string CEMark
            {
                get { return this._ceMark; }
                set
                {
                    if (value != this._ceMark)
                    {
                        SettingsHelper.SaveSetting("cemark", value.ToString(), dc);
                        this._ceMark = value;
                    }
                }
            }

            /// <summary>
            /// No lower or upper bound is enforced here, so a width of 0 or below is stored and
            /// saved as given.
            /// </summary>
            public int SignaturePenWidth
            {
                get { return this._signaturePenWidth; }
                set
                {
                    if (value != this._signaturePenWidth)
                    {
                        SettingsHelper.SaveSetting("weighbridgesignaturepenwidth", value.ToString(), dc);
                        this._signaturePenWidth = value;
                    }
                }
            }


            /// <summary>
            /// Compares field then value, the reverse order of the other setters, which gives the
            /// same result.
            /// </summary>
            public bool ConfirmSignitureRequired
            {
                get { return this._confirmSignitureRequired; }
                set
                {
                    if (this._confirmSignitureRequired != value)
                    {
                        SettingsHelper.SaveSetting("weighbridgeconfirmsigniturerequired", value.ToString(), dc);
                        this._confirmSignitureRequired = value;
                    }
                }
            }

            /// <summary>
            /// The getter caps the reported value at 9999 but the setter stores the raw number.
            /// Example: assigning 12000 saves "12000" and stores 12000, yet the getter returns
            /// 9999. Values below 9999, including negatives, are returned unchanged.
            /// </summary>
            public int TareFileExpiryDays
            {
                get
                {
                    if (this._tareFileExpiryDays > 9999)
                    {
                        return 9999;
                    }
                    else
                        return this._tareFileExpiryDays;
                }
                set
                {
                    // The comparison uses the raw field, not the capped value, so assigning 9999
                    // while the field holds 12000 still counts as a change and saves "9999".
                    if (value != this._tareFileExpiryDays)
                    {
                        SettingsHelper.SaveSetting("weighbridgetfexpirydays", value.ToString(), dc);
                        this._tareFileExpiryDays = value;
                    }
                }
            }

            /// <summary>
            /// Same cap at 9999 and raw storage as TareFileExpiryDays, under a separate key, so the
            /// alert days and expiry days are saved and capped independently.
            /// </summary>
            public int TareFileExpiryEmailAlertDays
            {
                get
                {
                    if (this._tareFileExpiryEmailAlertDays > 9999)
                    {
                        return 9999;
                    }
                    else
                        return this._tareFileExpiryEmailAlertDays;
                }
                set
                {
                    if (value != this._tareFileExpiryEmailAlertDays)
                    {
                        SettingsHelper.SaveSetting("weighbridgetfexpiryalertdays", value.ToString(), dc);
                        this._tareFileExpiryEmailAlertDays = value;
                    }
                }
            }

            /// <summary>
            /// Third use of the 9999 cap; setting 9999 when the stored value is above it counts as
            /// a change here as well.
            /// </summary>
            public int InternalTareFileExpiryDays
            {

                get
                {
                    if (this._internalTareFileExpiryDays > 9999)
                    {
                        return 9999;
                    }
                    else
                        return this._internalTareFileExpiryDays;
                }
                set
                {
                    if (value != this._internalTareFileExpiryDays)
                    {
                        SettingsHelper.SaveSetting("weighbridgeinternaltfexpirydays", value.ToString(), dc);
                        this._internalTareFileExpiryDays = value;
                    }
                }
            }

            /// <summary>
            /// A flag with the usual write-on-change rule; the getter reads the field without the
            /// this. prefix, which makes no difference.
            /// </summary>
            public bool SetCurrentTimeForLastValidTare
            {
                get { return _setCurrentTimeForLastValidTare; }
                set
                {
                    if (value != this._setCurrentTimeForLastValidTare)
                    {
                        SettingsHelper.SaveSetting("setcurrenttimeforlastvalidtare", value.ToString(), dc);
                        this._setCurrentTimeForLastValidTare = value;
                    }
                }
            }



            /// <summary>
            /// Nullable id. The != is lifted, so null to 5 counts as a change, while null to null
            /// does not. Nullable ToString gives "" for null, so clearing the id saves empty text,
            /// and 42 saves "42".
            /// </summary>
            public int? InternalAccountId
            {

                get { return this._internalAccountId; }
                set
                {
                    if (value != this._internalAccountId)
                    {
                        SettingsHelper.SaveSetting("weighbridgeinternalaccid", value.ToString(), dc);
                        this._internalAccountId = value;
                    }
                }
            }

            /// <summary>
            /// Required and mandatory flags from here through BayMandatory each save "True" or
            /// "False" under their own key only when the value actually changes.
            /// </summary>
            public bool PriceRequired
            {

                get { return this._priceRequired; }
                set
                {
                    if (value != this._priceRequired)
                    {
                        SettingsHelper.SaveSetting("wbpricerequired", value.ToString(), dc);
                        this._priceRequired = value;
                    }
                }
            }


            /// <summary>
            /// The property name and its backing field name differ slightly; it is the field that
            /// is read and written, and the key is passed as written.
            /// </summary>
            public bool CashTicketsCompletionRequireFullPayment
            {
                get { return this._cashTicketsCompleteRequireFullPayment; }
                set
                {
                    if (value != this._cashTicketsCompleteRequireFullPayment)
                    {
                        SettingsHelper.SaveSetting("wbcashticketscompletionrequirefullpayment", value.ToString(), dc);
                        this._cashTicketsCompleteRequireFullPayment = value;
                    }
                }
            }

            public bool ZoneMandatory
            {
                get { return this._zoneMandatory; }
                set
                {
                    if (value != this._zoneMandatory)
                    {
                        SettingsHelper.SaveSetting("wbzonemandatory", value.ToString(), dc);
                        this._zoneMandatory = value;
                    }
                }
            }

            public bool OutletMandatory
            {
                get { return this._outletMandatory; }
                set
                {
                    if (value != this._outletMandatory)
                    {
                        SettingsHelper.SaveSetting("wboutletmandatory", value.ToString(), dc);
                        this._outletMandatory = value;
                    }
                }
            }

            /// <summary>
            /// Flag with the same rule; its key has no "wb" prefix, unlike most neighbouring keys.
            /// </summary>
            public bool PreventZeroWeightForWB
            {
                get { return this._preventZeroWeightForWB; }
                set
                {
                    if (value != this._preventZeroWeightForWB)
                    {
                        SettingsHelper.SaveSetting("preventzeroweightforwb", value.ToString(), dc);
                        this._preventZeroWeightForWB = value;
                    }
                }
            }




            public bool ConsignmentNoteMandatory
            {
                get { return this._consignmentNoteMandatory; }
                set
                {
                    if (value != this._consignmentNoteMandatory)
                    {
                        SettingsHelper.SaveSetting("consignmentnotemandatory", value.ToString(), dc);
                        this._consignmentNoteMandatory = value;
                    }
                }
            }


            public bool AreaMandatory
            {
                get { return this._areaMandatory; }
                set
                {
                    if (value != this._areaMandatory)
                    {
                        SettingsHelper.SaveSetting("wbareamandatory", value.ToString(), dc);
                        this._areaMandatory = value;
                    }
                }
            }

            public bool CarrierRegMandatory
            {
                get { return this._carrierRegMandatory; }
                set
                {
                    if (value != this._carrierRegMandatory)
                    {
                        SettingsHelper.SaveSetting("wbcarrierregmandatory", value.ToString(), dc);
                        this._carrierRegMandatory = value;
                    }
                }
            }

            public bool HaulierMandatory
            {
                get { return this._haulierMandatory; }
                set
                {
                    if (value != this._haulierMandatory)
                    {
                        SettingsHelper.SaveSetting("wbhauliermandatory", value.ToString(), dc);
                        this._haulierMandatory = value;
                    }
                }
            }

            /// <summary>
            /// Stored under a different key from HaulierMandatory, so the two flags change
            /// independently; setting one never alters the other.
            /// </summary>
            public bool HaulierMandatoryOnComplete
            {
                get { return this._haulierMandatoryOnComplete; }
                set
                {
                    if (value != this._haulierMandatoryOnComplete)
                    {
                        SettingsHelper.SaveSetting("wbhauliermandatoryoncomplete", value.ToString(), dc);
                        this._haulierMandatoryOnComplete = value;
                    }
                }
            }

            public bool UnitMandatory
            {
                get { return this._unitMandatory; }
                set
                {
                    if (value != this._unitMandatory)
                    {
                        SettingsHelper.SaveSetting("wbunitmandatory", value.ToString(), dc);
                        this._unitMandatory = value;
                    }
                }
            }


            /// <summary>
            /// The property and field keep their spelling as written, and the key passed is
            /// "wbcontainermandatory".
            /// </summary>
            public bool ContainterMandatory
            {
                get { return this._ContainterMandatory; }
                set
                {
                    if (value != this._ContainterMandatory)
                    {
                        SettingsHelper.SaveSetting("wbcontainermandatory", value.ToString(), dc);
                        this._ContainterMandatory = value;
                    }
                }
            }


            /// <summary>
            /// The key string is passed to SaveSetting exactly as written, so a lookup for this
            /// setting must use the same text.
            /// </summary>
            public bool MaterialContainerMandatory
            {
                get { return this._materialContainerMandatory; }
                set
                {
                    if (value != this._materialContainerMandatory)
                    {
                        SettingsHelper.SaveSetting("wbmaterialcontainermadatory", value.ToString(), dc);
                        this._materialContainerMandatory = value;
                    }
                }
            }

            public bool BayMandatory
            {
                get { return this._bayMandatory; }
                set
                {
                    if (value != this._bayMandatory)
                    {
                        SettingsHelper.SaveSetting("wbbaymandatory", value.ToString(), dc);
                        this._bayMandatory = value;
                    }
                }
            }

            /// <summary>
            /// Recipient text is stored as given; the address or address list is not parsed or
            /// checked here.
            /// </summary>
            public string NetWeightWarningEmailTo
            {
                get { return this._netWeightWarningEmailTo; }
                set
                {
                    if (value != this._netWeightWarningEmailTo)
                    {
                        SettingsHelper.SaveSetting("wbnetweightwarningemailto", value.ToString(), dc);
                        this._netWeightWarningEmailTo = value;
                    }
                }
            }

            /// <summary>
            /// Separate recipient setting from NetWeightWarningEmailTo; each is saved under its own
            /// key.
            /// </summary>
            public string VehicleGreyListStoppedWarningEmailTo
            {
                get { return this._vehicleGreyListStoppedWarningEmailTo; }
                set
                {
                    if (value != this._vehicleGreyListStoppedWarningEmailTo)
                    {
                        SettingsHelper.SaveSetting("wbgreyliststoppedwarningemailto", value.ToString(), dc);
                        this._vehicleGreyListStoppedWarningEmailTo = value;
                    }
                }
            }




            /// <summary>
            /// Enable flag for the grey list, independent of the warning recipient text above,
            /// which is kept even while this is false.
            /// </summary>
            public bool VehicleGreyListEnable
            {
                get { return this._vehicleGreyListEnable; }
                set
                {
                    if (value != this._vehicleGreyListEnable)
                    {
                        SettingsHelper.SaveSetting("wbgreylistenable", value.ToString(), dc);
                        this._vehicleGreyListEnable = value;
                    }
                }
            }

            /// <summary>
            /// To, Subject and Body for this email are three separate settings; changing one saves
            /// only that one.
            /// </summary>
            public string ToBeTestedTo
            {
                get { return this._toBeTestedTo; }
                set
                {
                    if (value != this._toBeTestedTo)
                    {
                        SettingsHelper.SaveSetting("wbtobetestedto", value.ToString(), dc);
                        this._toBeTestedTo = value;
                    }
                }
            }

            public string ToBeTestedSubject
            {
                get { return this._toBeTestedSubject; }
                set
                {
                    if (value != this._toBeTestedSubject)
                    {
                        SettingsHelper.SaveSetting("wbtobetestedsubject", value.ToString(), dc);
                        this._toBeTestedSubject = value;
                    }
                }
            }

            public string ToBeTestedBody
            {
                get { return this._toBeTestedBody; }
                set
                {
                    if (value != this._toBeTestedBody)
                    {
                        SettingsHelper.SaveSetting("wbtobetestedbody", value.ToString(), dc);
                        this._toBeTestedBody = value;
                    }
                }
            }

            /// <summary>
            /// Ticket email CC, subject and body follow the same per-field write-on-change rule,
            /// and their text is not validated.
            /// </summary>
            public string WeighBridgeTicketEmailCC
            {
                get { return this._weighbridgeticketemailcc; }
                set
                {
                    if (value != this._weighbridgeticketemailcc)
                    {
                        SettingsHelper.SaveSetting("wbticketemailcc", value.ToString(), dc);
                        this._weighbridgeticketemailcc = value;
                    }
                }
            }

            public string WeighBridgeTicketSubject
            {
                get { return this._weighbridgeticketsubject; }
                set
                {
                    if (value != this._weighbridgeticketsubject)
                    {
                        SettingsHelper.SaveSetting("wbticketsubject", value.ToString(), dc);
                        this._weighbridgeticketsubject = value;
                    }
                }
            }

            public string WeighBridgeTicketBody
            {
                get { return this._weighbridgeticketbody; }
                set
                {
                    if (value != this._weighbridgeticketbody)
                    {
                        SettingsHelper.SaveSetting("wbticketbody", value.ToString(), dc);
                        this._weighbridgeticketbody = value;
                    }
                }
            }

            /// <summary>
            /// Default zone, own zone, area and supplier are held as text, not ids, with no check
            /// that they name anything.
            /// </summary>
            public string DefaultZone
            {
                get { return this._defaultZone; }
                set
                {
                    if (value != this._defaultZone)
                    {
                        SettingsHelper.SaveSetting("wbdefaultzone", value.ToString(), dc);
                        this._defaultZone = value;
                    }
                }
            }

            public string DefaultOwnZone
            {
                get { return this._defaultOwnZone; }
                set
                {
                    if (value != this._defaultOwnZone)
                    {
                        SettingsHelper.SaveSetting("wbdefaultownzone", value.ToString(), dc);
                        this._defaultOwnZone = value;
                    }
                }
            }

            public string DefaultArea
            {
                get { return this._defaultArea; }
                set
                {
                    if (value != this._defaultArea)
                    {
                        SettingsHelper.SaveSetting("wbdefaultarea", value.ToString(), dc);
                        this._defaultArea = value;
                    }
                }
            }

            public string DefaultSupplier
            {
                get { return this._defaultSupplier; }
                set
                {
                    if (value != this._defaultSupplier)
                    {
                        SettingsHelper.SaveSetting("wbdefaultsupplier", value.ToString(), dc);
                        this._defaultSupplier = value;
                    }
                }
            }

            /// <summary>
            /// The property names end in OnPopup, but the fields and keys they use are
            /// _showNewAccount and "wbshownewaccount".
            /// </summary>
            public bool ShowNewAccountOnPopup
            {
                get { return this._showNewAccount; }
                set
                {
                    if (value != this._showNewAccount)
                    {
                        SettingsHelper.SaveSetting("wbshownewaccount", value.ToString(), dc);
                        this._showNewAccount = value;
                    }
                }
            }

            public bool ShowNewAddressOnPopup
            {
                get { return this._showNewAddress; }
                set
                {
                    if (value != this._showNewAddress)
                    {
                        SettingsHelper.SaveSetting("wbshownewaddress", value.ToString(), dc);
                        this._showNewAddress = value;
                    }
                }

            }

            /// <summary>
            /// The key used is "wbautocompletematerialticket", singular, and that is the text that
            /// must match when reading it back.
            /// </summary>
            public bool AutoCompleteMaterialTickets
            {
                get { return this._autoCompleteMaterialTickets; }
                set
                {
                    if (value != this._autoCompleteMaterialTickets)
                    {
                        SettingsHelper.SaveSetting("wbautocompletematerialticket", value.ToString(), dc);
                        this._autoCompleteMaterialTickets = value;
                    }
                }

            }

            /// <summary>
            /// While the field is 0, each get reads the older key. A non-zero result from that read
            /// is copied into the field, so the getter can change state. Example: field 0 and old
            /// key "2" gives 2 on the first get and no further reads afterward. If the old key also
            /// yields 0, the read repeats on every get.
            /// </summary>
            public int WasteAnalyserMode
            {
                get
                {
                    // Fallback on old setting if new setting doesn't exist
                    if (this._wasteanalysermode == 0)
                    {
                        // Reads the older enable key through SettingsHelper.LoadSetting with dc.
                        string sEnableWasteAnalyser = SettingsHelper.LoadSetting("wbenablewasteanalyser", dc);
                        // Converts the loaded text with 0 as the fallback argument.
                        int iEnableWasteAnalyser = SettingsHelper.CastAsInt(sEnableWasteAnalyser, 0);

                        // If Enable setting was found, update the value
                        if (iEnableWasteAnalyser != this._wasteanalysermode)
                        {
                            // Once stored, the non-zero value stops later gets from repeating the
                            // load.
                            this._wasteanalysermode = iEnableWasteAnalyser;
                        }
                    }

                    return this._wasteanalysermode;
                }

                // The comparison uses the field, not the getter, so no fallback read happens here.
                // Assigning 0 while the field is still 0 makes no call, so a later get can still
                // return the old key's non-zero value.
                set
                {
                    if (value != this._wasteanalysermode)
                    {
                        // Uses the SaveSetting overload with an extra true argument, unlike the
                        // other setters here. Both keys receive the same text, new key first.
                        SettingsHelper.SaveSetting("wbwasteanalysermode", value.ToString(), true, dc);

                        // Save old setting AS WELL as the new one so not to break any other logic
                        SettingsHelper.SaveSetting("wbenablewasteanalyser", value.ToString(), true, dc);

                        // Updated only after both saves return. If either call throws, the getter
                        // keeps reporting the previous value even though the new key may already
                        // have been written.
                        this._wasteanalysermode = value;
                    }
                }

            }

            /// <summary>
            /// A flag with the usual rule, saved under "wbchooseticketdatestoday".
            /// </summary>
            public bool ChooseTicketDatesToday
            {
                get { return this._chooseTicketDatesToday; }
                set
                {
                    if (value != this._chooseTicketDatesToday)
                    {
                        SettingsHelper.SaveSetting("wbchooseticketdatestoday", value.ToString(), dc);
                        this._chooseTicketDatesToday = value;
                    }
                }
            }

            /// <summary>
            /// Nullable like InternalAccountId: null is saved as empty text and a change from null
            /// to null makes no call.
            /// </summary>
            public int? CashAccountId
            {
                get { return this._defaultCashAccountId; }
                set
                {
                    if (value != this._defaultCashAccountId)
                    {

                        SettingsHelper.SaveSetting("wbdefaultcashaccountid", value.ToString(), dc);
                        this._defaultCashAccountId = value;
                    }
                }
            }

            /// <summary>
            /// An int with no range check. The name does not describe its values, so the number is
            /// saved only as its decimal text.
            /// </summary>
            public int PrintCashValues
            {
                get { return this._printCashValues; }
                set
                {
                    if (value != this._printCashValues)
                    {
                        SettingsHelper.SaveSetting("wbprintcashvalues", value.ToString(), dc);
                        this._printCashValues = value;
                    }
                }
            }


            /// <summary>
            /// Activity text, compared with ordinal string equality before saving.
            /// </summary>
            public string MaterialJobCreateActivity
            {
                get { return this._materialJobCreateActivity; }
                set
                {
                    if (value !=  this._materialJobCreateActivity)
                    {
                        SettingsHelper.SaveSetting("wbmaterialjobcreateactivity", value.ToString(), dc);
                        this._materialJobCreateActivity = value;
                    }
                }
            }



            /// <summary>
            /// General access and weighbridge-user access to vehicle tare files are two separate
            /// flags with separate keys; setting one does not affect the other.
            /// </summary>
            public bool AccessToVehicleTareFiles
            {
                get { return this._wbAccessToVehicleTareFiles; }
                set
                {
                    if (value != this._wbAccessToVehicleTareFiles)
                    {
                        SettingsHelper.SaveSetting("wbaccesstovehicletarefiles", value.ToString(), dc);
                        this._wbAccessToVehicleTareFiles = value;
                    }
                }
            }

            public bool WeighbridgeUserAccessToVehicleTareFiles
            {
                get { return this._wbWeighbridgeUserAccessToVehicleTareFiles; }
                set
                {
                    if (value != this._wbWeighbridgeUserAccessToVehicleTareFiles)
                    {
                        SettingsHelper.SaveSetting("wbweighbridgeuseraccesstovehicletarefiles", value.ToString(), dc);
                        this._wbWeighbridgeUserAccessToVehicleTareFiles = value;
                    }
                }
            }

            /// <summary>
            /// Option number saved as decimal text with no range check; the meaning of each number
            /// is not expressed in this class.
            /// </summary>
            public int SearchAddressOption
            {
                get { return this._wbSearchAddressOption; }
                set
                {
                    if (value != this._wbSearchAddressOption)
                    {
                        SettingsHelper.SaveSetting("wbsearchaddressoption", value.ToString(), dc);
                        this._wbSearchAddressOption = value;
                    }
                }
            }


            /// <summary>
            /// Focus option held as an int and saved only when it changes.
            /// </summary>
            public int JobViaOrderSearchFocus
            {
                get { return this._wbJobViaOrderSearchFocus; }
                set
                {
                    if (value != this._wbJobViaOrderSearchFocus)
                    {
                        SettingsHelper.SaveSetting("wbjobviaordersearchfocus", value.ToString(), dc);
                        this._wbJobViaOrderSearchFocus = value;
                    }
                }
            }

            /// <summary>
            /// Default order-by choice for the loading list, an int with no range check and a key
            /// without the "wb" prefix.
            /// </summary>
            public int LoadingListDefaultOrderBy
            {

                get { return this._loadingListDefaultOrderBy; }
                set
                {
                    if (value != this._loadingListDefaultOrderBy)
                    {
                        SettingsHelper.SaveSetting("loadinglistdefaultorderby", value.ToString(), dc);
                        this._loadingListDefaultOrderBy = value;
                    }
                }
            }

            /// <summary>
            /// The requirement flags here and below follow the write-on-change rule and save "True"
            /// or "False".
            /// </summary>
            public bool AccountCustOrdernoRequired
            {
                get { return this._wbAccountCustOrdernoRequired; }
                set
                {
                    if (value != this._wbAccountCustOrdernoRequired)
                    {
                        SettingsHelper.SaveSetting("wbaccountcustordernorequired", value.ToString(), dc);
                        this._wbAccountCustOrdernoRequired = value;
                    }
                }
            }

            public bool ContactInfoRequired
            {
                get { return this._wbContactInfoRequired; }
                set
                {
                    if (value != this._wbContactInfoRequired)
                    {
                        SettingsHelper.SaveSetting("wbcontactinforequired", value.ToString(), dc);
                        this._wbContactInfoRequired = value;
                    }
                }
            }


            /// <summary>
            /// Flag with the usual rule; nothing here acts on it beyond saving it.
            /// </summary>
            public bool UsesReportService
            {
                get { return this._wbUsesReportService; }
                set
                {
                    if (value != this._wbUsesReportService)
                    {
                        SettingsHelper.SaveSetting("wbusesreportservice", value.ToString(), dc);
                        this._wbUsesReportService = value;
                    }
                }
            }


            /// <summary>
            /// The key contains an upper-case W and is passed exactly as written.
            /// </summary>
            public bool WeighbridgePrintCarrierReg
            {
                get { return this._wbWeighbridgePrintCarrierReg; }
                set
                {
                    if (value != this._wbWeighbridgePrintCarrierReg)
                    {
                        SettingsHelper.SaveSetting("wbWeighbridgeprintcarrierreg", value.ToString(), dc);
                        this._wbWeighbridgePrintCarrierReg = value;
                    }
                }
            }

            /// <summary>
            /// The key has no "wb" prefix even though the backing field name starts with _wb.
            /// </summary>
            public bool UseOnlyWeighbridgeTicket
            {
                get { return this._wbUseOnlyWeighbridgeTicket; }
                set
                {
                    if (value != this._wbUseOnlyWeighbridgeTicket)
                    {
                        SettingsHelper.SaveSetting("useonlyweighbridgeticket", value.ToString(), dc);
                        this._wbUseOnlyWeighbridgeTicket = value;
                    }
                }
            }


            public bool UseWBTicketSignatures
            {
                get { return this._wbUseWBTicketSignatures; }
                set
                {
                    if (value != this._wbUseWBTicketSignatures)
                    {
                        SettingsHelper.SaveSetting("wbusewbticketsignatures", value.ToString(), dc);
                        this._wbUseWBTicketSignatures = value;
                    }
                }
            }


            /// <summary>
            /// Held as text, not as a bool, so the value is saved and returned exactly as assigned.
            /// </summary>
            public string HaulierRefRequiredForActivity
            {
                get { return this._wbHaulierRefRequiredForActivity; }
                set
                {
                    if (value != this._wbHaulierRefRequiredForActivity)
                    {
                        SettingsHelper.SaveSetting("wbhaulierrefrequiredforactivity", value.ToString(), dc);
                        this._wbHaulierRefRequiredForActivity = value;
                    }
                }
            }

            /// <summary>
            /// Text setting with the same change rule; it is not parsed or split here.
            /// </summary>
            public string PreventHaulier
            {
                get { return this._wbPreventHaulier; }
                set
                {
                    if (value != this._wbPreventHaulier)
                    {
                        SettingsHelper.SaveSetting("wbpreventhaulier", value.ToString(), dc);
                        this._wbPreventHaulier = value;
                    }
                }
            }

            /// <summary>
            /// The key used is "wbpopbyorder", which is shorter than the property name.
            /// </summary>
            public bool PopJobByOrder
            {
                get { return this._wbPopJobByOrder; }
                set
                {
                    if (value != this._wbPopJobByOrder)
                    {
                        SettingsHelper.SaveSetting("wbpopbyorder", value.ToString(), dc);
                        this._wbPopJobByOrder = value;
                    }
                }
            }

            /// <summary>
            /// Flag saved under "wbvehiclecreateautoassign"; it is independent of the default
            /// driver text below.
            /// </summary>
            public bool VehicleCreateAutoAssign
            {
                get { return this._wbVehicleCreateAutoAssign; }
                set
                {
                    if (value != this._wbVehicleCreateAutoAssign)
                    {
                        SettingsHelper.SaveSetting("wbvehiclecreateautoassign", value.ToString(), dc);
                        this._wbVehicleCreateAutoAssign = value;
                    }
                }
            }

            /// <summary>
            /// The key used is "wbnewdriverdefaultdriver". Assigning null while the field differs
            /// throws at value.ToString() before anything is saved.
            /// </summary>
            public string NewVehicleDefaultDriver
            {
                get { return this._wbNewVehicleDefaultDriver; }
                set
                {
                    if (value != this._wbNewVehicleDefaultDriver)
                    {
                        SettingsHelper.SaveSetting("wbnewdriverdefaultdriver", value.ToString(), dc);
                        this._wbNewVehicleDefaultDriver = value;
                    }
                }
            }





        }

        
    }
}
