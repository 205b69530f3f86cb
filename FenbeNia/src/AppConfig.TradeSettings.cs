/*
 * Holds the trade settings of the nested TradeObject as properties, each backed by a field that
 * caches its current value. Every setter except ArrearsEmptyCharge compares the incoming value
 * with that field. Only when they differ does it call SettingsHelper.SaveSetting with a fixed
 * lowercase key, the value as a string and AppConfig.dc, and only then does it update the field.
 * Getters return the field alone and never read storage, so a read reflects the last value
 * accepted here. Because the save runs before the assignment, a save that throws leaves the cached
 * value unchanged. ArrearsEmptyCharge is the exception: it swaps an object reference on an
 * identity change and saves nothing.
 */
namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class TradeObject
        {
            /// <summary>
            /// Returns whatever the backing field holds. Storage is not read, so an entry changed
            /// elsewhere after the field was filled is not seen through this getter.
            /// </summary>
            public bool RollingYear
            {
                get
                {
                    return _rollingYear;
                }
                set
                {
                    // Equality guard: assigning true while the flag is already true makes no
                    // SaveSetting call and changes nothing, so only real transitions reach
                    // storage.
                    if (value != _rollingYear)
                    {
                        // bool.ToString yields "True" or "False", so switching from false to true
                        // stores the text "True" under this key.
                        SettingsHelper.SaveSetting("tradedocrollingyear", value.ToString(), AppConfig.dc);
                        // The field is assigned only after the save returns. If SaveSetting
                        // throws, the flag keeps its previous value and later reads never show a
                        // change whose save did not complete.
                        _rollingYear = value;
                    }
                }
            }
            /// <summary>
            /// Round sheet template choice, kept as text and compared as text.
            /// </summary>
            public string SelectedTradeRoundsheet
            {
                get
                {
                    return _selectedTradeRoundsheet;
                }
                set
                {
                    // String != compares contents ordinally and case-sensitively. Going from "A4"
                    // to "a4" counts as a change and is written, while assigning a different
                    // string instance with identical contents is skipped.
                    if (value != _selectedTradeRoundsheet)
                    {
                        // ToString on a string returns that same string, so the text is saved
                        // exactly as given. If the new value is null and differs from the current
                        // one, ToString throws NullReferenceException before any save or
                        // assignment happens.
                        SettingsHelper.SaveSetting("selectedtraderoundsheettemplate", value.ToString(), AppConfig.dc);
                        _selectedTradeRoundsheet = value;
                    }
                }
            }
            /// <summary>
            /// Like every property here, it raises no change notification. Code that read the flag
            /// earlier keeps the old value until it reads the property again.
            /// </summary>
            public bool ShowRoundCompletionExtraDetails
            {
                get
                {
                    return _showRoundCompletionExtraDetails;
                }
                set
                {
                    // Assigning false over false is skipped entirely, so repeated writes of the
                    // current state cost nothing.
                    if (value != _showRoundCompletionExtraDetails)
                    {
                        SettingsHelper.SaveSetting("tradeshowroundcompletionextradetails", value.ToString(), AppConfig.dc);
                        _showRoundCompletionExtraDetails = value;
                    }
                }
            }
            /// <summary>
            /// The flag is cached and persisted independently of every other property. Its setter
            /// touches only its own field and key.
            /// </summary>
            public bool ExcludeOnStopCollections
            {
                get
                {
                    return _excludeOnStopCollections;
                }
                set
                {
                    // A true-to-false change saves "False" and then clears the cached flag. The
                    // reverse direction saves "True" and then sets it.
                    if (value != _excludeOnStopCollections)
                    {
                        SettingsHelper.SaveSetting("tradeexcludeonstopcollections", value.ToString(), AppConfig.dc);
                        _excludeOnStopCollections = value;
                    }
                }
            }
            /// <summary>
            /// The charge is held as free text rather than a number. No parsing or range check
            /// happens here, so "12.50" and "abc" are both stored as typed.
            /// </summary>
            public string ClosureCharge
            {
                get
                {
                    return _closureCharge;
                }
                set
                {
                    // Because the comparison is on text, "5" and "5.00" are different values, and
                    // switching between them writes again even though they read as the same
                    // amount.
                    if (value != _closureCharge)
                    {
                        SettingsHelper.SaveSetting("tradeclosurecharge", value.ToString(), AppConfig.dc);
                        _closureCharge = value;
                    }
                }
            }
            /// <summary>
            /// Visibility flag for round sheets, persisted on each real change.
            /// </summary>
            public bool ShowRoundSheetVehicleInfoBoxes
            {
                get
                {
                    return _showRoundSheetVehicleInfoBoxes;
                }
                set
                {
                    if (value != _showRoundSheetVehicleInfoBoxes)
                    {
                        // The key, not the property name, names the stored entry, and here the two
                        // are worded differently. Editing this string would save under a different
                        // entry name.
                        SettingsHelper.SaveSetting("traderoundsheetshowvehicleinfo", value.ToString(), AppConfig.dc);
                        _showRoundSheetVehicleInfoBoxes = value;
                    }
                }
            }
            /// <summary>
            /// Independent of ShowRoundSheetVehicleInfoBoxes. Neither setter reads or changes the
            /// other's field.
            /// </summary>
            public bool RoundSheetSeperateOneOffCollections
            {
                get
                {
                    return _roundSheetSeperateOneOffCollections;
                }
                set
                {
                    // Example: the current value is false and true is assigned. The values differ,
                    // so "True" is saved and the field then becomes true. Assigning true again
                    // does nothing.
                    if (value != _roundSheetSeperateOneOffCollections)
                    {
                        SettingsHelper.SaveSetting("traderoundsheetseperateoneoffcollections", value.ToString(), AppConfig.dc);
                        _roundSheetSeperateOneOffCollections = value;
                    }
                }
            }
            /// <summary>
            /// The getter is a plain field read with no fallback or default logic, so the first
            /// read returns whatever the field was initialised to.
            /// </summary>
            public bool ShowSimpleNames
            {
                get
                {
                    return _showSimpleNames;
                }
                set
                {
                    // The guard keeps storage writes to actual toggles.
                    if (value != _showSimpleNames)
                    {
                        SettingsHelper.SaveSetting("tradeshowsimplenames", value.ToString(), AppConfig.dc);
                        _showSimpleNames = value;
                    }
                }
            }
            /// <summary>
            /// The flag is persisted under its own key. Nothing in this setter adjusts other
            /// schedule settings when it changes.
            /// </summary>
            public bool TemplatePatternMultiSchedule
            {
                get
                {
                    return _templatePatternMultiSchedule;
                }
                set
                {
                    // A false-to-true transition saves "True" first and only then updates the
                    // cached flag, matching the save-then-assign order used throughout.
                    if (value != _templatePatternMultiSchedule)
                    {
                        SettingsHelper.SaveSetting("tradetemplatepatternmultischedule", value.ToString(), AppConfig.dc);
                        _templatePatternMultiSchedule = value;
                    }
                }
            }
            /// <summary>
            /// First of four text defaults for contract items: product, unit, outlet and waste
            /// type. Each is saved and cached separately, and none of these setters checks the
            /// value against any list of known entries.
            /// </summary>
            public string ContractItemProductDefault
            {
                get
                {
                    return _contractItemProductDefault;
                }
                set
                {
                    // Compared ordinally. Replacing "Bin" with "Bin " adds a trailing space,
                    // counts as a change and is saved with the space intact, because nothing here
                    // trims input.
                    if (value != _contractItemProductDefault)
                    {
                        // Saved text equals the assigned string. A null assignment that differs
                        // from the current value throws at ToString, leaving both storage and
                        // field untouched.
                        SettingsHelper.SaveSetting("tradecontractitemproductdefault", value.ToString(), AppConfig.dc);
                        _contractItemProductDefault = value;
                    }
                }
            }
            /// <summary>
            /// Unit default. It behaves exactly like the product default and is independent of it,
            /// so setting one never alters the other.
            /// </summary>
            public string ContractItemUnitDefault
            {
                get
                {
                    return _contractItemUnitDefault;
                }
                set
                {
                    // Only a changed text reaches SaveSetting. Re-assigning the same unit text
                    // leaves the field and storage as they were.
                    if (value != _contractItemUnitDefault)
                    {
                        SettingsHelper.SaveSetting("tradecontractitemunitdefault", value.ToString(), AppConfig.dc);
                        _contractItemUnitDefault = value;
                    }
                }
            }
            /// <summary>
            /// Outlet default. Its storage key and field are its own, and there is no cross-check
            /// with the unit or product defaults.
            /// </summary>
            public string ContractItemOutletDefault
            {
                get
                {
                    return _contractItemOutletDefault;
                }
                set
                {
                    // Case matters in this comparison: "North" and "NORTH" are different values,
                    // and switching between them triggers a save.
                    if (value != _contractItemOutletDefault)
                    {
                        SettingsHelper.SaveSetting("tradecontractitemoutletdefault", value.ToString(), AppConfig.dc);
                        _contractItemOutletDefault = value;
                    }
                }
            }
            /// <summary>
            /// Last of the four contract item text defaults, following the same compare, save and
            /// assign sequence.
            /// </summary>
            public string ContractItemWasteTypeDefault
            {
                get
                {
                    return _contractItemWasteTypeDefault;
                }
                set
                {
                    // An empty string is accepted and compared like any other text. Moving from
                    // some text to an empty string is a change and is saved.
                    if (value != _contractItemWasteTypeDefault)
                    {
                        SettingsHelper.SaveSetting("tradecontractitemwastetypedefault", value.ToString(), AppConfig.dc);
                        _contractItemWasteTypeDefault = value;
                    }
                }
            }
            /// <summary>
            /// Boolean switch stored under its own key. This setter only persists it, so callers
            /// decide what true and false select.
            /// </summary>
            public bool UseSPForRoundView
            {
                get
                {
                    return _useSPForRoundView;
                }
                set
                {
                    // The guard means toggling true, true, false performs exactly two saves: one
                    // for the first true and one for the false.
                    if (value != _useSPForRoundView)
                    {
                        SettingsHelper.SaveSetting("tradeusespforroundview", value.ToString(), AppConfig.dc);
                        _useSPForRoundView = value;
                    }
                }
            }
            /// <summary>
            /// Boolean switch persisted as "True" or "False". Reading it never touches storage.
            /// </summary>
            public bool UseRoundDetails2
            {
                get
                {
                    return _useRoundDetails2;
                }
                set
                {
                    // Assigning the current value is a no-op. Only a real flip is saved and
                    // cached.
                    if (value != _useRoundDetails2)
                    {
                        SettingsHelper.SaveSetting("tradeuserounddetails2", value.ToString(), AppConfig.dc);
                        _useRoundDetails2 = value;
                    }
                }
            }
            /// <summary>
            /// Completion option for collections, saved on each change and otherwise inert here.
            /// </summary>
            public bool CompleteCollectionAssignedAllBinLifts
            {
                get
                {
                    return _completeCollectionAssignedAllBinLifts;
                }
                set
                {
                    // Example: the field is true and false is assigned. The values differ, so
                    // "False" is saved and the field becomes false.
                    if (value != _completeCollectionAssignedAllBinLifts)
                    {
                        SettingsHelper.SaveSetting("tradecompletecollectionassignedallbinlifts", value.ToString(), AppConfig.dc);
                        _completeCollectionAssignedAllBinLifts = value;
                    }
                }
            }
            /// <summary>
            /// The getter returns a field whose name is shortened from the property name. Both the
            /// getter and the setter use that same field.
            /// </summary>
            public bool CollectionCompleteUseProductEstimatedWeights
            {
                get
                {
                    return _collectionCompleteUseProEstWeights;
                }
                set
                {
                    // Independent of CollectionCompleteUseProductEstimatedWeightWhenZero. Setting
                    // this flag leaves that one untouched.
                    if (value != _collectionCompleteUseProEstWeights)
                    {
                        SettingsHelper.SaveSetting("tradecollectioncompleteuseproductestimatedweights", value.ToString(), AppConfig.dc);
                        _collectionCompleteUseProEstWeights = value;
                    }
                }
            }
            /// <summary>
            /// Separate from CollectionCompleteUseProductEstimatedWeights. Setting either flag
            /// never changes the other, so both true, both false and either mixed combination are
            /// possible stored states.
            /// </summary>
            public bool CollectionCompleteUseProductEstimatedWeightWhenZero
            {
                get
                {
                    return _collectionCompleteUseProductEstimatedWeightWhenZero;
                }
                set
                {
                    if (value != _collectionCompleteUseProductEstimatedWeightWhenZero)
                    {
                        // This key places an underscore after the trade prefix, unlike its
                        // neighbours. The exact string matters because it names the stored entry.
                        SettingsHelper.SaveSetting("trade_collectioncompleteuseproductestimatedweightwhenzero", value.ToString(), AppConfig.dc);
                        _collectionCompleteUseProductEstimatedWeightWhenZero = value;
                    }
                }
            }
            /// <summary>
            /// The flag is cached and saved alone. It has no link in this code to
            /// DoNotCreateEmptyBinChargesForAccountsOnStop, and the two can hold any combination.
            /// </summary>
            public bool EmptyBinChargeExcludeKeyCustomers
            {
                get
                {
                    return _emptyBinChargeExcludeKeyCustomers;
                }
                set
                {
                    // A repeated assignment of the same flag is filtered out before any storage
                    // call.
                    if (value != _emptyBinChargeExcludeKeyCustomers)
                    {
                        SettingsHelper.SaveSetting("tradeemptybinchargeexcludekeycustomers", value.ToString(), AppConfig.dc);
                        _emptyBinChargeExcludeKeyCustomers = value;
                    }
                }
            }
            /// <summary>
            /// One of two note-copying flags, address notes and contract item notes, each stored
            /// separately so either can be enabled alone.
            /// </summary>
            public bool AddAddressNotesToCollection
            {
                get
                {
                    return _addAddressNotesToCollection;
                }
                set
                {
                    // On a change, "True" or "False" is written under the round-create key and
                    // then cached.
                    if (value != _addAddressNotesToCollection)
                    {
                        SettingsHelper.SaveSetting("traderoundcreateaddaddressnotestocollection", value.ToString(), AppConfig.dc);
                        _addAddressNotesToCollection = value;
                    }
                }
            }
            /// <summary>
            /// Companion to AddAddressNotesToCollection. The key abbreviates contract item to
            /// conitem, and that exact text is the entry name.
            /// </summary>
            public bool AddContractItemNotesToCollection
            {
                get
                {
                    return _addContractItemNotesToCollection;
                }
                set
                {
                    // No change means no save. A real change saves first and assigns second.
                    if (value != _addContractItemNotesToCollection)
                    {
                        SettingsHelper.SaveSetting("traderoundcreateaddconitemnotestocollection", value.ToString(), AppConfig.dc);
                        _addContractItemNotesToCollection = value;
                    }
                }
            }
            /// <summary>
            /// The flag is persisted independently of PBWCollectionCompleteNeedsBinLift. The two
            /// setters share no state.
            /// </summary>
            public bool CompleteCollectionPBWMustHaveWeight
            {
                get
                {
                    return _completeCollectionPBWMustHaveWeight;
                }
                set
                {
                    // The comparison guard keeps a repeated false, or a repeated true, from
                    // causing a write.
                    if (value != _completeCollectionPBWMustHaveWeight)
                    {
                        SettingsHelper.SaveSetting("tradecompletecollectionspbwmusthaveweight", value.ToString(), AppConfig.dc);
                        _completeCollectionPBWMustHaveWeight = value;
                    }
                }
            }
            /// <summary>
            /// The key orders its words differently from the property name. The stored entry is
            /// identified only by the key text.
            /// </summary>
            public bool MobileExcludeOneOffInSuspension
            {
                get
                {
                    return _mobileExcludeOneOffInSuspension;
                }
                set
                {
                    // A transition saves the new state as "True" or "False" before the cached flag
                    // moves.
                    if (value != _mobileExcludeOneOffInSuspension)
                    {
                        SettingsHelper.SaveSetting("trademobilesuspensionexcludeoneoffs", value.ToString(), AppConfig.dc);
                        _mobileExcludeOneOffInSuspension = value;
                    }
                }
            }
            /// <summary>
            /// Warning switch, cached and persisted like the other booleans, with no effect here
            /// beyond the save.
            /// </summary>
            public bool WarnForDisposalOnRoundComplete
            {
                get
                {
                    return _warnForDisposalOnRoundComplete;
                }
                set
                {
                    // Example: the field is false and false is assigned. The guard fails, so
                    // SaveSetting is not called and nothing changes.
                    if (value != _warnForDisposalOnRoundComplete)
                    {
                        SettingsHelper.SaveSetting("tradewarnfordisposalonroundcomplete", value.ToString(), AppConfig.dc);
                        _warnForDisposalOnRoundComplete = value;
                    }
                }
            }
            /// <summary>
            /// Holds a default choice only. The setter stores the flag and does not apply it to
            /// anything.
            /// </summary>
            public bool DefaultRetainCollectionOrderOnTransfer
            {
                get
                {
                    return _defaultRetainCollectionOrderOnTransfer;
                }
                set
                {
                    // Only differing values pass the guard, so storage sees one write per actual
                    // toggle.
                    if (value != _defaultRetainCollectionOrderOnTransfer)
                    {
                        SettingsHelper.SaveSetting("tradedefaultretaincollectionorderontransfer", value.ToString(), AppConfig.dc);
                        _defaultRetainCollectionOrderOnTransfer = value;
                    }
                }
            }
            /// <summary>
            /// Display or detail option for rounds, saved under its own key on each change.
            /// </summary>
            public bool RoundDetailsUseMobileTimeComplete
            {
                get
                {
                    return _roundDetailsUseMobileTimeComplete;
                }
                set
                {
                    // The save happens before the field update, so a failed save keeps reads
                    // consistent with the last successful one.
                    if (value != _roundDetailsUseMobileTimeComplete)
                    {
                        SettingsHelper.SaveSetting("traderounddetailsusemobiletimecomplete", value.ToString(), AppConfig.dc);
                        _roundDetailsUseMobileTimeComplete = value;
                    }
                }
            }
            /// <summary>
            /// Key wording departs from the trade prefix pattern. It starts with an
            /// on-round-complete phrase instead, and that text as written is the stored entry's
            /// name.
            /// </summary>
            public bool DoNotCreateEmptyBinChargesForAccountsOnStop
            {
                get
                {
                    return _doNotCreateEmptyBinChargesForAccountsOnStop;
                }
                set
                {
                    // Assigning true over true writes nothing. A flip writes the new state and
                    // then caches it.
                    if (value != _doNotCreateEmptyBinChargesForAccountsOnStop)
                    {
                        SettingsHelper.SaveSetting("onroundcompletedonotnreateemptybinchargesforaccountsonstop", value.ToString(), AppConfig.dc);
                        _doNotCreateEmptyBinChargesForAccountsOnStop = value;
                    }
                }
            }
            
            /// <summary>
            /// This key has no trade prefix, unlike most keys here. The exact text is what
            /// identifies the stored entry.
            /// </summary>
            public bool ShowAssignOnlyButton
            {
                get
                {
                    return _showAssignOnlyButton;
                }
                set
                {
                    // The same guard and save-then-assign order apply as for the other flags.
                    if (value != _showAssignOnlyButton)
                    {
                        SettingsHelper.SaveSetting("showassignonlybutton", value.ToString(), AppConfig.dc);
                        _showAssignOnlyButton = value;
                    }
                }
            }
            /// <summary>
            /// The key ends in the plural "contracts" while the property name is singular. Only the
            /// key text identifies the stored value.
            /// </summary>
            public bool AccountDDPushToContract
            {
                get
                {
                    return _accountDDPushToContract;
                }
                set
                {
                    // A flip from false to true persists "True" and then updates the cached flag.
                    if (value != _accountDDPushToContract)
                    {
                        SettingsHelper.SaveSetting("tradeaccountddpushtocontracts", value.ToString(), AppConfig.dc);
                        _accountDDPushToContract = value;
                    }
                }
            }
            /// <summary>
            /// Default tick state option, persisted on change. The setter applies it to nothing
            /// else.
            /// </summary>
            public bool AutoTickCreateBins
            {
                get
                {
                    return _autoTickCreateBins;
                }
                set
                {
                    // Duplicate assignments are filtered, so setting the same state repeatedly
                    // performs no writes.
                    if (value != _autoTickCreateBins)
                    {
                        SettingsHelper.SaveSetting("tradeautotickcreatebins", value.ToString(), AppConfig.dc);
                        _autoTickCreateBins = value;
                    }
                }
            }

            /// <summary>
            /// Mobile RFID allocation flag, independent of BinStockAutoAssignExcludeRFID even
            /// though both concern RFID.
            /// </summary>
            public bool MobileAllocateBinLiftRFID
            {
                get
                {
                    return _mobileAllocateBinLiftRFID;
                }
                set
                {
                    // The guard means only a real change from the cached value reaches storage.
                    if (value != _mobileAllocateBinLiftRFID)
                    {
                        SettingsHelper.SaveSetting("trademobileallocatebinliftrfid", value.ToString(), AppConfig.dc);
                        _mobileAllocateBinLiftRFID = value;
                    }
                }
            }
            /// <summary>
            /// Stored and cached separately from MobileAllocateBinLiftRFID. Setting one never
            /// changes the other.
            /// </summary>
            public bool BinStockAutoAssignExcludeRFID
            {
                get
                {
                    return _binStockAutoAssignExcludeRFID;
                }
                set
                {
                    // On change, the new flag is written as "True" or "False" and then assigned.
                    if (value != _binStockAutoAssignExcludeRFID)
                    {
                        SettingsHelper.SaveSetting("tradebinstockautoassignexcluderfid", value.ToString(), AppConfig.dc);
                        _binStockAutoAssignExcludeRFID = value;
                    }
                }
            }
            /// <summary>
            /// Payment permission flag, distinct from TradeActionEventEnablePayment. The two have
            /// separate keys and fields and no link here.
            /// </summary>
            public bool AllowPayments
            {
                get
                {
                    return _allowPayments;
                }
                set
                {
                    // No write happens for a repeated value. A flip saves, then caches.
                    if (value != _allowPayments)
                    {
                        SettingsHelper.SaveSetting("tradeallowpayments", value.ToString(), AppConfig.dc);
                        _allowPayments = value;
                    }
                }
            }
            /// <summary>
            /// Stored under a key with a mobiletrade prefix rather than the plain trade prefix.
            /// </summary>
            public bool LogoutAfterRoundCompletion
            {
                get
                {
                    return _logoutAfterRoundCompletion;
                }
                set
                {
                    // Example: the field is true and true is assigned. The guard is false, so the
                    // method returns without calling SaveSetting.
                    if (value != _logoutAfterRoundCompletion)
                    {
                        SettingsHelper.SaveSetting("mobiletradelogoutafterroundcompletion", value.ToString(), AppConfig.dc);
                        _logoutAfterRoundCompletion = value;
                    }
                }
            }
            /// <summary>
            /// The backing field name keeps the capitalisation of the property. The key is the
            /// all-lowercase mobiletrade form.
            /// </summary>
            public bool DisableCASIOHandheldCommunication
            {
                get
                {
                    return _DisableCASIOHandheldCommunication;
                }
                set
                {
                    // Only a change from the cached value is saved. A save that throws prevents
                    // the field update.
                    if (value != _DisableCASIOHandheldCommunication)
                    {
                        SettingsHelper.SaveSetting("mobiletradedisablecasiohandheldcommunication", value.ToString(), AppConfig.dc);
                        _DisableCASIOHandheldCommunication = value;
                    }
                }
            }
            /// <summary>
            /// The getter reads a field whose name carries an extra trade prefix. Getter and setter
            /// use that same field.
            /// </summary>
            public bool ShowHandheldChanges
            {
                get
                {
                    return _tradeShowHandheldChanges;
                }
                set
                {
                    // A real toggle persists the new state before the cached field changes.
                    if (value != _tradeShowHandheldChanges)
                    {
                        SettingsHelper.SaveSetting("tradeshowhandheldchanges", value.ToString(), AppConfig.dc);
                        _tradeShowHandheldChanges = value;
                    }
                }
            }
            /// <summary>
            /// Completion behaviour flag, saved when it changes and otherwise inert in this code.
            /// </summary>
            public bool CompleteCollectionOnReceive
            {
                get
                {
                    return _completeCollectionOnReceive;
                }
                set
                {
                    // A repeated assignment of the same flag skips storage entirely.
                    if (value != _completeCollectionOnReceive)
                    {
                        SettingsHelper.SaveSetting("tradecompletecollectiononreceive", value.ToString(), AppConfig.dc);
                        _completeCollectionOnReceive = value;
                    }
                }
            }
            /// <summary>
            /// Default frequency, held as free text. Nothing here restricts it to a set of
            /// frequencies, so any string, including an empty one, is stored as given.
            /// </summary>
            public string DefaultFrequency
            {
                get
                {
                    return _defaultFrequency;
                }
                set
                {
                    // The text comparison is case-sensitive: "Weekly" to "weekly" is a change and
                    // is saved.
                    if (value != _defaultFrequency)
                    {
                        SettingsHelper.SaveSetting("tradedefaultfrequency", value.ToString(), AppConfig.dc);
                        _defaultFrequency = value;
                    }
                }
            }       
            /// <summary>
            /// Kept as a plain string. No address format check happens here, so several addresses
            /// or malformed text are saved as typed.
            /// </summary>
            public string EmailExceptionsRaised
            {
                get
                {
                    return _emailExceptionsRaised;
                }
                set
                {
                    // A null value that differs from the current text throws at ToString before
                    // anything is saved, so the previous text remains.
                    if (value != _emailExceptionsRaised)
                    {
                        SettingsHelper.SaveSetting("tradeemailexceptionsraised", value.ToString(), AppConfig.dc);
                        _emailExceptionsRaised = value;
                    }
                }
            }   
            /// <summary>
            /// First of four required-field flags for contracts: product, unit, outlet and waste
            /// type. Each is separate and none checks that the matching contract item default is
            /// set.
            /// </summary>
            public bool ContractProductRequired
            {
                get
                {
                    return _contractProductRequired;
                }
                set
                {
                    // The flag is saved only on a real toggle. Re-assigning the same state is
                    // ignored.
                    if (value != _contractProductRequired)
                    {
                        SettingsHelper.SaveSetting("tradecontractproductrequired", value.ToString(), AppConfig.dc);
                        _contractProductRequired = value;
                    }
                }
            }
            /// <summary>
            /// Independent of ContractProductRequired and the other required flags. Changing it
            /// affects only its own field and key.
            /// </summary>
            public bool ContractUnitRequired
            {
                get
                {
                    return _contractUnitRequired;
                }
                set
                {
                    // A flip saves "True" or "False" first, then updates the cache.
                    if (value != _contractUnitRequired)
                    {
                        SettingsHelper.SaveSetting("tradecontractunitrequired", value.ToString(), AppConfig.dc);
                        _contractUnitRequired = value;
                    }
                }
            }
            /// <summary>
            /// Outlet requirement flag, stored alone under its own key.
            /// </summary>
            public bool ContractOutletRequired
            {
                get
                {
                    return _contractOutletRequired;
                }
                set
                {
                    // The guard filters out unchanged values before any storage call.
                    if (value != _contractOutletRequired)
                    {
                        SettingsHelper.SaveSetting("tradecontractoutletrequired", value.ToString(), AppConfig.dc);
                        _contractOutletRequired = value;
                    }
                }
            }
            /// <summary>
            /// Last of the four requirement flags, with the same compare, save and assign sequence.
            /// </summary>
            public bool ContractWasteTypeRequired
            {
                get
                {
                    return _contractWasteTypeRequired;
                }
                set
                {
                    // Example: the field is false and true is assigned. "True" is saved and then
                    // the field becomes true.
                    if (value != _contractWasteTypeRequired)
                    {
                        SettingsHelper.SaveSetting("tradecontractwastetyperequired", value.ToString(), AppConfig.dc);
                        _contractWasteTypeRequired = value;
                    }
                }
            }
            /// <summary>
            /// Nullable decimal, so null is a valid state distinct from 0.
            /// </summary>
            public decimal? DefaultFuelCost
            {
                get
                {
                    return _defaultFuelCost;
                }
                set
                {
                    // Lifted comparison: null versus 2.5 is a change, null versus null is not, and
                    // 1.3 versus 1.30 is equal because decimal equality ignores scale, so the save
                    // is skipped.
                    if (value != _defaultFuelCost)
                    {
                        // Nullable ToString does not throw when there is no value, so clearing the
                        // cost also reaches SaveSetting. A decimal is formatted with the current
                        // culture and keeps its scale, so 1.30 is written as "1.30" with that
                        // culture's separator.
                        SettingsHelper.SaveSetting("tradedefaultfuelcost", value.ToString(), AppConfig.dc);
                        _defaultFuelCost = value;
                    }
                }
            }
            /// <summary>
            /// Surcharge product choice held as text, independent of the SurchargeSwithToWasteType
            /// flag.
            /// </summary>
            public string SurchargeProductSwitch
            {
                get
                {
                    return _surchargeProductSwitch;
                }
                set
                {
                    // Case-sensitive text comparison. Differing text is saved and then cached.
                    if (value != _surchargeProductSwitch)
                    {
                        SettingsHelper.SaveSetting("tradesurchargeproductswitch", value.ToString(), AppConfig.dc);
                        _surchargeProductSwitch = value;
                    }
                }
            }
            /// <summary>
            /// First of several self-contained charge flags. Each has its own key and field, and
            /// none of these setters adjusts another.
            /// </summary>
            public bool SelfContainedChargesWeekly
            {
                get
                {
                    return _selfContainedChargesWeekly;
                }
                set
                {
                    // A repeated value is ignored. A toggle is persisted before the field changes.
                    if (value != _selfContainedChargesWeekly)
                    {
                        SettingsHelper.SaveSetting("tradeselfcontainedchargesweekly", value.ToString(), AppConfig.dc);
                        _selfContainedChargesWeekly = value;
                    }
                }
            }
            /// <summary>
            /// Independent of SelfContainedChargesDefaultCreateFullYear. Setting one flag leaves
            /// the other as it was, so their combination is not constrained here.
            /// </summary>
            public bool SelfContainedChargesFullYearOnly
            {
                get
                {
                    return _selfContainedChargesFullYearOnly;
                }
                set
                {
                    // Example: the field is true and false is assigned. "False" is saved and then
                    // the field is cleared.
                    if (value != _selfContainedChargesFullYearOnly)
                    {
                        SettingsHelper.SaveSetting("tradeselfcontainedchargesfullyearonly", value.ToString(), AppConfig.dc);
                        _selfContainedChargesFullYearOnly = value;
                    }
                }
            }
            /// <summary>
            /// Default state for full-year creation, cached and saved on change with no cross-check
            /// against the full-year-only flag.
            /// </summary>
            public bool SelfContainedChargesDefaultCreateFullYear
            {
                get
                {
                    return _selfContainedChargesDefaultCreateFullYear;
                }
                set
                {
                    // Only a real change triggers the save followed by the field update.
                    if (value != _selfContainedChargesDefaultCreateFullYear)
                    {
                        SettingsHelper.SaveSetting("tradeselfcontainedchargesdefaultcreatefullyear", value.ToString(), AppConfig.dc);
                        _selfContainedChargesDefaultCreateFullYear = value;
                    }
                }
            }
            /// <summary>
            /// The key has no trade prefix and spells out the words that the property name
            /// abbreviates.
            /// </summary>
            public bool SCCUseStartDateForAdvanceCharges
            {
                get
                {
                    return _SCCUseStartDateForAdvanceCharges;
                }
                set
                {
                    // The guard skips writes for unchanged values. A save that throws leaves the
                    // flag at its old value.
                    if (value != _SCCUseStartDateForAdvanceCharges)
                    {
                        SettingsHelper.SaveSetting("sccusestartdateforadvancecharges", value.ToString(), AppConfig.dc);
                        _SCCUseStartDateForAdvanceCharges = value;
                    }
                }
            }
            /// <summary>
            /// The key spells "switch" in full while the property and field names do not. The key
            /// text is what names the stored entry.
            /// </summary>
            public bool SurchargeSwithToWasteType
            {
                get
                {
                    return _surchargeSwithToWasteType;
                }
                set
                {
                    // A toggle writes the new state as "True" or "False" before caching it.
                    if (value != _surchargeSwithToWasteType)
                    {
                        SettingsHelper.SaveSetting("tradesurchargeswitchtowastetype", value.ToString(), AppConfig.dc);
                        _surchargeSwithToWasteType = value;
                    }
                }
            }
            /// <summary>
            /// The key spells out self-contained charges, and the property abbreviates them. The
            /// field and the key are used only by this property.
            /// </summary>
            public bool SCCQtyBreakdown
            {
                get
                {
                    return _sCCQtyBreakdown;
                }
                set
                {
                    // Repeated assignment of the current flag performs no storage call.
                    if (value != _sCCQtyBreakdown)
                    {
                        SettingsHelper.SaveSetting("tradeselfcontainedchargesqtybreakdown", value.ToString(), AppConfig.dc);
                        _sCCQtyBreakdown = value;
                    }
                }
            }
            /// <summary>
            /// Checking option, persisted on change. The setter performs no checking itself.
            /// </summary>
            public bool CheckScheduleQty
            {
                get
                {
                    return _checkScheduleQty;
                }
                set
                {
                    // Example: the field is false and false is assigned. The guard fails and
                    // nothing is saved or changed.
                    if (value != _checkScheduleQty)
                    {
                        SettingsHelper.SaveSetting("tradecheckscheduleqty", value.ToString(), AppConfig.dc);
                        _checkScheduleQty = value;
                    }
                }
            }
            /// <summary>
            /// Feature switch for schedules, saved on toggle and inert otherwise in this code.
            /// </summary>
            public bool ScheduleEnableNearestFeature
            {
                get
                {
                    return _scheduleEnableNearestFeature;
                }
                set
                {
                    // Only a real flip is written, and the field follows the save.
                    if (value != _scheduleEnableNearestFeature)
                    {
                        SettingsHelper.SaveSetting("tradescheduleenablenearestfeature", value.ToString(), AppConfig.dc);
                        _scheduleEnableNearestFeature = value;
                    }
                }
            }
            /// <summary>
            /// Price override switch, cached and persisted independently of every other setting.
            /// </summary>
            public bool DisableOverridePrice
            {
                get
                {
                    return _disableOverridePrice;
                }
                set
                {
                    // A change saves first and assigns second, so reads never get ahead of storage
                    // on a failed save.
                    if (value != _disableOverridePrice)
                    {
                        SettingsHelper.SaveSetting("tradedisableoverrideprice", value.ToString(), AppConfig.dc);
                        _disableOverridePrice = value;
                    }
                }
            }
            /// <summary>
            /// Signature requirement flag, separate from the four contract requirement flags and
            /// from ContractItemSalesRepRequired.
            /// </summary>
            public bool ContractItemSignatureRequired
            {
                get
                {
                    return _contractItemSignatureRequired;
                }
                set
                {
                    // Only differing values reach SaveSetting.
                    if (value != _contractItemSignatureRequired)
                    {
                        SettingsHelper.SaveSetting("tradecontractitemsignaturerequired", value.ToString(), AppConfig.dc);
                        _contractItemSignatureRequired = value;
                    }
                }
            }
            /// <summary>
            /// Pay-per-ton switch, independent of EnablePayByWeightDefault and the other PBW flags.
            /// Each has its own key.
            /// </summary>
            public bool  EnablePBWPayPerTon
            {
                get
                {
                    return _enablePBWPayPerTon;
                }
                set
                {
                    // Example: the field is false and true is assigned. "True" is saved and then
                    // the field is set.
                    if (value != _enablePBWPayPerTon)
                    {
                        SettingsHelper.SaveSetting("tradeenablepbwpayperton", value.ToString(), AppConfig.dc);
                        _enablePBWPayPerTon = value;
                    }
                }
            }
            /// <summary>
            /// Stored separately from CompleteCollectionPBWMustHaveWeight. Both can be true at
            /// once, since nothing here relates them.
            /// </summary>
            public bool PBWCollectionCompleteNeedsBinLift
            {
                get
                {
                    return _pbwCollectionCompleteNeedsBinLift;
                }
                set
                {
                    // A repeated value skips storage. A toggle is persisted and then cached.
                    if (value != _pbwCollectionCompleteNeedsBinLift)
                    {
                        SettingsHelper.SaveSetting("tradepbwcollectioncompleteneedsbinlift", value.ToString(), AppConfig.dc);
                        _pbwCollectionCompleteNeedsBinLift = value;
                    }
                }
            }
          
            /// <summary>
            /// Sender address text with no format validation here, independent of the
            /// DocEmailFromAddressIsNoReply flag.
            /// </summary>
            public string DocEmailFromAddress
            {
                get
                {
                    return _docEmailFromAddress;
                }
                set
                {
                    // Compared ordinally, so a change in letter case alone is treated as a new
                    // address and saved.
                    if (value != _docEmailFromAddress)
                    {
                        SettingsHelper.SaveSetting("tradedocemailfromaddress", value.ToString(), AppConfig.dc);
                        _docEmailFromAddress = value;
                    }
                }
            }
            /// <summary>
            /// First of four action-event flags. Each has its own key and field, and none of their
            /// setters affects the others.
            /// </summary>
            public bool TradeActionEventGen1ColDef
            {
                get
                {
                    return _tradeActionEventGen1ColDef;
                }
                set
                {
                    // Only a real toggle writes storage.
                    if (value != _tradeActionEventGen1ColDef)
                    {
                        SettingsHelper.SaveSetting("tradeactioneventgen1coldef", value.ToString(), AppConfig.dc);
                        _tradeActionEventGen1ColDef = value;
                    }
                }
            }
            /// <summary>
            /// Stored independently of TradeActionEventDisableDefaultDate. The unit and date
            /// switches can be set in any combination.
            /// </summary>
            public bool TradeActionEventDisableDefaultUnit
            {
                get
                {
                    return _tradeActionEventDisableDefaultUnit;
                }
                set
                {
                    // A flip persists "True" or "False" before updating the field.
                    if (value != _tradeActionEventDisableDefaultUnit)
                    {
                        SettingsHelper.SaveSetting("tradeactioneventdisabledefaultunit", value.ToString(), AppConfig.dc);
                        _tradeActionEventDisableDefaultUnit = value;
                    }
                }
            }
            /// <summary>
            /// Date counterpart of the unit switch, cached and saved separately.
            /// </summary>
            public bool TradeActionEventDisableDefaultDate
            {
                get
                {
                    return _tradeActionEventDisableDefaultDate;
                }
                set
                {
                    // Re-assigning the current flag does nothing.
                    if (value != _tradeActionEventDisableDefaultDate)
                    {
                        SettingsHelper.SaveSetting("tradeactioneventdisabledefaultdate", value.ToString(), AppConfig.dc);
                        _tradeActionEventDisableDefaultDate = value;
                    }
                }
            }
            /// <summary>
            /// Separate from AllowPayments. Changing one never changes the other here.
            /// </summary>
            public bool TradeActionEventEnablePayment
            {
                get
                {
                    return _tradeActionEventEnablePayment;
                }
                set
                {
                    // Example: the field is true and false is assigned. "False" is written and
                    // then the field is cleared.
                    if (value != _tradeActionEventEnablePayment)
                    {
                        SettingsHelper.SaveSetting("tradeactioneventenablepayment", value.ToString(), AppConfig.dc);
                        _tradeActionEventEnablePayment = value;
                    }
                }
            }
            /// <summary>
            /// Flag stored apart from DocEmailFromAddress. Setting it does not alter or check the
            /// address text.
            /// </summary>
            public bool DocEmailFromAddressIsNoReply
            {
                get
                {
                    return _docEmailFromAddressIsNoReply;
                }
                set
                {
                    // The guard filters unchanged values. A change is saved, then cached.
                    if (value != _docEmailFromAddressIsNoReply)
                    {
                        SettingsHelper.SaveSetting("tradedocemailfromaddressisnoreply", value.ToString(), AppConfig.dc);
                        _docEmailFromAddressIsNoReply = value;
                    }
                }
            }
            /// <summary>
            /// Map labelling flag, independent of CollectionMapUseCollectedOrderAsPinValue.
            /// </summary>
            public bool CollectionMapUseSiteName
            {
                get
                {
                    return _collectionMapUseSiteName;
                }
                set
                {
                    // Only real toggles reach storage.
                    if (value != _collectionMapUseSiteName)
                    {
                        SettingsHelper.SaveSetting("tradecollectionmapusesitename", value.ToString(), AppConfig.dc);
                        _collectionMapUseSiteName = value;
                    }
                }
            }
            /// <summary>
            /// The key has no trade prefix. That exact text identifies the stored entry.
            /// </summary>
            public bool CollectionMapUseCollectedOrderAsPinValue
            {
                get
                {
                    return _collectionMapUseCollectedOrderAsPinValue;
                }
                set
                {
                    // A repeated value causes no write. A change saves before it assigns.
                    if (value != _collectionMapUseCollectedOrderAsPinValue)
                    {
                        SettingsHelper.SaveSetting("collectionmapusecollectedorderaspinvalue", value.ToString(), AppConfig.dc);
                        _collectionMapUseCollectedOrderAsPinValue = value;
                    }
                }
            }
            /// <summary>
            /// Round completion option, cached and persisted under its own key.
            /// </summary>
            public bool OnRoundCompleteCompleteAll
            {
                get
                {
                    return _onRoundCompleteCompleteAll;
                }
                set
                {
                    // Example: the field is false and false is assigned. The guard is false, so no
                    // save occurs.
                    if (value != _onRoundCompleteCompleteAll)
                    {
                        SettingsHelper.SaveSetting("tradeonroundcompletecompleteall", value.ToString(), AppConfig.dc);
                        _onRoundCompleteCompleteAll = value;
                    }
                }
            }
            /// <summary>
            /// The key has no trade prefix. The flag is independent of
            /// ContractItemSignatureRequired.
            /// </summary>
            public bool ContractItemSalesRepRequired
            {
                get
                {
                    return _contractItemSalesRepRequired;
                }
                set
                {
                    // A real change is saved and then cached.
                    if (value != _contractItemSalesRepRequired)
                    {
                        SettingsHelper.SaveSetting("contractitemsalesreprequired", value.ToString(), AppConfig.dc);
                        _contractItemSalesRepRequired= value;
                    }
                }
            }
            /// <summary>
            /// Schedule feature switch, saved on toggle. This setter does nothing else with it.
            /// </summary>
            public bool EnableCustomSchedules
            {
                get
                {
                    return _enableCustomSchedules;
                }
                set
                {
                    // Assigning the current value is ignored.
                    if (value != _enableCustomSchedules)
                    {
                        SettingsHelper.SaveSetting("tradeenablecustomschedules", value.ToString(), AppConfig.dc);
                        _enableCustomSchedules = value;
                    }
                }
            }
            /// <summary>
            /// Scheduler option stored separately from SchedulerShowOnlyTradeProducts. The two can
            /// be combined freely.
            /// </summary>
            public bool SchedulerDisableNewContract
            {
                get
                {
                    return _schedulerDisableNewContract;
                }
                set
                {
                    // A flip persists the new state and then updates the field.
                    if (value != _schedulerDisableNewContract)
                    {
                        SettingsHelper.SaveSetting("tradeschedulerdisablenewcontract", value.ToString(), AppConfig.dc);
                        _schedulerDisableNewContract = value;
                    }
                }
            }
            /// <summary>
            /// Filter switch for the scheduler, cached and saved independently.
            /// </summary>
            public bool SchedulerShowOnlyTradeProducts
            {
                get
                {
                    return _schedulerShowOnlyTradeProducts;
                }
                set
                {
                    // The guard avoids writes for unchanged values.
                    if (value != _schedulerShowOnlyTradeProducts)
                    {
                        SettingsHelper.SaveSetting("tradeschedulershowonlytradeproducts", value.ToString(), AppConfig.dc);
                        _schedulerShowOnlyTradeProducts = value;
                    }
                }
            }
            /// <summary>
            /// One of three texts for container weight alerts: recipients, subject and body. Each
            /// is saved separately, and recipients are not validated here.
            /// </summary>
            public string ContainerWeightAlertEmailTo
            {
                get
                {
                    return _containerWeightAlertEmailTo;
                }
                set
                {
                    // A case-sensitive text comparison decides whether to save. A null differing
                    // value throws at ToString before the save.
                    if (value != _containerWeightAlertEmailTo)
                    {
                        SettingsHelper.SaveSetting("tradecontainerweightalertemailto", value.ToString(), AppConfig.dc);
                        _containerWeightAlertEmailTo = value;
                    }
                }
            }
            /// <summary>
            /// Subject text, stored as given, with no trimming or length limit in this setter.
            /// </summary>
            public string ContainerWeightAlertSubject
            {
                get
                {
                    return _containerWeightAlertSubject;
                }
                set
                {
                    // Only changed text is written.
                    if (value != _containerWeightAlertSubject)
                    {
                        SettingsHelper.SaveSetting("tradecontainerweightalertsubject", value.ToString(), AppConfig.dc);
                        _containerWeightAlertSubject = value;
                    }
                }
            }
            /// <summary>
            /// Body text, stored verbatim. Placeholders or line breaks are kept exactly as
            /// assigned.
            /// </summary>
            public string ContainerWeightAlertBody
            {
                get
                {
                    return _containerWeightAlertBody;
                }
                set
                {
                    // Long bodies are compared in full, so any single-character edit counts as a
                    // change and triggers a save.
                    if (value != _containerWeightAlertBody)
                    {
                        SettingsHelper.SaveSetting("tradecontainerweightalertbody", value.ToString(), AppConfig.dc);
                        _containerWeightAlertBody = value;
                    }
                }
            }
            /// <summary>
            /// Integer setting with no range check: 0, 13 or negative values are saved just like 1
            /// to 12.
            /// </summary>
            public int ActionEventDateMonth
            {
                get
                {
                    return _actionEventDateMonth;
                }
                set
                {
                    // Example: the field is 3 and 4 is assigned. The values differ, so
                    // int.ToString gives "4", which is saved before the field becomes 4.
                    if (value != _actionEventDateMonth)
                    {
                        SettingsHelper.SaveSetting("tradeactioneventdatemonth", value.ToString(), AppConfig.dc);
                        _actionEventDateMonth = value;
                    }
                }
            }
            /// <summary>
            /// Alert switch for overweight bins, independent of
            /// OverWeightEmailInMassGenerationEnabled.
            /// </summary>
            public bool OverWeightBinAlertEnable
            {
                get
                {
                    return _overWeightBinAlertEnable;
                }
                set
                {
                    // A repeated state is ignored. A toggle is saved, then cached.
                    if (value != _overWeightBinAlertEnable)
                    {
                        SettingsHelper.SaveSetting("tradeoverweightbinalertenable", value.ToString(), AppConfig.dc);
                        _overWeightBinAlertEnable = value;
                    }
                }
            }
            /// <summary>
            /// Stored separately from OverWeightBinAlertEnable. Enabling one never enables the
            /// other here.
            /// </summary>
            public bool OverWeightEmailInMassGenerationEnabled
            {
                get
                {
                    return _overWeightEmailInMassGenerationEnabled;
                }
                set
                {
                    // Only a real flip reaches SaveSetting.
                    if (value != _overWeightEmailInMassGenerationEnabled)
                    {
                        SettingsHelper.SaveSetting("tradeoverweightemailinmassgenerationenabled", value.ToString(), AppConfig.dc);
                        _overWeightEmailInMassGenerationEnabled = value;
                    }
                }
            }
            /// <summary>
            /// First of three overweight email texts: Bcc, subject and content.
            /// </summary>
            public string OverweightBinEmailBcc
            {
                get
                {
                    return _overweightBinEmailBcc;
                }
                set
                {
                    // The string itself is passed without ToString. A null value is therefore not
                    // dereferenced in this setter, and what gets stored for it is decided by
                    // SaveSetting.
                    if (value != _overweightBinEmailBcc)
                    {
                        // Passing the value directly keeps the exact text, identical to what
                        // ToString would give for a non-null string.
                        SettingsHelper.SaveSetting("tradeoverweightbinemailbcc", value, AppConfig.dc);
                        _overweightBinEmailBcc = value;
                    }
                }
            }
            /// <summary>
            /// Subject text, stored verbatim and compared case-sensitively.
            /// </summary>
            public string OverweightBinEmailSubject
            {
                get
                {
                    return _overweightBinEmailSubject;
                }
                set
                {
                    // As with the Bcc text, the value goes to SaveSetting without ToString, so
                    // assigning null does not throw here.
                    if (value != _overweightBinEmailSubject)
                    {
                        SettingsHelper.SaveSetting("tradeoverweightbinemailsubject", value, AppConfig.dc);
                        _overweightBinEmailSubject = value;
                    }
                }
            }
            /// <summary>
            /// Email content text, stored exactly as assigned.
            /// </summary>
            public string OverweightBinEmailContent
            {
                get
                {
                    return _overweightBinEmailContent;
                }
                set
                {
                    // Any change in the full text, even trailing whitespace, passes the guard and
                    // is saved.
                    if (value != _overweightBinEmailContent)
                    {
                        SettingsHelper.SaveSetting("tradeoverweightbinemailcontent", value, AppConfig.dc);
                        _overweightBinEmailContent = value;
                    }
                }
            }
            /// <summary>
            /// The backing field is named without the leading underscore used by the other fields.
            /// Both accessors use that same field.
            /// </summary>
            public bool RoundCollectionDeletedSendMobileNotification
            {
                get
                {
                    return roundCollectionDeletedSendMobileNotification;
                }
                set
                {
                    // The key has no trade prefix. A toggle is saved, then cached.
                    if (value != roundCollectionDeletedSendMobileNotification)
                    {
                        SettingsHelper.SaveSetting("roundcollectiondeletedsendmobilenotification", value.ToString(), AppConfig.dc);
                        roundCollectionDeletedSendMobileNotification = value;
                    }
                }
            }
            /// <summary>
            /// Default switch for pay by weight, separate from the rate and threshold texts that
            /// follow. Enabling it does not check that those are set.
            /// </summary>
            public bool EnablePayByWeightDefault
            {
                get
                {
                    return _enablePayByWeightDefault;
                }
                set
                {
                    // Re-assigning the current flag is a no-op.
                    if (value != _enablePayByWeightDefault)
                    {
                        SettingsHelper.SaveSetting("tradeenablepbwdefault", value.ToString(), AppConfig.dc);
                        _enablePayByWeightDefault = value;
                    }
                }
            }
            /// <summary>
            /// Rate kept as text, not a number. "0.15" and "0.150" differ as strings, so switching
            /// between them saves again.
            /// </summary>
            public string PayByWeightDefaultRate
            {
                get
                {
                    return _payByWeightDefaultRate;
                }
                set
                {
                    // No numeric parsing happens here, so non-numeric text is stored unchanged. A
                    // null differing value throws at ToString.
                    if (value != _payByWeightDefaultRate)
                    {
                        SettingsHelper.SaveSetting("tradepbwdefaultrate", value.ToString(), AppConfig.dc);
                        _payByWeightDefaultRate = value;
                    }
                }
            }
            /// <summary>
            /// Threshold kept as text, independent of the rate. Each has its own key and field.
            /// </summary>
            public string PayByWeightDefaultAbove
            {
                get
                {
                    return _payByWeightDefaultAbove;
                }
                set
                {
                    // Example: the field is "40" and "40.0" is assigned. The strings differ, so
                    // "40.0" is saved and cached.
                    if (value != _payByWeightDefaultAbove)
                    {
                        SettingsHelper.SaveSetting("tradepbwdefaultabove", value.ToString(), AppConfig.dc);
                        _payByWeightDefaultAbove = value;
                    }
                }
            }
            /// <summary>
            /// Transaction generation option for pay by weight, persisted on change and independent
            /// of the other PBW flags.
            /// </summary>
            public bool PBWGenerateTransactionAsOverweightCharge
            {
                get
                {
                    return _pbwGenerateTransactionAsOverweightCharge;
                }
                set
                {
                    // A flip saves "True" or "False" before the cached flag changes.
                    if (value != _pbwGenerateTransactionAsOverweightCharge)
                    {
                        SettingsHelper.SaveSetting("tradepbwgeneratetransactionasoverweightcharge", value.ToString(), AppConfig.dc);
                        _pbwGenerateTransactionAsOverweightCharge = value;
                    }
                }
            }
            /// <summary>
            /// Zero-weight handling flag, stored separately from
            /// CollectionCompleteUseProductEstimatedWeightWhenZero.
            /// </summary>
            public bool PBWIncludeZeroWeightDefaultValue
            {
                get
                {
                    return _pbwIncludeZeroWeightDefaultValue;
                }
                set
                {
                    // Only a real toggle is written.
                    if (value != _pbwIncludeZeroWeightDefaultValue)
                    {
                        SettingsHelper.SaveSetting("tradepbwincludezeroweightdefaultvalue", value.ToString(), AppConfig.dc);
                        _pbwIncludeZeroWeightDefaultValue = value;
                    }
                }
            }

            /// <summary>
            /// Object-valued setting. Unlike every other property here, its setter calls no
            /// SaveSetting, so assigning it changes only the in-memory reference.
            /// </summary>
            public ArrearsEmptyChargeObject ArrearsEmptyCharge
            {
                get
                {
                    return _arrearsEmptyCharge;
                }
                set
                {
                    // ReferenceEquals compares identity, not contents. Assigning the same instance
                    // does nothing, a different instance with equal contents replaces the field,
                    // and null replaces a non-null instance.
                    if (!ReferenceEquals(value, _arrearsEmptyCharge))
                    {
                        // Only the reference is swapped. Changes made to the members of the
                        // current instance never pass through this setter.
                        _arrearsEmptyCharge = value;
                    }
                }
            }
        }
    }
}
