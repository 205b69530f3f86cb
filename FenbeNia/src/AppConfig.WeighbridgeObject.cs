/*
 * Keeps weighbridge configuration values in memory and writes each change through to persistent
 * settings. A property read returns its backing field and never calls storage. Most setters first
 * compare the new value with the field and do nothing when they are equal. Otherwise they call
 * SettingsHelper.SaveSetting with a fixed lowercase key, the value's ToString() text and dc, and
 * store the value in the field only after that call returns. Since the save comes first, an
 * exception from it propagates and leaves the field at its previous value. Properties do not read
 * or write each other's fields, so they can be set in any order.
 */
#region Using



#endregion

namespace FenbeNia
{
    public partial class AppConfig
    {
        #region Classes
        public partial class WeighbridgeObject
        {
            #region Properties

            /// <summary>
            /// Text setting. C# string != is ordinal and case-sensitive, so changing "abc" to "ABC"
            /// counts as a change and is saved, while assigning the same text again is not.
            /// </summary>
            public string NewVehicleDefaultSupplier
            {
                // Reads only the cached field, so repeated reads cost nothing and never reach
                // SettingsHelper.
                get
                {
                    return _wbNewVehicleDefaultSupplier;
                }
                set
                {
                    // When both the field and the new value are null, this comparison is false and
                    // nothing happens, so assigning null over null never reaches the save.
                    if (value != _wbNewVehicleDefaultSupplier)
                    {
                        // For a string, value.ToString() returns the same text. If value is null
                        // and the field is not, that argument throws NullReferenceException before
                        // SaveSetting runs, and the field keeps its old text.
                        SettingsHelper.SaveSetting(
                             "wbnewdriverdefaultsupplier",
                             value.ToString(),
                             dc);
                        // Assigned only after SaveSetting returns, so a save that throws never
                        // leaves this field holding the rejected value.
                        _wbNewVehicleDefaultSupplier = value;
                    }
                }
            }

            /// <summary>
            /// Separate from DefaultMaterialContainerCode: each has its own key and field, and
            /// setting one never writes or reads the other.
            /// </summary>
            public string DefaultContainerCode
            {
                get
                {
                    return _wbDefaultContainerCode;
                }
                set
                {
                    // Trace: the field holds "C1". Assigning "C1" makes this false, so there is no
                    // save. Assigning "C2" saves the text "C2" and then caches "C2".
                    if (value != _wbDefaultContainerCode)
                    {
                        SettingsHelper.SaveSetting(
                             "wbdefaultcontainercode",
                             value.ToString(),
                             dc);
                        _wbDefaultContainerCode = value;
                    }
                }
            }
            /// <summary>
            /// An empty string assigned over non-empty text counts as a change, so the empty text
            /// is saved under this key and cached.
            /// </summary>
            public string DefaultMaterialContainerCode
            {
                get
                {
                    return _wbDefaultMaterialContainerCode;
                }
                set
                {
                    if (value != _wbDefaultMaterialContainerCode)
                    {
                        // Null handling matches the other string setters here: a null value over
                        // non-null text throws on ToString() before the save, and nothing is
                        // stored.
                        SettingsHelper.SaveSetting(
                             "wbdefaultmaterialcontainercode",
                             value.ToString(),
                             dc);
                        _wbDefaultMaterialContainerCode = value;
                    }
                }
            }

            /// <summary>
            /// Decimal setting. Decimal equality ignores trailing zeros, so 1.5 and 1.50 are equal:
            /// assigning 1.50 while the field holds 1.5 saves nothing and keeps 1.5.
            /// </summary>
            public decimal TicketLineHeight
            {
                get
                {
                    // Returns the decimal with the scale it was assigned, so a field set to 2.50
                    // reads back as 2.50, not 2.5.
                    return _wbTicketLineHeight;
                }
                set
                {
                    if (value != _wbTicketLineHeight)
                    {
                        // decimal.ToString() with no arguments follows the current culture: 1.5
                        // becomes "1.5" where the decimal separator is a dot and "1,5" where it is
                        // a comma. The scale is kept, so 2.50 becomes "2.50".
                        SettingsHelper.SaveSetting(
                             "wbtickettineheight",
                             value.ToString(),
                             dc);
                        // Caches the exact decimal passed in, including its scale, after the
                        // culture-formatted text has been saved.
                        _wbTicketLineHeight = value;
                    }
                }
            }

            /// <summary>
            /// There is no range check, so zero and negative widths are accepted. For example, -3
            /// passes the comparison when the field differs, is saved as "-3" and is cached.
            /// </summary>
            public decimal TicketTextAreaWidth
            {
                get
                {
                    return _wbTicketTextAreaWidth;
                }
                set
                {
                    if (value != _wbTicketTextAreaWidth)
                    {
                        // The saved text depends on the culture in effect when this runs, as with
                        // TicketLineHeight. The same width can therefore be written as different
                        // text on machines with different settings.
                        SettingsHelper.SaveSetting(
                             "wbtickettextareawidth",
                             value.ToString(),
                             dc);
                        _wbTicketTextAreaWidth = value;
                    }
                }
            }

            /// <summary>
            /// Height counterpart of TicketTextAreaWidth with the same decimal comparison and
            /// formatting. Changing both means two separate SaveSetting calls, in the order the
            /// properties are assigned.
            /// </summary>
            public decimal TicketTextAreaHeight
            {
                get
                {
                    return _wbTicketTextAreaHeight;
                }
                set
                {
                    if (value != _wbTicketTextAreaHeight)
                    {
                        // Trace: the field holds 40 and 40.0 is assigned. They are numerically
                        // equal, so there is no save and the cached 40 keeps its scale.
                        SettingsHelper.SaveSetting(
                             "wbtickettextareaheight",
                             value.ToString(),
                             dc);
                        _wbTicketTextAreaHeight = value;
                    }
                }
            }

            /// <summary>
            /// Font size is held as a string, not a number, so no numeric check happens here. "12",
            /// "12pt" and "" are each saved exactly as given.
            /// </summary>
            public string TicketFontSize
            {
                get
                {
                    return _wbTicketFontSize;
                }
                set
                {
                    if (value != _wbTicketFontSize)
                    {
                        // A change of case or spacing alone, such as "12" to " 12", is a different
                        // string, so it triggers a save.
                        SettingsHelper.SaveSetting(
                             "wbticketfontsize",
                             value.ToString(),
                             dc);
                        _wbTicketFontSize = value;
                    }
                }
            }

            /// <summary>
            /// Boolean setting. bool.ToString() gives "True" or "False" with a capital first
            /// letter, and that text is what is saved under the key.
            /// </summary>
            public bool UseVbScriptPrint
            {
                get
                {
                    return _useVbScriptPrint;
                }
                set
                {
                    // Only a flip saves. Assigning true while the field is already true does
                    // nothing, and toggling true, false, true makes two saves that end on the
                    // starting value.
                    if (value != _useVbScriptPrint)
                    {
                        SettingsHelper.SaveSetting(
                             "wbusevbscriptprint",
                             value.ToString(),
                             dc);
                        _useVbScriptPrint = value;
                    }
                }
            }

            /// <summary>
            /// Saved as "True" or "False" like the other flags. The key argument sits on the call's
            /// first line, but the arguments and their order are the same.
            /// </summary>
            public bool PrintOnComplete
            {
                get
                {
                    return _printOnComplete;
                }
                set
                {
                    // Trace: the field is false and true is assigned. This is true, so "True" is
                    // saved and then cached; a second assignment of true returns here without
                    // saving.
                    if (value != _printOnComplete)
                    {
                        SettingsHelper.SaveSetting("wbprintoncomplete",
                             value.ToString(),
                             dc);
                        _printOnComplete = value;
                    }
                }
            }

            /// <summary>
            /// Stored under its own key, separate from MultiItemSingleTicket. Neither setter reads
            /// the other's field, so both can be true at once and nothing here keeps them
            /// exclusive.
            /// </summary>
            public bool MultiItemMultiTicket
            {
                get
                {
                    return _multiItemMultiTicket;
                }
                set
                {
                    if (value != _multiItemMultiTicket)
                    {
                        SettingsHelper.SaveSetting(
                             "wbmultiitemmultiticket",
                             value.ToString(),
                             dc);
                        _multiItemMultiTicket = value;
                    }
                }
            }

            /// <summary>
            /// Independent of MultiItemMultiTicket. Setting this flag never changes or saves the
            /// other one.
            /// </summary>
            public bool MultiItemSingleTicket
            {
                get
                {
                    return _multiItemSingleTicket;
                }
                set
                {
                    if (value != _multiItemSingleTicket)
                    {
                        SettingsHelper.SaveSetting(
                             "wbmultiitemsingleticket",
                             value.ToString(),
                             dc);
                        _multiItemSingleTicket = value;
                    }
                }
            }

            /// <summary>
            /// Boolean with the standard write-through. Its value is not tied to PrintOnComplete;
            /// each is saved and cached on its own.
            /// </summary>
            public bool DoNotPrintMultiLoad
            {
                get
                {
                    return _doNotPrintMultiLoad;
                }
                set
                {
                    if (value != _doNotPrintMultiLoad)
                    {
                        SettingsHelper.SaveSetting(
                             "wbdonotprintmultiload",
                             value.ToString(),
                             dc);
                        _doNotPrintMultiLoad = value;
                    }
                }
            }

            /// <summary>
            /// Boolean saved as "True" or "False" under its own key. The getter gives the cached
            /// value with no storage access.
            /// </summary>
            public bool TransReportHideValues
            {
                get
                {
                    return _transReportHideValues;
                }
                set
                {
                    if (value != _transReportHideValues)
                    {
                        SettingsHelper.SaveSetting(
                             "wbtransreporthidevalues",
                             value.ToString(),
                             dc);
                        _transReportHideValues = value;
                    }
                }
            }

            #endregion

            #region Properties_General_

            /// <summary>
            /// String setting with the same null rule as NewVehicleDefaultSupplier: null over
            /// non-null text throws on ToString() before any save, and null over null is a no-op.
            /// </summary>
            public string NewVehicleDefaultActivityType
            {
                get
                {
                    return _wbNewVehicleDefaultActivityType;
                }
                set
                {
                    if (value != _wbNewVehicleDefaultActivityType)
                    {
                        // Saved under its own key, apart from the supplier default, so updating
                        // the activity type never rewrites the supplier value.
                        SettingsHelper.SaveSetting(
                             "wbnewdriverdefaultactivitytype",
                             value.ToString(),
                             dc);
                        _wbNewVehicleDefaultActivityType = value;
                    }
                }
            }

            /// <summary>
            /// The first of four independent required-field flags. Each has its own key and field,
            /// so setting all four makes four saves in the order they are assigned.
            /// </summary>
            public bool NameFieldRequired
            {
                get
                {
                    return _wbNameFieldRequired;
                }
                set
                {
                    if (value != _wbNameFieldRequired)
                    {
                        SettingsHelper.SaveSetting(
                             "wbnamefieldrequired",
                             value.ToString(),
                             dc);
                        _wbNameFieldRequired = value;
                    }
                }
            }

            /// <summary>
            /// Independent of NameFieldRequired and the other line flags. Changing it saves only
            /// this key.
            /// </summary>
            public bool Line1FieldRequired
            {
                get
                {
                    return _wbLine1FieldRequired;
                }
                set
                {
                    if (value != _wbLine1FieldRequired)
                    {
                        SettingsHelper.SaveSetting(
                             "wbline1fieldrequired",
                             value.ToString(),
                             dc);
                        _wbLine1FieldRequired = value;
                    }
                }
            }

            /// <summary>
            /// One of the numbered line flags. It does not read Line1FieldRequired or
            /// Line3FieldRequired, so any combination of the three can be stored.
            /// </summary>
            public bool Line2FieldRequired
            {
                get
                {
                    return _wbLine2FieldRequired;
                }
                set
                {
                    if (value != _wbLine2FieldRequired)
                    {
                        SettingsHelper.SaveSetting(
                             "wbline2fieldrequired",
                             value.ToString(),
                             dc);
                        _wbLine2FieldRequired = value;
                    }
                }
            }

            /// <summary>
            /// Last of the numbered line flags, with the same compare, save, then cache order.
            /// </summary>
            public bool Line3FieldRequired
            {
                get
                {
                    return _wbLine3FieldRequired;
                }
                set
                {
                    if (value != _wbLine3FieldRequired)
                    {
                        SettingsHelper.SaveSetting(
                             "wbline3fieldrequired",
                             value.ToString(),
                             dc);
                        _wbLine3FieldRequired = value;
                    }
                }
            }

            /// <summary>
            /// Held as a string rather than a bool, so any text is accepted and saved verbatim with
            /// no conversion. The comparison is case-sensitive, so changing "true" to "True" counts
            /// as a change and triggers a save.
            /// </summary>
            public string Ln2and3ReqOnlyForOutlet
            {
                get
                {
                    return _wbLn2and3ReqOnlyForOutlet;
                }
                set
                {
                    if (value != _wbLn2and3ReqOnlyForOutlet)
                    {
                        // A null value over non-null text throws on ToString() here, before
                        // SaveSetting, and leaves the field unchanged.
                        SettingsHelper.SaveSetting(
                             "wbln2and3reqonlyforoutlet",
                             value.ToString(),
                             dc);
                        _wbLn2and3ReqOnlyForOutlet = value;
                    }
                }
            }

            /// <summary>
            /// The first of several independent button flags in this group. Each is saved under its
            /// own key, and setting one leaves the others untouched.
            /// </summary>
            public bool ShowOwnButton
            {
                get
                {
                    return _showOwnButton;
                }
                set
                {
                    if (value != _showOwnButton)
                    {
                        SettingsHelper.SaveSetting(
                             "wbshowownbutton",
                             value.ToString(),
                             dc);
                        _showOwnButton = value;
                    }
                }
            }

            /// <summary>
            /// Standalone flag with the usual write-through. The getter returns the cached field
            /// only.
            /// </summary>
            public bool ShowAddHocButton
            {
                get
                {
                    return _showAddHocButton;
                }
                set
                {
                    if (value != _showAddHocButton)
                    {
                        SettingsHelper.SaveSetting(
                             "wbshowaddhocbutton",
                             value.ToString(),
                             dc);
                        _showAddHocButton = value;
                    }
                }
            }

            /// <summary>
            /// Separate from ShowNewJobViaRMCOrderButton and ShowNewJobViaTemplateButton. The three
            /// new-job flags are stored and changed one at a time.
            /// </summary>
            public bool ShowNewJobViaOrderButton
            {
                get
                {
                    return _showNewJobViaOrderButton;
                }
                set
                {
                    if (value != _showNewJobViaOrderButton)
                    {
                        SettingsHelper.SaveSetting(
                             "wbshownewjobviaorderbutton",
                             value.ToString(),
                             dc);
                        _showNewJobViaOrderButton = value;
                    }
                }
            }

            /// <summary>
            /// Its own key and field, so enabling it does not touch ShowNewJobViaOrderButton even
            /// though the names are close.
            /// </summary>
            public bool ShowNewJobViaRMCOrderButton
            {
                get
                {
                    return _showNewJobViaRMCOrderButton;
                }
                set
                {
                    if (value != _showNewJobViaRMCOrderButton)
                    {
                        SettingsHelper.SaveSetting(
                             "wbshownewjobviarmcorderbutton",
                             value.ToString(),
                             dc);
                        _showNewJobViaRMCOrderButton = value;
                    }
                }
            }

            /// <summary>
            /// Independent of the other new-job flags. Setting every one of them to the same value
            /// still makes one save per flag that actually changes.
            /// </summary>
            public bool ShowNewJobViaTemplateButton
            {
                get
                {
                    return _showNewJobViaTemplateButton;
                }
                set
                {
                    if (value != _showNewJobViaTemplateButton)
                    {
                        SettingsHelper.SaveSetting(
                             "wbshownewjobviatemplatebutton",
                             value.ToString(),
                             dc);
                        _showNewJobViaTemplateButton = value;
                    }
                }
            }

            /// <summary>
            /// The property name drops the prefix its field carries, so searching for the field
            /// name will not find the public property.
            /// </summary>
            public bool ApplyTaxToExternal
            {
                get
                {
                    return _weighbridgeApplyTaxToExternal;
                }
                set
                {
                    if (value != _weighbridgeApplyTaxToExternal)
                    {
                        // Trace: the field is true and false is assigned. The comparison passes,
                        // "False" is saved, and the field becomes false.
                        SettingsHelper.SaveSetting(
                             "wbapplytaxtoexternal",
                             value.ToString(),
                             dc);
                        _weighbridgeApplyTaxToExternal = value;
                    }
                }
            }

            /// <summary>
            /// Used to work in conjunction with the Data Entry Order Screen to lock
            /// the ‘Cust. Order No.’
            /// </summary>
            public bool LockCustomerOrderNo
            {
                // Returns the cached flag without consulting storage. A change written to storage
                // some other way is not seen through this getter.
                get
                {
                    return _lockCustomerOrderNo;
                }
                set
                {
                    // Assigning the current value returns here with no save, so repeatedly
                    // assigning the same value from a form costs nothing.
                    if (value != _lockCustomerOrderNo)
                    {
                        SettingsHelper.SaveSetting(
                             "wblockcustomerorderno",
                             value.ToString(),
                             dc);
                        _lockCustomerOrderNo = value;
                    }
                }
            }

            /// <summary>
            /// adds all in “search for tickets to complete”
            /// </summary>
            public bool AllowFullPaymentsSearch
            {
                // Plain cached read; the value changes only through the setter below or direct
                // writes to the field.
                get
                {
                    return _allowFullPaymentsSearch;
                }
                set
                {
                    // Only a change reaches SaveSetting. The boolean text saved is "True" or
                    // "False".
                    if (value != _allowFullPaymentsSearch)
                    {
                        SettingsHelper.SaveSetting(
                             "wballowfullpaymentssearch",
                             value.ToString(),
                             dc);
                        _allowFullPaymentsSearch = value;
                    }
                }
            }

            /// <summary>
            /// Boolean with its own key. The getter has no side effects, so it is cheap to read in
            /// loops.
            /// </summary>
            public bool HideNoneOutstandingItems
            {
                get
                {
                    return _hideNoneOutstandingItems;
                }
                set
                {
                    if (value != _hideNoneOutstandingItems)
                    {
                        SettingsHelper.SaveSetting(
                             "wbhidenoneutstandingitems",
                             value.ToString(),
                             dc);
                        _hideNoneOutstandingItems = value;
                    }
                }
            }

            /// <summary>
            /// Integer setting with no bounds check, so zero and negative numbers are accepted,
            /// compared exactly and saved.
            /// </summary>
            public int MaxLoadQuantity
            {
                get
                {
                    return _maxLoadQty;
                }
                set
                {
                    if (value != _maxLoadQty)
                    {
                        // int.ToString() adds no group separators, so 12000 is saved as "12000". A
                        // negative number takes the current culture's negative sign, usually "-5".
                        SettingsHelper.SaveSetting(
                             "wbmaxloadqty",
                             value.ToString(),
                             dc);
                        // Cached after the save, so a failed save leaves the previous maximum in
                        // place.
                        _maxLoadQty = value;
                    }
                }
            }

            /// <summary>
            /// Stored separately from AccountRequirePrice. The setters do not read each other, so
            /// the cash and non-cash flags can differ or both be true.
            /// </summary>
            public bool CashAccountRequirePrice
            {
                get
                {
                    return _cashAccountRequirePrice;
                }
                set
                {
                    if (value != _cashAccountRequirePrice)
                    {
                        SettingsHelper.SaveSetting(
                             "wbcashaccountrequireprice",
                             value.ToString(),
                             dc);
                        _cashAccountRequirePrice = value;
                    }
                }
            }

            /// <summary>
            /// Counterpart of CashAccountRequirePrice with an independent key and field.
            /// </summary>
            public bool AccountRequirePrice
            {
                get
                {
                    return _accountRequirePrice;
                }
                set
                {
                    if (value != _accountRequirePrice)
                    {
                        SettingsHelper.SaveSetting(
                             "wbaccountrequireprice",
                             value.ToString(),
                             dc);
                        _accountRequirePrice = value;
                    }
                }
            }

            /// <summary>
            /// Boolean saved under its own key with the usual compare, save, then cache order.
            /// </summary>
            public bool DisableExistingTicketWasteTypeChange
            {
                get
                {
                    return _disableExistingTicketWasteTypeChange;
                }
                set
                {
                    if (value != _disableExistingTicketWasteTypeChange)
                    {
                        SettingsHelper.SaveSetting(
                             "wbdisbaleexistingticketwastetypechange",
                             value.ToString(),
                             dc);
                        _disableExistingTicketWasteTypeChange = value;
                    }
                }
            }

            /// <summary>
            /// The first of three batch-ticket flags. They are stored independently, and none of
            /// the setters checks or adjusts the others.
            /// </summary>
            public bool UseOutletBatchTicketNo
            {
                get
                {
                    return _useOutletBatchTicketNo;
                }
                set
                {
                    if (value != _useOutletBatchTicketNo)
                    {
                        SettingsHelper.SaveSetting(
                             "wbuseoutletbatchticketno",
                             value.ToString(),
                             dc);
                        _useOutletBatchTicketNo = value;
                    }
                }
            }

            /// <summary>
            /// Can be true while UseOutletBatchTicketNo is false, because nothing here ties the two
            /// together.
            /// </summary>
            public bool AssignOutletBatchTicketNoSave
            {
                get
                {
                    return _assignOutletBatchTicketNoSave;
                }
                set
                {
                    if (value != _assignOutletBatchTicketNoSave)
                    {
                        SettingsHelper.SaveSetting(
                             "wbassignoutletbatchticketnosave",
                             value.ToString(),
                             dc);
                        _assignOutletBatchTicketNoSave = value;
                    }
                }
            }

            /// <summary>
            /// Third batch-ticket flag, also independent. A change makes one save of "True" or
            /// "False".
            /// </summary>
            public bool BatchTicketNoAllowOverrideSave
            {
                get
                {
                    return _batchTicketNoAllowOverrideSave;
                }
                set
                {
                    if (value != _batchTicketNoAllowOverrideSave)
                    {
                        SettingsHelper.SaveSetting(
                             "wbbatchtickenoallowoverridesave",
                             value.ToString(),
                             dc);
                        _batchTicketNoAllowOverrideSave = value;
                    }
                }
            }

            /// <summary>
            /// The first of five parallel flags, one per reference slot from 1 to 5. There is no
            /// collection behind them, so adding a sixth slot means adding a new field, property
            /// and key by hand.
            /// </summary>
            public bool WeighbridgeExternalRef1Required
            {
                get
                {
                    return _weighbridgeExternalRef1Required;
                }
                set
                {
                    if (value != _weighbridgeExternalRef1Required)
                    {
                        // Saved only when the flag actually changes, as with the other slots. Each
                        // slot writes a key carrying its own number.
                        SettingsHelper.SaveSetting(
                             "weighbridgeexternalref1required ",
                             value.ToString(),
                             dc);
                        _weighbridgeExternalRef1Required = value;
                    }
                }
            }

            /// <summary>
            /// Slot 2 of the reference flags, independent of the other slots.
            /// </summary>
            public bool WeighbridgeExternalRef2Required
            {
                get
                {
                    return _weighbridgeExternalRef2Required;
                }
                set
                {
                    if (value != _weighbridgeExternalRef2Required)
                    {
                        SettingsHelper.SaveSetting(
                             "weighbridgeexternalref2required ",
                             value.ToString(),
                             dc);
                        _weighbridgeExternalRef2Required = value;
                    }
                }
            }

            /// <summary>
            /// Slot 3; changing it saves only its own numbered key.
            /// </summary>
            public bool WeighbridgeExternalRef3Required
            {
                get
                {
                    return _weighbridgeExternalRef3Required;
                }
                set
                {
                    if (value != _weighbridgeExternalRef3Required)
                    {
                        SettingsHelper.SaveSetting(
                             "weighbridgeexternalref3required ",
                             value.ToString(),
                             dc);
                        _weighbridgeExternalRef3Required = value;
                    }
                }
            }

            /// <summary>
            /// Slot 4; the same compare, save, then cache sequence as the other slots.
            /// </summary>
            public bool WeighbridgeExternalRef4Required
            {
                get
                {
                    return _weighbridgeExternalRef4Required;
                }
                set
                {
                    if (value != _weighbridgeExternalRef4Required)
                    {
                        SettingsHelper.SaveSetting(
                             "weighbridgeexternalref4required ",
                             value.ToString(),
                             dc);
                        _weighbridgeExternalRef4Required = value;
                    }
                }
            }

            /// <summary>
            /// Slot 5, the last of the parallel reference flags.
            /// </summary>
            public bool WeighbridgeExternalRef5Required
            {
                get
                {
                    return _weighbridgeExternalRef5Required;
                }
                set
                {
                    if (value != _weighbridgeExternalRef5Required)
                    {
                        SettingsHelper.SaveSetting(
                             "weighbridgeexternalref5required ",
                             value.ToString(),
                             dc);
                        _weighbridgeExternalRef5Required = value;
                    }
                }
            }

            /// <summary>
            /// Separate from StopGrossWeightExceeded. The two flags are independent here, so both,
            /// either or neither can be true.
            /// </summary>
            public bool WarnGrossWeightExceeded
            {
                get
                {
                    return _warnGrossWeightExceeded;
                }
                set
                {
                    if (value != _warnGrossWeightExceeded)
                    {
                        SettingsHelper.SaveSetting(
                             "wbwarngrossweightexceeded",
                             value.ToString(),
                             dc);
                        _warnGrossWeightExceeded = value;
                    }
                }
            }

            /// <summary>
            /// Counterpart of WarnGrossWeightExceeded. Setting this does not change the warn flag.
            /// </summary>
            public bool StopGrossWeightExceeded
            {
                get
                {
                    return _stopGrossWeightExceeded;
                }
                set
                {
                    if (value != _stopGrossWeightExceeded)
                    {
                        SettingsHelper.SaveSetting(
                             "wbstopgrossweightexceeded",
                             value.ToString(),
                             dc);
                        _stopGrossWeightExceeded = value;
                    }
                }
            }

            /// <summary>
            /// Boolean with the usual write-through. The getter returns the cached field.
            /// </summary>
            public bool UseTicketNoForBlankHaulierRef
            {
                get
                {
                    return _useTicketNoForBlankHaulierRef;
                }
                set
                {
                    if (value != _useTicketNoForBlankHaulierRef)
                    {
                        SettingsHelper.SaveSetting(
                             "wbuseticketnoforblankhaulierref",
                             value.ToString(),
                             dc);
                        _useTicketNoForBlankHaulierRef = value;
                    }
                }
            }

            /// <summary>
            /// Its own key and field. Assigning the current value does nothing.
            /// </summary>
            public bool WarnIfQtyGreaterThanMaterialJobOrdered
            {
                get
                {
                    return _warnIfQtyGreaterThanMaterialJobOrdered;
                }
                set
                {
                    if (value != _warnIfQtyGreaterThanMaterialJobOrdered)
                    {
                        SettingsHelper.SaveSetting(
                             "wbwarnifqtygreaterthanmaterialjobordered",
                             value.ToString(),
                             dc);
                        _warnIfQtyGreaterThanMaterialJobOrdered = value;
                    }
                }
            }

            /// <summary>
            /// Saved under a key without the "wb" prefix that most neighbouring keys use, so a
            /// storage search for "wb" keys will not include it.
            /// </summary>
            public bool ShowPayOutBtns
            {
                get
                {
                    return _ShowPayOutBtns;
                }
                set
                {
                    if (value != _ShowPayOutBtns)
                    {
                        // Trace: false is assigned while the field holds true, so "False" is saved
                        // and then cached.
                        SettingsHelper.SaveSetting(
                             "showpayoutbtns",
                             value.ToString(),
                             dc);
                        _ShowPayOutBtns = value;
                    }
                }
            }

            /// <summary>
            /// Independent of EnablePriceFields. Each price-related flag is stored under its own
            /// key.
            /// </summary>
            public bool HideJobPriceValues
            {
                get
                {
                    return _hideJobPriceValues;
                }
                set
                {
                    if (value != _hideJobPriceValues)
                    {
                        SettingsHelper.SaveSetting(
                             "wbhidejobpricevalues",
                             value.ToString(),
                             dc);
                        _hideJobPriceValues = value;
                    }
                }
            }

            /// <summary>
            /// Its own flag. Setting it does not read or change HideJobPriceValues.
            /// </summary>
            public bool EnablePriceFields
            {
                get
                {
                    return _enablePriceFields;
                }
                set
                {
                    if (value != _enablePriceFields)
                    {
                        SettingsHelper.SaveSetting(
                             "wbenablepricefields",
                             value.ToString(),
                             dc);
                        _enablePriceFields = value;
                    }
                }
            }

            /// <summary>
            /// Standard boolean write-through; it saves only when the value flips.
            /// </summary>
            public bool ChooseTicketsAcrossAllLocations
            {
                get
                {
                    return _chooseTicketsAcrossAllLocations;
                }
                set
                {
                    if (value != _chooseTicketsAcrossAllLocations)
                    {
                        SettingsHelper.SaveSetting(
                             "wbchooseticketsacrossalllocations",
                             value.ToString(),
                             dc);
                        _chooseTicketsAcrossAllLocations = value;
                    }
                }
            }

            /// <summary>
            /// Boolean with its own key and field. The getter never calls storage.
            /// </summary>
            public bool AllowStockControlAccess
            {
                get
                {
                    return _allowStockControlAccess;
                }
                set
                {
                    if (value != _allowStockControlAccess)
                    {
                        SettingsHelper.SaveSetting(
                             "wballowstockcontrolaccess",
                             value.ToString(),
                             dc);
                        _allowStockControlAccess = value;
                    }
                }
            }

            /// <summary>
            /// Independent flag. A repeated assignment of the same value makes no save.
            /// </summary>
            public bool RestrictOwnTicketsToSearch
            {
                get
                {
                    return _restrictOwnTicketsToSearch;
                }
                set
                {
                    if (value != _restrictOwnTicketsToSearch)
                    {
                        SettingsHelper.SaveSetting(
                             "wbrestrictownticketstosearch",
                             value.ToString(),
                             dc);
                        _restrictOwnTicketsToSearch = value;
                    }
                }
            }

            /// <summary>
            /// Independent of ExternalInternalVehicleDontTare. Both can be stored as true, since
            /// neither setter looks at the other.
            /// </summary>
            public bool ExternalAllwaysTareVehicle
            {
                get
                {
                    return _externalAllwaysTareVehicle;
                }
                set
                {
                    if (value != _externalAllwaysTareVehicle)
                    {
                        SettingsHelper.SaveSetting(
                             "wbexternalallwaystarevehicle",
                             value.ToString(),
                             dc);
                        _externalAllwaysTareVehicle = value;
                    }
                }
            }

            /// <summary>
            /// Counterpart of ExternalAllwaysTareVehicle with its own key. Changing it leaves that
            /// flag as it was.
            /// </summary>
            public bool ExternalInternalVehicleDontTare
            {
                get
                {
                    return _externalInternalVehicleDontTare;
                }
                set
                {
                    if (value != _externalInternalVehicleDontTare)
                    {
                        SettingsHelper.SaveSetting(
                             "wbexternalinternalvehicledonttare",
                             value.ToString(),
                             dc);
                        _externalInternalVehicleDontTare = value;
                    }
                }
            }

            /// <summary>
            /// Separate from ForceAreaFocus. The two focus flags are stored independently and can
            /// both be true.
            /// </summary>
            public bool ForceHaulierRefFocus
            {
                get
                {
                    return _forceHaulierRefFocus;
                }
                set
                {
                    if (value != _forceHaulierRefFocus)
                    {
                        SettingsHelper.SaveSetting(
                             "wbforcehaulierreffocus",
                             value.ToString(),
                             dc);
                        _forceHaulierRefFocus = value;
                    }
                }
            }

            /// <summary>
            /// Its own flag and key. Setting it never touches ForceHaulierRefFocus.
            /// </summary>
            public bool ForceAreaFocus
            {
                get
                {
                    return _forceAreaFocus;
                }
                set
                {
                    if (value != _forceAreaFocus)
                    {
                        SettingsHelper.SaveSetting(
                             "wbforceareafocus",
                             value.ToString(),
                             dc);
                        _forceAreaFocus = value;
                    }
                }
            }

            /// <summary>
            /// A different key and field from ShowOSgrpRequestedQty in the grouping section, so the
            /// two settings change independently.
            /// </summary>
            public bool ShowRequestedQty
            {
                get
                {
                    return _showRequestedQty;
                }
                set
                {
                    if (value != _showRequestedQty)
                    {
                        SettingsHelper.SaveSetting(
                             "wbshowrequestedqty",
                             value.ToString(),
                             dc);
                        _showRequestedQty = value;
                    }
                }
            }

            /// <summary>
            /// Independent of DontSaveTare. The setters do not cross-check, so both can be true at
            /// once.
            /// </summary>
            public bool AlwaysRequireTare
            {
                get
                {
                    return _alwaysRequireTare;
                }
                set
                {
                    if (value != _alwaysRequireTare)
                    {
                        SettingsHelper.SaveSetting(
                             "wbalwaysrequiretare",
                             value.ToString(),
                             dc);
                        _alwaysRequireTare = value;
                    }
                }
            }

            /// <summary>
            /// Boolean saved as "True" or "False" only when it changes.
            /// </summary>
            public bool RequireQtyOnNoneWeightTickets
            {
                get
                {
                    return _requireQtyOnNoneWeightTickets;
                }
                set
                {
                    if (value != _requireQtyOnNoneWeightTickets)
                    {
                        SettingsHelper.SaveSetting(
                             "wbrequireqtyonnoneweighttickets",
                             value.ToString(),
                             dc);
                        _requireQtyOnNoneWeightTickets = value;
                    }
                }
            }

            /// <summary>
            /// Has its own key, separate from AlwaysRequireTare; no combination of the two is
            /// rejected here.
            /// </summary>
            public bool DontSaveTare
            {
                get
                {
                    return _dontSaveTare;
                }
                set
                {
                    if (value != _dontSaveTare)
                    {
                        SettingsHelper.SaveSetting(
                             "wbdontsavetare",
                             value.ToString(),
                             dc);
                        _dontSaveTare = value;
                    }
                }
            }

            /// <summary>
            /// Standard compare, save, then cache. The getter is a field read.
            /// </summary>
            public bool HideJobFromOwnVehicle
            {
                get
                {
                    return _hideJobFromOwnVehicle;
                }
                set
                {
                    if (value != _hideJobFromOwnVehicle)
                    {
                        SettingsHelper.SaveSetting(
                             "wbhidejobfromownvehicle",
                             value.ToString(),
                             dc);
                        _hideJobFromOwnVehicle = value;
                    }
                }
            }

            /// <summary>
            /// Separate from GenerateMaterialRecyclingInTransaction. Each saves under its own key,
            /// and both can be on.
            /// </summary>
            public bool GenerateMaterialWasteInTransaction
            {
                get
                {
                    return _generateMaterialWasteInTransaction;
                }
                set
                {
                    if (value != _generateMaterialWasteInTransaction)
                    {
                        SettingsHelper.SaveSetting(
                             "wbgeneratematerialwasteintransaction",
                             value.ToString(),
                             dc);
                        _generateMaterialWasteInTransaction = value;
                    }
                }
            }

            /// <summary>
            /// Counterpart of the waste flag, with its own field. Changing it does not alter that
            /// flag.
            /// </summary>
            public bool GenerateMaterialRecyclingInTransaction
            {
                get
                {
                    return _generateMaterialRecyclingInTransaction;
                }
                set
                {
                    if (value != _generateMaterialRecyclingInTransaction)
                    {
                        SettingsHelper.SaveSetting(
                             "wbgeneratematerialrecyclingintransaction",
                             value.ToString(),
                             dc);
                        _generateMaterialRecyclingInTransaction = value;
                    }
                }
            }

            /// <summary>
            /// Boolean flag. A save happens only when the assigned value differs from the cached
            /// one.
            /// </summary>
            public bool NotesAreShortNotes
            {
                get
                {
                    return _notesAreShortNotes;
                }
                set
                {
                    if (value != _notesAreShortNotes)
                    {
                        SettingsHelper.SaveSetting(
                             "wbnotesareshortnotes",
                             value.ToString(),
                             dc);
                        _notesAreShortNotes = value;
                    }
                }
            }

            /// <summary>
            /// Independent flag with its own key. The getter returns the cached value.
            /// </summary>
            public bool UseItemCustOrderNoForJobsFromOrder
            {
                get
                {
                    return _useItemCustOrderNoForJobsFromOrder;
                }
                set
                {
                    if (value != _useItemCustOrderNoForJobsFromOrder)
                    {
                        SettingsHelper.SaveSetting(
                             "wbuseitemcustordernoforjobsfromorder",
                             value.ToString(),
                             dc);
                        _useItemCustOrderNoForJobsFromOrder = value;
                    }
                }
            }

            /// <summary>
            /// Separate from OrderPopVehicle; the template and order flags are stored one at a
            /// time.
            /// </summary>
            public bool TemplatePopVehicle
            {
                get
                {
                    return _templatePopVehicle;
                }
                set
                {
                    if (value != _templatePopVehicle)
                    {
                        SettingsHelper.SaveSetting(
                             "wbtemplatepopvehicle",
                             value.ToString(),
                             dc);
                        // Cached after the save succeeds, as in the other setters, despite the
                        // tighter spacing on this line.
                        _templatePopVehicle =value;
                    }
                }
            }

            /// <summary>
            /// Counterpart of TemplatePopVehicle with its own key and field.
            /// </summary>
            public bool OrderPopVehicle
            {
                get
                {
                    return _orderPopVehicle;
                }
                set
                {
                    if (value != _orderPopVehicle)
                    {
                        SettingsHelper.SaveSetting(
                             "wborderpopvehicle",
                             value.ToString(),
                             dc);
                        _orderPopVehicle = value;
                    }
                }
            }

            /// <summary>
            /// Separate from OutletWasteInKeepMaterialNo. Each flag saves under its own key.
            /// </summary>
            public bool RecyclingInKeepMaterialNo
            {
                get
                {
                    return _recyclingInKeepMaterialNo;
                }
                set
                {
                    if (value != _recyclingInKeepMaterialNo)
                    {
                        SettingsHelper.SaveSetting(
                             "wbrecyclinginkeepmaterialno",
                             value.ToString(),
                             dc);
                        _recyclingInKeepMaterialNo = value;
                    }
                }
            }

            /// <summary>
            /// Independent of RecyclingInKeepMaterialNo, with the same write-through steps.
            /// </summary>
            public bool OutletWasteInKeepMaterialNo
            {
                get
                {
                    return _outletWasteInKeepMaterialNo;
                }
                set
                {
                    if (value != _outletWasteInKeepMaterialNo)
                    {
                        SettingsHelper.SaveSetting(
                             "wboutletwasteinkeepmaterialno",
                             value.ToString(),
                             dc);
                        _outletWasteInKeepMaterialNo = value;
                    }
                }
            }

            /// <summary>
            /// The first of three on-print flags. The setters do not clear one another, so more
            /// than one can be true at the same time.
            /// </summary>
            public bool OnPrintAllwaysReturnToHomepage
            {
                get
                {
                    return _onPrintAllwaysReturnToHomepage;
                }
                set
                {
                    if (value != _onPrintAllwaysReturnToHomepage)
                    {
                        SettingsHelper.SaveSetting(
                             "wbonprintallwaysreturntohomepage",
                             value.ToString(),
                             dc);
                        _onPrintAllwaysReturnToHomepage = value;
                    }
                }
            }

            /// <summary>
            /// Setting this to true does not turn off OnPrintAllwaysReturnToHomepage or
            /// OnPrintViewTicket; each keeps its own stored value.
            /// </summary>
            public bool OnPrintStayOnTicket
            {
                get
                {
                    return _onPrintStayOnTicket;
                }
                set
                {
                    if (value != _onPrintStayOnTicket)
                    {
                        SettingsHelper.SaveSetting(
                             "wbonprintstayonticket",
                             value.ToString(),
                             dc);
                        _onPrintStayOnTicket = value;
                    }
                }
            }

            /// <summary>
            /// Third on-print flag, stored independently like the other two.
            /// </summary>
            public bool OnPrintViewTicket
            {
                get
                {
                    return _onPrintViewTicket;
                }
                set
                {
                    if (value != _onPrintViewTicket)
                    {
                        SettingsHelper.SaveSetting(
                             "wbonprintviewticket",
                             value.ToString(),
                             dc);
                        _onPrintViewTicket = value;
                    }
                }
            }

            /// <summary>
            /// Boolean with its own key. Assigning the current value does nothing.
            /// </summary>
            public bool OwnVehicleScheduledTicked
            {
                get
                {
                    return _ownVehicleScheduledTicked;
                }
                set
                {
                    if (value != _ownVehicleScheduledTicked)
                    {
                        SettingsHelper.SaveSetting(
                             "wbownvehiclescheduledticked",
                             value.ToString(),
                             dc);
                        _ownVehicleScheduledTicked = value;
                    }
                }
            }

            /// <summary>
            /// Standard write-through flag. It saves "True" or "False" only on a change.
            /// </summary>
            public bool UseVehicleTypeLoadSizeAsNet
            {
                get
                {
                    return _useVehicleTypeLoadSizeAsNet;
                }
                set
                {
                    if (value != _useVehicleTypeLoadSizeAsNet)
                    {
                        SettingsHelper.SaveSetting(
                             "wbusevehicletypeloadsizeasnet",
                             value.ToString(),
                             dc);
                        _useVehicleTypeLoadSizeAsNet = value;
                    }
                }
            }

            /// <summary>
            /// The key uses a shortened form of the property name, so searching storage for the
            /// full name will not find it.
            /// </summary>
            public bool ShowPaymentDialogueOnAllCashMaterialJobs
            {
                get
                {
                    return _showPaymentDialogueOnAllCashMaterialJobs;
                }
                set
                {
                    if (value != _showPaymentDialogueOnAllCashMaterialJobs)
                    {
                        SettingsHelper.SaveSetting(
                             "wbshowpaymentdialogueonallcashmatjobs",
                             value.ToString(),
                             dc);
                        _showPaymentDialogueOnAllCashMaterialJobs = value;
                    }
                }
            }

            /// <summary>
            /// Boolean flag whose key does not spell out the property name in full; the compare,
            /// save, then cache order is the usual one.
            /// </summary>
            public bool EnableWasteInPopConfirmation
            {
                get
                {
                    return _enableWasteInPopConfirmation;
                }
                set
                {
                    if (value != _enableWasteInPopConfirmation)
                    {
                        SettingsHelper.SaveSetting(
                             "wbenablewastinpopconfirmation",
                             value.ToString(),
                             dc);
                        _enableWasteInPopConfirmation = value;
                    }
                }
            }

            /// <summary>
            /// This setter has no equality check, so every assignment, even of the current value,
            /// calls SaveSetting before caching.
            /// </summary>
            public bool GetPaymentDetailsViaTransaction
            {
                get
                {
                    return _getPaymentDetailsViaTransaction;
                }
                set
                {
                        // Runs on each assignment. The text saved is "True" or "False" from
                        // bool.ToString().
                        SettingsHelper.SaveSetting(
                             "wbgetpaymentdetailsviatransaction",
                             value.ToString(),
                             dc);
                        // Cached after the save returns, so an exception from SaveSetting leaves
                        // the old value.
                        _getPaymentDetailsViaTransaction = value;
                }
            }

            #endregion
            #region Properties_ShowOutstandingGrouping
            /// <summary>
            /// The first of the grouping flags. The property name uses "OSgrp" with a lowercase g
            /// while its neighbours use "OSGrp", so searches on the name need to allow for either
            /// case.
            /// </summary>
            public bool ShowOSgrpRequestedQty
            {
                get
                {
                    return _wbShowOSGrpRequestedQty;
                }
                set
                {
                    if (value != _wbShowOSGrpRequestedQty)
                    {
                        SettingsHelper.SaveSetting(
                             "wbshowosgrprequestedqty",
                             value.ToString(),
                             dc);

                        // Cached after the save. The blank line above does not change the order of
                        // the steps.
                        _wbShowOSGrpRequestedQty = value;
                    }
                }
            }

            /// <summary>
            /// Independent of ShowOSgrpRequestedQty. Each grouping flag saves under its own key.
            /// </summary>
            public bool ShowOSGrpCompletedQty
            {
                get
                {
                    return _wbShowOSGrpCompletedQty;
                }
                set
                {
                    if (value != _wbShowOSGrpCompletedQty)
                    {
                        SettingsHelper.SaveSetting(
                             "wbshowosgrpcompletedqty",
                             value.ToString(),
                             dc);
                        _wbShowOSGrpCompletedQty = value;
                    }
                }
            }

            /// <summary>
            /// The backing field and the saved key use shorter names than the property, so
            /// searching storage for the property name will not find this setting.
            /// </summary>
            public bool ShowDriverNameOnWeighbridgeTickets
            {
                get
                {
                    return _wbShowDriver;
                }
                set
                {
                    if (value != _wbShowDriver)
                    {
                        // Trace: true is assigned while the field is false, so "True" is saved
                        // under this key and the field becomes true.
                        SettingsHelper.SaveSetting(
                             "wbshowdriveringrid",
                             value.ToString(),
                             dc);
                        _wbShowDriver = value;
                    }
                }
            }

            /// <summary>
            /// Independent of ShowMaterialQuickOrder. The two material flags are saved and cached
            /// separately.
            /// </summary>
            public bool ShowMaterialPrintOrderLink
            {
                get
                {
                    return _showMaterialPrintOrderLink;
                }
                set
                {
                    if (value != _showMaterialPrintOrderLink)
                    {
                        SettingsHelper.SaveSetting(
                            "wbshowmaterialprintorderlink",
                            value.ToString(),
                            dc);
                        _showMaterialPrintOrderLink = value;
                    }
                }
            }

            /// <summary>
            /// Its own key and field. Setting it leaves ShowMaterialPrintOrderLink as it was.
            /// </summary>
            public bool ShowMaterialQuickOrder
            {
                get
                {
                    return _showMaterialQuickOrder;
                }
                set
                {
                    if (value != _showMaterialQuickOrder)
                    {
                        SettingsHelper.SaveSetting(
                            "wbshowmaterialquickorder",
                            value.ToString(),
                            dc);
                        _showMaterialQuickOrder = value;
                    }
                }
            }

            /// <summary>
            /// The last grouping flag, with the usual compare, save, then cache steps.
            /// </summary>
            public bool ShowOSGrpShortNotes
            {
                get
                {
                    return _wbShowOSGrpShortNotes;
                }
                set
                {
                    if (value != _wbShowOSGrpShortNotes)
                    {
                        SettingsHelper.SaveSetting(
                             "wbshowosgrpshortnotes",
                             value.ToString(),
                             dc);
                        _wbShowOSGrpShortNotes = value;
                    }
                }
            }

            #endregion

            #region Properties_ShowOutstanding
            /// <summary>
            /// The property name spells "MaXWeight" with a capital X while the field and key use
            /// normal spelling, so code must use the name exactly as declared.
            /// </summary>
            public bool ShowVehicleMaXWeight
            {
                get
                {
                    return _showVehicleMaxWeight;
                }
                set
                {
                    if (value != _showVehicleMaxWeight)
                    {
                        SettingsHelper.SaveSetting(
                             "wbshowvehiclemaxweight",
                             value.ToString(),
                             dc);
                        _showVehicleMaxWeight = value;
                    }
                }
            }

            /// <summary>
            /// Boolean with its own key. The getter returns the cached value with no storage
            /// access.
            /// </summary>
            public bool ShowWeightInsteadOfLoadOnDashBoard
            {
                get
                {
                    return _showWeightInsteadOfLoadOnDashBoard;
                }
                set
                {
                    if (value != _showWeightInsteadOfLoadOnDashBoard)
                    {
                        SettingsHelper.SaveSetting(
                             "wbshowweightinsteadofloadondashboard",
                             value.ToString(),
                             dc);
                        _showWeightInsteadOfLoadOnDashBoard = value;
                    }
                }
            }

            #endregion
            #region Properties_Payment

            /// <summary>
            /// The payment keys here start with "ws" rather than "wb", so a storage search on the
            /// "wb" prefix misses them.
            /// </summary>
            public bool SaveBankDetailsOnComplete
            {
                get
                {
                    return _saveBankDetailsOnComplete;
                }
                set
                {
                    if (value != _saveBankDetailsOnComplete)
                    {
                        // Trace: false is assigned while the field is true, so "False" is saved
                        // under this key and then cached.
                        SettingsHelper.SaveSetting(
                             "wssavebankdetailsoncomplete",
                             value.ToString(),
                             dc);
                        _saveBankDetailsOnComplete = value;
                    }
                }
            }

            /// <summary>
            /// The saved key spells out more than the property name does, so searching storage by
            /// the property name will not find it.
            /// </summary>
            public bool PaymentOutBankReadOnly
            {
                get
                {
                    return _paymentOutBankReadOnly;
                }
                set
                {
                    if (value != _paymentOutBankReadOnly)
                    {
                        SettingsHelper.SaveSetting(
                             "wspaymentoutbankdetailsreadonly",
                             value.ToString(),
                             dc);
                        _paymentOutBankReadOnly = value;
                    }
                }
            }

            #endregion

            #region Properties_Weighbridge manual entry notification

            /// <summary>
            /// Independent of ManualWeightEmails. Turning this on does not check that the recipient
            /// text is non-empty.
            /// </summary>
            public bool EnableManualWeightEmail
            {
                get
                {
                    return _enableManualWeightEmail;
                }
                set
                {
                    if (value != _enableManualWeightEmail)
                    {
                        SettingsHelper.SaveSetting(
                             "wbenablemanualweightemail",
                             value.ToString(),
                             dc);
                        _enableManualWeightEmail = value;
                    }
                }
            }

            /// <summary>
            /// Recipient text is held as one string and saved verbatim, with no splitting, trimming
            /// or address checking here. A null value over non-null text throws on ToString()
            /// before the save.
            /// </summary>
            public string ManualWeightEmails
            {
                get
                {
                    return _manualWeightEmails;
                }
                set
                {
                    if (value != _manualWeightEmails)
                    {
                        // Any change in characters, including added spaces or a different
                        // separator, counts as a change and rewrites the whole stored string.
                        SettingsHelper.SaveSetting(
                             "wbmanualweightemails",
                             value.ToString(),
                             dc);
                        _manualWeightEmails = value;
                    }
                }
            }

            #endregion

            #region Properties_Weighbridge zone on transaction
              /// <summary>
              /// Standard boolean write-through. A change saves "True" or "False" and then updates
              /// the cached field.
              /// </summary>
              public bool UseWeighbridgeZoneOnTransaction
            {
                get
                {
                    return _useWeighbridgeZoneOnTransaction;
                }
                set
                {
                    if (value != _useWeighbridgeZoneOnTransaction)
                    {
                        // The continuation lines are indented differently from the other calls,
                        // but the arguments are the same key, boolean text and dc, in the same
                        // order.
                        SettingsHelper.SaveSetting(
                         "wbuseweighbridgezoneontransaction",
                          value.ToString(),
                          dc);
                        _useWeighbridgeZoneOnTransaction = value;
                    }
                }
            }

            #endregion
        }
        #endregion
    }
}
