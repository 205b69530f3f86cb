/*
 * Holds the settings of the nested SkipObject, one property per setting: each getter returns a
 * cached backing field, and each setter writes the new value through to storage. Every setter
 * compares the incoming value with the cached one. Only when they differ does it call
 * SettingsHelper.SaveSetting with a fixed key, the value as text and AppConfig.dc, and then update
 * the field. Because the save comes before the assignment, an exception from SaveSetting leaves
 * the cached value as it was. Assigning a value the property already holds makes no storage call,
 * and the properties share no state beyond their own fields.
 */
namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class SkipObject
        {
            /// <summary>
            /// Persisted under "skipticketusesreportservice". bool.ToString produces "True" or
            /// "False", so the stored text is capitalised even though the key is all lowercase.
            /// </summary>
            public bool TicketUsesReportService
            {
                get { return _skipTicketUsesReportService; }
                set
                {
                    // This inequality test keeps storage quiet. Assigning true while the field
                    // already holds true skips both the save and the assignment, so a form that
                    // writes back every flag on close only touches the keys that changed.
                    if (value != _skipTicketUsesReportService)
                    {
                        // The save runs before the field is updated. If SaveSetting throws, the
                        // assignment below never executes and the getter keeps returning the
                        // previous value.
                        SettingsHelper.SaveSetting("skipticketusesreportservice", value.ToString(), AppConfig.dc);
                        _skipTicketUsesReportService = value;
                    }
                }
            }

            /// <summary>
            /// Stored under "skipprinttrantickettemplate", which shortens the word to "tran". The
            /// int goes through ToString, so a template number of 3 is passed as "3".
            /// </summary>
            public int PrintTransactionTicketTemplate
            {
                get { return _printTransTicketTemplate; }
                set
                {
                    // A plain int comparison. Zero is treated like any other number: changing 0 to
                    // 3 saves, and changing 3 back to 0 saves again.
                    if (value != _printTransTicketTemplate)
                    {
                        SettingsHelper.SaveSetting("skipprinttrantickettemplate", value.ToString(), AppConfig.dc);
                        _printTransTicketTemplate = value;
                    }
                }
            }

            /// <summary>
            /// Nullable, so a value of "no default outlet" can be held. The lifted != treats null
            /// and any number as different and two nulls as equal, so clearing an already-null
            /// value writes nothing.
            /// </summary>
            public int? DefaultOutletId
            {
                get { return _defaultOutletId; }
                set
                {
                    if (value != _defaultOutletId)
                    {
                        // For a null value, Nullable<int>.ToString returns an empty string instead
                        // of throwing, so clearing the outlet still reaches SaveSetting. A value
                        // of 12 is passed as "12".
                        SettingsHelper.SaveSetting("skipdefaultoutletid", value.ToString(), AppConfig.dc);
                        _defaultOutletId = value;
                    }
                }
            }

            /// <summary>
            /// The key "ticketsallowpaymentovervalue" has no "skip" prefix, unlike most keys in
            /// this class, so search storage for it exactly as written.
            /// </summary>
            public bool TicketsAllowPaymentOverValue
            {
                get { return _ticketsAllowPaymentOverValue; }
                set
                {
                    if (value != _ticketsAllowPaymentOverValue)
                    {
                        SettingsHelper.SaveSetting("ticketsallowpaymentovervalue", value.ToString(), AppConfig.dc);
                        _ticketsAllowPaymentOverValue = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "skipproductexchangepricechoice". Nothing here links this flag to
            /// ShowProductExchangeButton, and each of the two is written on its own.
            /// </summary>
            public bool ProductExchangePriceChoice
            {
                get { return _productExchangePriceChoice; }
                set
                {
                    if (value != _productExchangePriceChoice)
                    {
                        SettingsHelper.SaveSetting("skipproductexchangepricechoice", value.ToString(), AppConfig.dc);
                        _productExchangePriceChoice = value;
                    }
                }
            }

            /// <summary>
            /// The backing field is _cashTicketsCompleteRequireFullPayment, while the key is
            /// "cashticketscompletionrequirefullpayment". The three names differ slightly, so match
            /// them by their literal text.
            /// </summary>
            public bool CashTicketsCompletionRequireFullPayment
            {
                get { return _cashTicketsCompleteRequireFullPayment; }
                set
                {
                    if (value != _cashTicketsCompleteRequireFullPayment)
                    {
                        SettingsHelper.SaveSetting("cashticketscompletionrequirefullpayment", value.ToString(), AppConfig.dc);
                        _cashTicketsCompleteRequireFullPayment = value;
                    }
                }
            }

            /// <summary>
            /// Another key without the "skip" prefix. As with every bool here, only a real change
            /// from false to true or back triggers a save.
            /// </summary>
            public bool CashTicketsAllowTonnageCharge
            {
                get { return _cashTicketsAllowTonnageCharge; }
                set
                {
                    if (value != _cashTicketsAllowTonnageCharge)
                    {
                        SettingsHelper.SaveSetting("cashticketsallowtonnagecharge", value.ToString(), AppConfig.dc);
                        _cashTicketsAllowTonnageCharge = value;
                    }
                }
            }

            /// <summary>
            /// This flag, TicketsTippedQuantityCompulsory and TicketsTippedTicketNoCompulsory are
            /// independent. Setting all three in a row costs up to three separate SaveSetting
            /// calls, one for each value that actually changed.
            /// </summary>
            public bool TicketsContainerNameCompulsory
            {
                get { return _ticketsContainerNameCompulsory; }
                set
                {
                    if (value != _ticketsContainerNameCompulsory)
                    {
                        SettingsHelper.SaveSetting("ticketscontainernamecompulsory", value.ToString(), AppConfig.dc);
                        _ticketsContainerNameCompulsory = value;
                    }
                }
            }

            /// <summary>
            /// Stored as "ticketstippedquantitycompulsory". The setter does no checks against the
            /// other compulsory flags.
            /// </summary>
            public bool TicketsTippedQuantityCompulsory
            {
                get { return _ticketsTippedQuantityCompulsory; }
                set
                {
                    if (value != _ticketsTippedQuantityCompulsory)
                    {
                        SettingsHelper.SaveSetting("ticketstippedquantitycompulsory", value.ToString(), AppConfig.dc);
                        _ticketsTippedQuantityCompulsory = value;
                    }
                }
            }

            /// <summary>
            /// Stored as "ticketstippedticketnocompulsory". The shape is the same as its two
            /// neighbours: compare, save, then cache.
            /// </summary>
            public bool TicketsTippedTicketNoCompulsory
            {
                get { return _ticketsTippedTicketNoCompulsory; }
                set
                {
                    if (value != _ticketsTippedTicketNoCompulsory)
                    {
                        SettingsHelper.SaveSetting("ticketstippedticketnocompulsory", value.ToString(), AppConfig.dc);
                        _ticketsTippedTicketNoCompulsory = value;
                    }
                }
            }

            /// <summary>
            /// Alert switch for the mobile waiting-time group. The EmailTo, Threshold and
            /// EmailContent properties below are kept under their own keys and are not cleared or
            /// checked when this flag changes.
            /// </summary>
            public bool MobileWaitingTimeAlertEnable
            {
                get { return _mobileWaitingTimeAlertEnable; }
                set
                {
                    if (value != _mobileWaitingTimeAlertEnable)
                    {
                        SettingsHelper.SaveSetting("mobilewaitingtimealertenable", value.ToString(), AppConfig.dc);
                        _mobileWaitingTimeAlertEnable = value;
                    }
                }
            }

            /// <summary>
            /// Compared with string !=, which is ordinal and case-sensitive, so changing only the
            /// letter case of an address counts as a change and is saved.
            /// </summary>
            public string MobileWaitingTimeAlertEmailTo
            {
                get { return _mobileWaitingTimeAlertEmailTo; }
                set
                {
                    // A null assignment differs from a non-null field, so it reaches
                    // value.ToString() on the next line and raises NullReferenceException before
                    // anything is saved or cached. Assigning null when the field is already null
                    // does nothing.
                    if (value != _mobileWaitingTimeAlertEmailTo)
                    {
                        SettingsHelper.SaveSetting("mobilewaitingtimealertemailto", value.ToString(), AppConfig.dc);
                        _mobileWaitingTimeAlertEmailTo = value;
                    }
                }
            }

            /// <summary>
            /// Held as a string, not a number. The setter does no parsing, so any text, including
            /// something that is not numeric, is passed to storage as given.
            /// </summary>
            public string MobileWaitingTimeAlertThreshold
            {
                get { return _mobileWaitingTimeAlertThreshold; }
                set
                {
                    // Comparison is on the text, so "10" and "010" count as different values and
                    // switching between them causes a save.
                    if (value != _mobileWaitingTimeAlertThreshold)
                    {
                        SettingsHelper.SaveSetting("mobilewaitingtimealertthreshold", value.ToString(), AppConfig.dc);
                        _mobileWaitingTimeAlertThreshold = value;
                    }
                }
            }

            public string MobileWaitingTimeAlertEmailContent
            {
                get { return _mobileWaitingTimeAlertEmailContent; }
                set
                {
                    if (value != _mobileWaitingTimeAlertEmailContent)
                    {
                        // Calling ToString on a string returns the same string, so the content,
                        // line breaks included, is passed to SaveSetting unchanged.
                        SettingsHelper.SaveSetting("mobilewaitingtimealertemailcontent", value.ToString(), AppConfig.dc);
                        _mobileWaitingTimeAlertEmailContent = value;
                    }
                }
            }

            /// <summary>
            /// Enable flag for the waste-confirmation-difference alert. Unlike the waiting-time
            /// group, this group has no threshold property here.
            /// </summary>
            public bool MobileWasteConfirmationDiffAlertEnable
            {
                get { return _mobileWasteConfirmationDiffAlertEnable; }
                set
                {
                    if (value != _mobileWasteConfirmationDiffAlertEnable)
                    {
                        SettingsHelper.SaveSetting("mobilewasteconfirmationdiffalertenable", value.ToString(), AppConfig.dc);
                        _mobileWasteConfirmationDiffAlertEnable = value;
                    }
                }
            }

            /// <summary>
            /// Address list for that alert, saved under "mobilewasteconfirmationdiffalertemailto".
            /// The setter does not split or validate the text.
            /// </summary>
            public string MobileWasteConfirmationDiffAlertEmailTo
            {
                get { return _mobileWasteConfirmationDiffAlertEmailTo; }
                set
                {
                    if (value != _mobileWasteConfirmationDiffAlertEmailTo)
                    {
                        SettingsHelper.SaveSetting("mobilewasteconfirmationdiffalertemailto", value.ToString(), AppConfig.dc);
                        _mobileWasteConfirmationDiffAlertEmailTo = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "mobilewasteconfirmationdiffalertemailcontent". It follows the same null
            /// behaviour as the other string setters that call ToString.
            /// </summary>
            public string MobileWasteConfirmationDiffAlertEmailContent
            {
                get { return _mobileWasteConfirmationDiffAlertEmailContent; }
                set
                {
                    if (value != _mobileWasteConfirmationDiffAlertEmailContent)
                    {
                        SettingsHelper.SaveSetting("mobilewasteconfirmationdiffalertemailcontent", value.ToString(), AppConfig.dc);
                        _mobileWasteConfirmationDiffAlertEmailContent = value;
                    }
                }
            }

            /// <summary>
            /// The recipient text comes before its enable flag in this class. The order has no
            /// effect because each property saves only its own key.
            /// </summary>
            public string WasteAnalysisExceptionEmails
            {
                get { return _wasteAnalysisExceptionEmails; }
                set
                {
                    if (value != _wasteAnalysisExceptionEmails)
                    {
                        SettingsHelper.SaveSetting("wasteanalysisexceptionemails", value.ToString(), AppConfig.dc);
                        _wasteAnalysisExceptionEmails = value;
                    }
                }
            }

            /// <summary>
            /// Key "wasteanalysisexceptionemailenable". This setter does not read or check
            /// WasteAnalysisExceptionEmails.
            /// </summary>
            public bool WasteAnalysisExceptionEmailEnable
            {
                get { return _wasteAnalysisExceptionEmailEnable; }
                set
                {
                    if (value != _wasteAnalysisExceptionEmailEnable)
                    {
                        SettingsHelper.SaveSetting("wasteanalysisexceptionemailenable", value.ToString(), AppConfig.dc);
                        _wasteAnalysisExceptionEmailEnable = value;
                    }
                }
            }

            /// <summary>
            /// Enable flag for the tare-weight expiry alert, saved under
            /// "tareweightexpiryalertenable".
            /// </summary>
            public bool TareWeightExpiryAlertEnable
            {
                get { return _tareWeightExpiryAlertEnable; }
                set
                {
                    if (value != _tareWeightExpiryAlertEnable)
                    {
                        SettingsHelper.SaveSetting("tareweightexpiryalertenable", value.ToString(), AppConfig.dc);
                        _tareWeightExpiryAlertEnable = value;
                    }
                }
            }

            /// <summary>
            /// Recipients for that alert, saved under "tareweightexpiryalertemails". The key is
            /// plural, while the waiting-time group uses "emailto".
            /// </summary>
            public string TareWeightExpiryAlertEmails
            {
                get { return _tareWeightExpiryAlertEmails; }
                set
                {
                    if (value != _tareWeightExpiryAlertEmails)
                    {
                        SettingsHelper.SaveSetting("tareweightexpiryalertemails", value.ToString(), AppConfig.dc);
                        _tareWeightExpiryAlertEmails = value;
                    }
                }
            }

            /// <summary>
            /// Switch for the skips-on-site group. Its recipients, content, time and day range live
            /// in SkipsOnSiteAlertEmailTo, SkipsOnSiteAlertEmailContent, SkipsOnSiteAlertTime and
            /// SkipsOnSiteAlertDaysTo.
            /// </summary>
            public bool SkipsOnSiteAlertEnable
            {
                get { return _skipsOnSiteAlertEnable; }
                set
                {
                    if (value != _skipsOnSiteAlertEnable)
                    {
                        SettingsHelper.SaveSetting("skipsonsitealertenable", value.ToString(), AppConfig.dc);
                        _skipsOnSiteAlertEnable = value;
                    }
                }
            }

            /// <summary>
            /// Switch for the unexpected-container-number alert. Its address and content are
            /// UnexpectedContainerNoAlertEmail and UnexpectedContainerNoAlertEmailContent further
            /// down.
            /// </summary>
            public bool UnexpectedContainerNoAlertEnable
            {
                get { return _unexpectedContainerNoAlertEnable; }
                set
                {
                    if (value != _unexpectedContainerNoAlertEnable)
                    {
                        SettingsHelper.SaveSetting("unexpectedcontainernoalertenable", value.ToString(), AppConfig.dc);
                        _unexpectedContainerNoAlertEnable = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "skipsonsitealertemailto". Case-only edits count as changes.
            /// </summary>
            public string SkipsOnSiteAlertEmailTo
            {
                get { return _skipsOnSiteAlertEmailTo; }
                set
                {
                    if (value != _skipsOnSiteAlertEmailTo)
                    {
                        SettingsHelper.SaveSetting("skipsonsitealertemailto", value.ToString(), AppConfig.dc);
                        _skipsOnSiteAlertEmailTo = value;
                    }
                }
            }

            /// <summary>
            /// Content text for the on-site alert, passed to storage through ToString unchanged.
            /// </summary>
            public string SkipsOnSiteAlertEmailContent
            {
                get { return _skipsOnSiteAlertEmailContent; }
                set
                {
                    if (value != _skipsOnSiteAlertEmailContent)
                    {
                        SettingsHelper.SaveSetting("skipsonsitealertemailcontent", value.ToString(), AppConfig.dc);
                        _skipsOnSiteAlertEmailContent = value;
                    }
                }
            }

            /// <summary>
            /// The key ends in "enabled" ("incorrectcontainerdeliveredenabled") while the property
            /// ends in "Enable". Use the literal key when reading it back.
            /// </summary>
            public bool IncorrectContainerDeliveredEnable
            {
                get { return _incorrectContainerDeliveredEnable; }
                set
                {
                    if (value != _incorrectContainerDeliveredEnable)
                    {
                        SettingsHelper.SaveSetting("incorrectcontainerdeliveredenabled", value.ToString(), AppConfig.dc);
                        _incorrectContainerDeliveredEnable = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "incorrectcontainerdeliveredemailto".
            /// </summary>
            public string IncorrectContainerDeliveredEmailTo
            {
                get { return _incorrectContainerDeliveredEmailTo; }
                set
                {
                    if (value != _incorrectContainerDeliveredEmailTo)
                    {
                        // Unlike most string setters here, this one passes value directly instead
                        // of value.ToString(). A change to null is therefore not dereferenced in
                        // this setter and reaches SaveSetting as null.
                        SettingsHelper.SaveSetting("incorrectcontainerdeliveredemailto", value, AppConfig.dc);
                        _incorrectContainerDeliveredEmailTo = value;
                    }
                }
            }

            public string IncorrectContainerDeliveredEmailContent
            {
                get { return _incorrectContainerDeliveredEmailContent; }
                set
                {
                    if (value != _incorrectContainerDeliveredEmailContent)
                    {
                        // Also passes value without ToString. Any text, or null, goes to
                        // SaveSetting as assigned.
                        SettingsHelper.SaveSetting("incorrectcontainerdeliveredemailcontent", value, AppConfig.dc);
                        _incorrectContainerDeliveredEmailContent = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "tipoutletemailcontent".
            /// </summary>
            public string TipOutletEmailContent
            {
                get { return _tipOutletEmailContent; }
                set
                {
                    if (value != _tipOutletEmailContent)
                    {
                        // The third setter that skips ToString. A null change is not dereferenced
                        // here, and the field becomes null only if SaveSetting returns normally.
                        SettingsHelper.SaveSetting("tipoutletemailcontent", value, AppConfig.dc);
                        _tipOutletEmailContent = value;
                    }
                }
            }

            /// <summary>
            /// Held as a string. No time format is enforced, so "7:00" and "07:00" are different
            /// values and switching between them saves.
            /// </summary>
            public string SkipsOnSiteAlertTime
            {
                get { return _skipsOnSiteAlertTime; }
                set
                {
                    if (value != _skipsOnSiteAlertTime)
                    {
                        SettingsHelper.SaveSetting("skipsonsitealerttime", value.ToString(), AppConfig.dc);
                        _skipsOnSiteAlertTime = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "skipsonsitealertdaysto". As with the time, no numeric parsing or range
            /// check happens here.
            /// </summary>
            public string SkipsOnSiteAlertDaysTo
            {
                get { return _skipsOnSiteAlertDaysTo; }
                set
                {
                    if (value != _skipsOnSiteAlertDaysTo)
                    {
                        SettingsHelper.SaveSetting("skipsonsitealertdaysto", value.ToString(), AppConfig.dc);
                        _skipsOnSiteAlertDaysTo = value;
                    }
                }
            }

            /// <summary>
            /// The key is "unexpectedcontainernoalertemail", singular, like the property name.
            /// </summary>
            public string UnexpectedContainerNoAlertEmail
            {
                get { return _unexpectedContainerNoAlertEmail; }
                set
                {
                    if (value != _unexpectedContainerNoAlertEmail)
                    {
                        SettingsHelper.SaveSetting("unexpectedcontainernoalertemail", value.ToString(), AppConfig.dc);
                        _unexpectedContainerNoAlertEmail = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "unexpectedcontainernoalertemailcontent", converted with ToString like
            /// the other string settings.
            /// </summary>
            public string UnexpectedContainerNoAlertEmailContent
            {
                get { return _unexpectedContainerNoAlertEmailContent; }
                set
                {
                    if (value != _unexpectedContainerNoAlertEmailContent)
                    {
                        SettingsHelper.SaveSetting("unexpectedcontainernoalertemailcontent", value.ToString(), AppConfig.dc);
                        _unexpectedContainerNoAlertEmailContent = value;
                    }
                }
            }

            /// <summary>
            /// The key "skipnewaddprefillaccdetails" shares little wording with the property name,
            /// so search for the key text itself.
            /// </summary>
            public bool PreFillAccountAddressDetails
            {
                get { return _preFillAccountAddressDetails; }
                set
                {
                    if (value != _preFillAccountAddressDetails)
                    {
                        SettingsHelper.SaveSetting("skipnewaddprefillaccdetails", value.ToString(), AppConfig.dc);
                        _preFillAccountAddressDetails = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipshowproductexchangebutton". It is independent of ProductExchangePriceChoice
            /// even though both concern product exchange.
            /// </summary>
            public bool ShowProductExchangeButton
            {
                get { return _showProductExchangeButton; }
                set
                {
                    if (value != _showProductExchangeButton)
                    {
                        SettingsHelper.SaveSetting("skipshowproductexchangebutton", value.ToString(), AppConfig.dc);
                        _showProductExchangeButton = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "skipshowsourcecashonly".
            /// </summary>
            public bool ShowSourceCashOnly
            {
                get { return _showSourceCashOnly; }
                set
                {
                    if (value != _showSourceCashOnly)
                    {
                        SettingsHelper.SaveSetting("skipshowsourcecashonly", value.ToString(), AppConfig.dc);
                        _showSourceCashOnly = value;
                    }
                }
            }

            /// <summary>
            /// SourceMandatory and SourceMandatoryAccount are stored separately. Turning one on
            /// does not change the other.
            /// </summary>
            public bool SourceMandatory
            {
                get { return _sourceMandatory; }
                set
                {
                    if (value != _sourceMandatory)
                    {
                        SettingsHelper.SaveSetting("skipsourcemandatory", value.ToString(), AppConfig.dc);
                        _sourceMandatory = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipsourcemandatoryaccount".
            /// </summary>
            public bool SourceMandatoryAccount
            {
                get { return _sourceMandatoryAccount; }
                set
                {
                    if (value != _sourceMandatoryAccount)
                    {
                        SettingsHelper.SaveSetting("skipsourcemandatoryaccount", value.ToString(), AppConfig.dc);
                        _sourceMandatoryAccount = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipwastetypemandatory". Only a change from the cached value is written.
            /// </summary>
            public bool WasteTypeMandatory
            {
                get { return _wasteTypeMandatory; }
                set
                {
                    if (value != _wasteTypeMandatory)
                    {
                        SettingsHelper.SaveSetting("skipwastetypemandatory", value.ToString(), AppConfig.dc);
                        _wasteTypeMandatory = value;
                    }
                }
            }

            /// <summary>
            /// Key "skiptipoutletmandatory".
            /// </summary>
            public bool TipOutletMandatory
            {
                get { return _tipOutletMandatory; }
                set
                {
                    if (value != _tipOutletMandatory)
                    {
                        SettingsHelper.SaveSetting("skiptipoutletmandatory", value.ToString(), AppConfig.dc);
                        _tipOutletMandatory = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipquoteconversionuseitemnotes".
            /// </summary>
            public bool SkipQuoteConversionUseItemNotes
            {
                get { return _skipQuoteConversionUseItemNotes; }
                set
                {
                    if (value != _skipQuoteConversionUseItemNotes)
                    {
                        SettingsHelper.SaveSetting("skipquoteconversionuseitemnotes", value.ToString(), AppConfig.dc);
                        _skipQuoteConversionUseItemNotes = value;
                    }
                }
            }

            /// <summary>
            /// Backing field _sicCodeMandatory, key "skipsiccodemandatory".
            /// </summary>
            public bool SICCodeMandatory
            {
                get { return _sicCodeMandatory; }
                set
                {
                    if (value != _sicCodeMandatory)
                    {
                        SettingsHelper.SaveSetting("skipsiccodemandatory", value.ToString(), AppConfig.dc);
                        _sicCodeMandatory = value;
                    }
                }
            }

            /// <summary>
            /// The backing field is spelled _showCashTickboc, and the key is "skipshowcashtickbox".
            /// Keep both spellings as they are when editing.
            /// </summary>
            public bool ShowCashTickbox
            {
                get { return _showCashTickboc; }
                set
                {
                    if (value != _showCashTickboc)
                    {
                        SettingsHelper.SaveSetting("skipshowcashtickbox", value.ToString(), AppConfig.dc);
                        _showCashTickboc = value;
                    }
                }
            }

            /// <summary>
            /// A plain string. The setter does not check it against any list of sales reps.
            /// </summary>
            public string DefaultSalesRep
            {
                get { return _defaultSalesRep; }
                set
                {
                    if (value != _defaultSalesRep)
                    {
                        SettingsHelper.SaveSetting("skipdefaultsalesrep", value.ToString(), AppConfig.dc);
                        _defaultSalesRep = value;
                    }
                }
            }

            /// <summary>
            /// This key and the next two keep capital letters ("skipOrderExtRef1Name") while nearly
            /// every other key here is lowercase. The exact spelling must match wherever the value
            /// is loaded.
            /// </summary>
            public string SkipOrderExtRef1Name
            {
                get { return _skipOrderExtRef1Name; }
                set
                {
                    if (value != _skipOrderExtRef1Name)
                    {
                        SettingsHelper.SaveSetting("skipOrderExtRef1Name", value.ToString(), AppConfig.dc);
                        _skipOrderExtRef1Name = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipOrderExtRef2Name", mixed case like its siblings.
            /// </summary>
            public string SkipOrderExtRef2Name
            {
                get { return _skipOrderExtRef2Name; }
                set
                {
                    if (value != _skipOrderExtRef2Name)
                    {
                        SettingsHelper.SaveSetting("skipOrderExtRef2Name", value.ToString(), AppConfig.dc);
                        _skipOrderExtRef2Name = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipOrderExtRef3Name". The three names are saved independently and may hold the
            /// same text.
            /// </summary>
            public string SkipOrderExtRef3Name
            {
                get { return _skipOrderExtRef3Name; }
                set
                {
                    if (value != _skipOrderExtRef3Name)
                    {
                        SettingsHelper.SaveSetting("skipOrderExtRef3Name", value.ToString(), AppConfig.dc);
                        _skipOrderExtRef3Name = value;
                    }
                }
            }

            /// <summary>
            /// DefaultZone ("skipdefaultzone") and OrderDefaultZone ("skiporderdefaultzone") are
            /// separate settings. Setting one leaves the other unchanged.
            /// </summary>
            public string DefaultZone
            {
                get { return _defaultZone; }
                set
                {
                    if (value != _defaultZone)
                    {
                        SettingsHelper.SaveSetting("skipdefaultzone", value.ToString(), AppConfig.dc);
                        _defaultZone = value;
                    }
                }
            }

            /// <summary>
            /// The key "skipallowzerovaluejobs" puts the words in a different order from the
            /// property name.
            /// </summary>
            public bool AllowJobsWithZeroValue
            {
                get { return _allowJobsWithZeroValue; }
                set
                {
                    if (value != _allowJobsWithZeroValue)
                    {
                        SettingsHelper.SaveSetting("skipallowzerovaluejobs", value.ToString(), AppConfig.dc);
                        _allowJobsWithZeroValue = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipcustomerordernoneedsvalue".
            /// </summary>
            public bool CustomerOrderNoNeedsValue
            {
                get { return _customerOrderNoNeedsValue; }
                set
                {
                    if (value != _customerOrderNoNeedsValue)
                    {
                        SettingsHelper.SaveSetting("skipcustomerordernoneedsvalue", value.ToString(), AppConfig.dc);
                        _customerOrderNoNeedsValue = value;
                    }
                }
            }

            /// <summary>
            /// The key is spelled "skiporderdbyrequired", with "orderdby", and the two keys that
            /// follow use the same spelling. Match it literally.
            /// </summary>
            public bool OrderedByRequired
            {
                get { return _orderedByRequired; }
                set
                {
                    if (value != _orderedByRequired)
                    {
                        SettingsHelper.SaveSetting("skiporderdbyrequired", value.ToString(), AppConfig.dc);
                        _orderedByRequired = value;
                    }
                }
            }

            /// <summary>
            /// Key "skiporderdbytelrequired".
            /// </summary>
            public bool OrderedByTelRequired
            {
                get { return _orderedByTelRequired; }
                set
                {
                    if (value != _orderedByTelRequired)
                    {
                        SettingsHelper.SaveSetting("skiporderdbytelrequired", value.ToString(), AppConfig.dc);
                        _orderedByTelRequired = value;
                    }
                }
            }

            /// <summary>
            /// Key "skiporderdbyemailrequired".
            /// </summary>
            public bool OrderedByEmailRequired
            {
                get { return _orderedByEmailRequired; }
                set
                {
                    if (value != _orderedByEmailRequired)
                    {
                        SettingsHelper.SaveSetting("skiporderdbyemailrequired", value.ToString(), AppConfig.dc);
                        _orderedByEmailRequired = value;
                    }
                }
            }

            /// <summary>
            /// First of three site-contact flags, each saved under its own key with no link to the
            /// others.
            /// </summary>
            public bool SiteContactRequired
            {
                get { return _siteContactRequired; }
                set
                {
                    if (value != _siteContactRequired)
                    {
                        SettingsHelper.SaveSetting("skipsitecontactrequired", value.ToString(), AppConfig.dc);
                        _siteContactRequired = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipsitecontacttelrequired".
            /// </summary>
            public bool SiteContactTelRequired
            {
                get { return _siteContactTelRequired; }
                set
                {
                    if (value != _siteContactTelRequired)
                    {
                        SettingsHelper.SaveSetting("skipsitecontacttelrequired", value.ToString(), AppConfig.dc);
                        _siteContactTelRequired = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipsitecontactemailrequired".
            /// </summary>
            public bool SiteContactEmailRequired
            {
                get { return _siteContactEmailRequired; }
                set
                {
                    if (value != _siteContactEmailRequired)
                    {
                        SettingsHelper.SaveSetting("skipsitecontactemailrequired", value.ToString(), AppConfig.dc);
                        _siteContactEmailRequired = value;
                    }
                }
            }

            /// <summary>
            /// This key starts with "skips" ("skipssitenamerequired"), as do AreaCodeRequired,
            /// ZoneRequired and SalesRepRequired below.
            /// </summary>
            public bool SiteNameRequired
            {
                get { return _siteNameRequired; }
                set
                {
                    if (value != _siteNameRequired)
                    {
                        SettingsHelper.SaveSetting("skipssitenamerequired", value.ToString(), AppConfig.dc);
                        _siteNameRequired = value;
                    }
                }
            }

            public bool AddressLine1Required
            {
                get { return _addressLine1Required; }
                set
                {
                    if (value != _addressLine1Required)
                    {
                        SettingsHelper.SaveSetting("skipaddressline1required", value.ToString(), AppConfig.dc);
                        _addressLine1Required = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipaddressline2required".
            /// </summary>
            public bool AddressLine2Required
            {
                get { return _addressLine2Required; }
                set
                {
                    if (value != _addressLine2Required)
                    {
                        SettingsHelper.SaveSetting("skipaddressline2required", value.ToString(), AppConfig.dc);
                        _addressLine2Required = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipaddressline3required".
            /// </summary>
            public bool AddressLine3Required
            {
                get { return _addressLine3Required; }
                set
                {
                    if (value != _addressLine3Required)
                    {
                        SettingsHelper.SaveSetting("skipaddressline3required", value.ToString(), AppConfig.dc);
                        _addressLine3Required = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipaddressline4required".
            /// </summary>
            public bool AddressLine4Required
            {
                get { return _addressLine4Required; }
                set
                {
                    if (value != _addressLine4Required)
                    {
                        SettingsHelper.SaveSetting("skipaddressline4required", value.ToString(), AppConfig.dc);
                        _addressLine4Required = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipsareacoderequired", with the "skips" prefix.
            /// </summary>
            public bool AreaCodeRequired
            {
                get { return _areaCodeRequired; }
                set
                {
                    if (value != _areaCodeRequired)
                    {
                        SettingsHelper.SaveSetting("skipsareacoderequired", value.ToString(), AppConfig.dc);
                        _areaCodeRequired = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipszonerequired". It is unrelated in storage to DefaultZone and
            /// OrderDefaultZone.
            /// </summary>
            public bool ZoneRequired
            {
                get { return _zoneRequired; }
                set
                {
                    if (value != _zoneRequired)
                    {
                        SettingsHelper.SaveSetting("skipszonerequired", value.ToString(), AppConfig.dc);
                        _zoneRequired = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipssalesreprequired". It is not checked against DefaultSalesRep.
            /// </summary>
            public bool SalesRepRequired
            {
                get { return _salesRepRequired; }
                set
                {
                    if (value != _salesRepRequired)
                    {
                        SettingsHelper.SaveSetting("skipssalesreprequired", value.ToString(), AppConfig.dc);
                        _salesRepRequired = value;
                    }
                }
            }

            /// <summary>
            /// The backing field starts with a capital (_SkipRoRoEWCRequired), and the key adds
            /// "code": "skiproroewccoderequired".
            /// </summary>
            public bool SkipRoRoEWCRequired
            {
                get { return _SkipRoRoEWCRequired; }
                set
                {
                    if (value != _SkipRoRoEWCRequired)
                    {
                        SettingsHelper.SaveSetting("skiproroewccoderequired", value.ToString(), AppConfig.dc);
                        _SkipRoRoEWCRequired = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipcontainernorequired".
            /// </summary>
            public bool SkipContainerNoRequired
            {
                get { return _skipContainerNoRequired; }
                set
                {
                    if (value != _skipContainerNoRequired)
                    {
                        SettingsHelper.SaveSetting("skipcontainernorequired", value.ToString(), AppConfig.dc);
                        _skipContainerNoRequired = value;
                    }
                }
            }

            /// <summary>
            /// The key reverses the word order: "skiprequiresiteaccesstimes".
            /// </summary>
            public bool SiteAccessTimesRequired
            {
                get { return _siteAccessTimesRequired; }
                set
                {
                    if (value != _siteAccessTimesRequired)
                    {
                        SettingsHelper.SaveSetting("skiprequiresiteaccesstimes", value.ToString(), AppConfig.dc);
                        _siteAccessTimesRequired = value;
                    }
                }
            }

            /// <summary>
            /// This flag and the two after it use backing fields with a "_skip" prefix that the
            /// property names drop.
            /// </summary>
            public bool AllowTimeCompleteEdit
            {
                get { return _skipAllowTimeCompleteEdit; }
                set
                {
                    if (value != _skipAllowTimeCompleteEdit)
                    {
                        SettingsHelper.SaveSetting("skipallowtimecompleteedit", value.ToString(), AppConfig.dc);
                        _skipAllowTimeCompleteEdit = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipallowtimedeliverededit".
            /// </summary>
            public bool AllowTimeDeliveredEdit
            {
                get { return _skipAllowTimeDeliveredEdit; }
                set
                {
                    if (value != _skipAllowTimeDeliveredEdit)
                    {
                        SettingsHelper.SaveSetting("skipallowtimedeliverededit", value.ToString(), AppConfig.dc);
                        _skipAllowTimeDeliveredEdit = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipallowwaitingtimeedit". It is separate from the mobile waiting-time alert
            /// settings.
            /// </summary>
            public bool AllowWaitingTimeEdit
            {
                get { return _skipAllowWaitingTimeEdit; }
                set
                {
                    if (value != _skipAllowWaitingTimeEdit)
                    {
                        SettingsHelper.SaveSetting("skipallowwaitingtimeedit", value.ToString(), AppConfig.dc);
                        _skipAllowWaitingTimeEdit = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "skipdisablecreditcheckoncreatejobpageload".
            /// </summary>
            public bool DisableCreditCheckonCreateJobPageLoad
            {
                get { return _disableCreditCheckonCreateJobPageLoad; }
                set
                {
                    if (value != _disableCreditCheckonCreateJobPageLoad)
                    {
                        SettingsHelper.SaveSetting("skipdisablecreditcheckoncreatejobpageload", value.ToString(), AppConfig.dc);
                        _disableCreditCheckonCreateJobPageLoad = value;
                    }
                }
            }

            /// <summary>
            /// Stored under the short key "skipaltj".
            /// </summary>
            public bool AllowALTJ
            {
                get { return _allowALTJ; }
                set
                {
                    if (value != _allowALTJ)
                    {
                        SettingsHelper.SaveSetting("skipaltj", value.ToString(), AppConfig.dc);
                        _allowALTJ = value;
                    }
                }
            }

            /// <summary>
            /// Backing field _restrictALTJtoAdmin. It is not tied to AllowALTJ, so restricting
            /// while AllowALTJ is false is stored as given.
            /// </summary>
            public bool RestrictAltJToAdmin
            {
                get { return _restrictALTJtoAdmin; }
                set
                {
                    if (value != _restrictALTJtoAdmin)
                    {
                        SettingsHelper.SaveSetting("skiprestrictaltjtoadmin", value.ToString(), AppConfig.dc);
                        _restrictALTJtoAdmin = value;
                    }
                }
            }

            /// <summary>
            /// Backing field starts with a capital, and the key
            /// "autocreatecomponentsforcomponentproducts" has no "skip" prefix.
            /// </summary>
            public bool AutoCreateComponentsForComponentProducts
            {
                get { return _AutoCreateComponentsForComponentProducts; }
                set
                {
                    if (value != _AutoCreateComponentsForComponentProducts)
                    {
                        SettingsHelper.SaveSetting("autocreatecomponentsforcomponentproducts", value.ToString(), AppConfig.dc);
                        _AutoCreateComponentsForComponentProducts = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipscreatejobemptydatefield", with the "skips" prefix.
            /// </summary>
            public bool CreateJobEmptyDateField
            {
                get { return _createJobEmptyDateField; }
                set
                {
                    if (value != _createJobEmptyDateField)
                    {
                        SettingsHelper.SaveSetting("skipscreatejobemptydatefield", value.ToString(), AppConfig.dc);
                        _createJobEmptyDateField = value;
                    }
                }
            }

            /// <summary>
            /// The highlight flags from here to ExtRef3 use keys without the "skip" prefix,
            /// starting with "highlightskipordernotes".
            /// </summary>
            public bool HighlightSkipOrderNotes
            {
                get { return _highlightSkipOrderNotes; }
                set
                {
                    if (value != _highlightSkipOrderNotes)
                    {
                        SettingsHelper.SaveSetting("highlightskipordernotes", value.ToString(), AppConfig.dc);
                        _highlightSkipOrderNotes = value;
                    }
                }
            }

            /// <summary>
            /// Key "highlightskiporderprivatenotes". It is separate from the public-notes flag.
            /// </summary>
            public bool HighlightSkipOrderPrivateNotes
            {
                get { return _highlightSkipOrderPrivateNotes; }
                set
                {
                    if (value != _highlightSkipOrderPrivateNotes)
                    {
                        SettingsHelper.SaveSetting("highlightskiporderprivatenotes", value.ToString(), AppConfig.dc);
                        _highlightSkipOrderPrivateNotes = value;
                    }
                }
            }

            /// <summary>
            /// Highlight flags 1 to 3 line up with SkipOrderExtRef1Name to SkipOrderExtRef3Name by
            /// number only. Neither set of setters reads the other.
            /// </summary>
            public bool HighlightSkipOrderExtRef1Notes
            {
                get { return _highlightSkipOrderExtRef1Notes; }
                set
                {
                    if (value != _highlightSkipOrderExtRef1Notes)
                    {
                        SettingsHelper.SaveSetting("highlightskiporderextref1notes", value.ToString(), AppConfig.dc);
                        _highlightSkipOrderExtRef1Notes = value;
                    }
                }
            }

            /// <summary>
            /// Key "highlightskiporderextref2notes".
            /// </summary>
            public bool HighlightSkipOrderExtRef2Notes
            {
                get { return _highlightSkipOrderExtRef2Notes; }
                set
                {
                    if (value != _highlightSkipOrderExtRef2Notes)
                    {
                        SettingsHelper.SaveSetting("highlightskiporderextref2notes", value.ToString(), AppConfig.dc);
                        _highlightSkipOrderExtRef2Notes = value;
                    }
                }
            }

            /// <summary>
            /// Key "highlightskiporderextref3notes".
            /// </summary>
            public bool HighlightSkipOrderExtRef3Notes
            {
                get { return _highlightSkipOrderExtRef3Notes; }
                set
                {
                    if (value != _highlightSkipOrderExtRef3Notes)
                    {
                        SettingsHelper.SaveSetting("highlightskiporderextref3notes", value.ToString(), AppConfig.dc);
                        _highlightSkipOrderExtRef3Notes = value;
                    }
                }
            }

            /// <summary>
            /// Key "enableuncheckcashsalewarning", with no "skip" prefix.
            /// </summary>
            public bool EnableUncheckCashsaleWarning
            {
                get { return _enableUncheckCashsaleWarning; }
                set
                {
                    if (value != _enableUncheckCashsaleWarning)
                    {
                        SettingsHelper.SaveSetting("enableuncheckcashsalewarning", value.ToString(), AppConfig.dc);
                        _enableUncheckCashsaleWarning = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipshowreplicatejobquestion".
            /// </summary>
            public bool ShowReplicateJobQuestion
            {
                get { return _showReplicateJobQuestion; }
                set
                {
                    if (value != _showReplicateJobQuestion)
                    {
                        SettingsHelper.SaveSetting("skipshowreplicatejobquestion", value.ToString(), AppConfig.dc);
                        _showReplicateJobQuestion = value;
                    }
                }
            }

            /// <summary>
            /// Key "skipcreatenewpriceentry".
            /// </summary>
            public bool CreateNewPriceEntry
            {
                get { return _createNewPriceEntry; }
                set
                {
                    if (value != _createNewPriceEntry)
                    {
                        SettingsHelper.SaveSetting("skipcreatenewpriceentry", value.ToString(), AppConfig.dc);
                        _createNewPriceEntry = value;
                    }
                }
            }

            /// <summary>
            /// The key is "skipshowjobtboption", spelled "tboption" where the property says TBC.
            /// Search storage for the key as written.
            /// </summary>
            public bool ShowJobTBCOption
            {
                get { return _showJobTBCOption; }
                set
                {
                    if (value != _showJobTBCOption)
                    {
                        SettingsHelper.SaveSetting("skipshowjobtboption", value.ToString(), AppConfig.dc);
                        _showJobTBCOption = value;
                    }
                }
            }

            /// <summary>
            /// Its key is spelled "skipoustandingtickettemplate". The int is passed through
            /// ToString, so template 0 is passed as "0" and is not treated as unset.
            /// </summary>
            public int OutstandingTicketTemplate
            {
                get { return _outstandingTicketTemplate; }
                set
                {
                    if (value != _outstandingTicketTemplate)
                    {
                        SettingsHelper.SaveSetting("skipoustandingtickettemplate", value.ToString(), AppConfig.dc);
                        _outstandingTicketTemplate = value;
                    }
                }
            }

            /// <summary>
            /// Stored as free text. The setter does not check that the text names an existing tab.
            /// </summary>
            public string OrderLoadDefaultTab
            {
                get { return _orderLoadDefaultTab; }
                set
                {
                    if (value != _orderLoadDefaultTab)
                    {
                        SettingsHelper.SaveSetting("skiporderloaddefaulttab", value.ToString(), AppConfig.dc);
                        _orderLoadDefaultTab = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "skiporderdefaultzone".
            /// </summary>
            public string OrderDefaultZone
            {
                get { return _orderDefaultZone; }
                set
                {
                    if (value != _orderDefaultZone)
                    {
                        SettingsHelper.SaveSetting("skiporderdefaultzone", value.ToString(), AppConfig.dc);
                        _orderDefaultZone = value;
                    }
                }
            }

            /// <summary>
            /// The last setting here, saved under "skipzonespecifies". Like the other strings that
            /// call ToString, a change to null throws before saving.
            /// </summary>
            public string ZoneSpecifies
            {
                get { return _zoneSpecifies; }
                set
                {
                    if (value != _zoneSpecifies)
                    {
                        SettingsHelper.SaveSetting("skipzonespecifies", value.ToString(), AppConfig.dc);
                        _zoneSpecifies = value;
                    }
                }
            }
        }
    }

}
