/*
 * Holds application options in nested classes of AppConfig: payment buttons and defaults, document
 * output, cross-hire text, scheduling, mix-wizard requirements, an automatic waiting-time charge
 * and skip permits. Each option is a property over a private field, and the field's initialiser is
 * the value a fresh object reports, because the getters return only that field. Every setter
 * except SkipObject.AutoWaitingTime compares the new value with the field. Only when they differ
 * does it pass a fixed lowercase key, the value's text and dc to SettingsHelper.SaveSetting, and
 * only then does it assign the field. AutoWaitingTime just swaps the SkipAutoWaitingTimeObject
 * instance, whose own setters save each waiting-time value under their own keys.
 */
using LumenWorks.Framework.IO.Csv;
using Zalronia.Core;
using System.Data.Linq.SqlClient;
using System.Data.SqlTypes;
using System.Web;

namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class PaymentObject
        {
            /// <summary>
            /// Payment options. Every setter here follows one pattern. It compares the new value
            /// with the backing field and calls SaveSetting only when they differ. It assigns the
            /// field after the save, so if SaveSetting throws, the field keeps its old value.
            /// Assigning the current value saves nothing, so setting a property to its initial
            /// value on a fresh object never writes that value to the store.
            /// </summary>
            public bool ShowWeighbridgePayByBacsButton
            {
                // The getter reads only the field and never the store, so a fresh object reports
                // the initialiser true until a value is assigned.
                get
                {
                    return _showWeighbridgePayByBacsButton;
                }
                set
                {
                    // On a fresh object, assigning true skips this block and writes nothing.
                    // Assigning false saves "False" and then sets the field to false. A second
                    // assignment of false then makes no call, because the field already matches.
                    if (value != _showWeighbridgePayByBacsButton)
                    {
                        // bool.ToString gives "True" or "False", so those are the strings stored.
                        // The key string is the only link between this property and its stored
                        // value. Renaming the key makes the setter write under the new name.
                        SettingsHelper.SaveSetting("paymentweighbridgeshowpaybybacs", value.ToString(), dc);
                        _showWeighbridgePayByBacsButton = value;
                    }
                }
            }

            /// <summary>
            /// Same save-on-change shape as the BACS flag, with its own key and its own field,
            /// which also starts true.
            /// </summary>
            public bool ShowWeighbridgePayByChequeButton
            {
                get
                {
                    return _showWeighbridgePayByChequeButton;
                }
                set
                {
                    // Assigning this flag leaves the BACS, card and cash flags as they were, so
                    // each weighbridge button is switched on or off by itself.
                    if (value != _showWeighbridgePayByChequeButton)
                    {
                        // Each weighbridge button property needs a key of its own. Two properties
                        // given one key string would both write to the same stored value while
                        // keeping separate fields.
                        SettingsHelper.SaveSetting("paymentweighbridgeshowpaybycheque", value.ToString(), dc);
                        _showWeighbridgePayByChequeButton = value;
                    }
                }
            }

            /// <summary>
            /// Weighbridge card button flag, starting true like the BACS, cheque and cash flags.
            /// </summary>
            public bool ShowWeighbridgePayByCardButton
            {
                get
                {
                    return _showWeighbridgePayByCardButton;
                }
                set
                {
                    // Once the field holds the new value, repeating the same assignment makes no
                    // further SaveSetting calls.
                    if (value != _showWeighbridgePayByCardButton)
                    {
                        SettingsHelper.SaveSetting("paymentweighbridgeshowpaybycard", value.ToString(), dc);
                        _showWeighbridgePayByCardButton = value;
                    }
                }
            }

            /// <summary>
            /// Weighbridge cash button flag, also starting true.
            /// </summary>
            public bool ShowWeighbridgePayByCashButton
            {
                get
                {
                    return _showWeighbridgePayByCashButton;
                }
                set
                {
                    if (value != _showWeighbridgePayByCashButton)
                    {
                        // This key follows the "paymentweighbridgeshowpayby" stem used by the
                        // BACS, cheque and card keys, with "cash" at the end.
                        SettingsHelper.SaveSetting("paymentweighbridgeshowpaybycash", value.ToString(), dc);
                        _showWeighbridgePayByCashButton = value;
                    }
                }
            }

            /// <summary>
            /// Its field starts false, so on a fresh object the first save for this flag comes from
            /// assigning true, the opposite of the four pay-by flags above it.
            /// </summary>
            public bool ShowWeighbridgeInternetPaymentButton
            {
                get
                {
                    return _showWeighbridgeInternetPaymentButton;
                }
                set
                {
                    if (value != _showWeighbridgeInternetPaymentButton)
                    {
                        // This key has no "payment" prefix, unlike the neighbouring weighbridge
                        // keys. Search by this exact string when tracing the stored value.
                        SettingsHelper.SaveSetting("showweighbridgeinternetpaymentbutton", value.ToString(), dc);
                        _showWeighbridgeInternetPaymentButton = value;
                    }
                }
            }

            /// <summary>
            /// Its field starts true, so assigning false is what first reaches SaveSetting. Note
            /// the capital B in WeighBridge, which the property and its field share.
            /// </summary>
            public bool ShowWeighBridgeTakeWithoutPaymentChipPinButton
            {
                get
                {
                    return _showWeighBridgeTakeWithoutPaymentChipPinButton;
                }
                set
                {
                    if (value != _showWeighBridgeTakeWithoutPaymentChipPinButton)
                    {
                        // The key spells "takewithoutchipandpin", while the property name says
                        // TakeWithoutPaymentChipPin.
                        SettingsHelper.SaveSetting("paymentweighbridgeshowtakewithoutchipandpin", value.ToString(), dc);
                        _showWeighBridgeTakeWithoutPaymentChipPinButton = value;
                    }
                }
            }

            /// <summary>
            /// Its key "paymentshowpaybyinternetpayment" has no weighbridge part, so it is stored
            /// apart from ShowWeighbridgeInternetPaymentButton even though both concern internet
            /// payment. Its field starts true.
            /// </summary>
            public bool ShowPayByInternetPaymentButton
            {
                get
                {
                    return _showPayByInternetPaymentButton;
                }
                set
                {
                    if (value != _showPayByInternetPaymentButton)
                    {
                        SettingsHelper.SaveSetting("paymentshowpaybyinternetpayment", value.ToString(), dc);
                        _showPayByInternetPaymentButton = value;
                    }
                }
            }



            /// <summary>
            /// The getter and setter use a field whose name carries a "payment" prefix that the
            /// property drops. The key keeps that prefix as well.
            /// </summary>
            public bool ShowTakeWithoutPaymentByCreditCard
            {
                get
                {
                    return _paymentShowTakeWithoutPaymentByCreditCard;
                }
                set
                {
                    // The field starts true, so on a fresh object only assigning false changes
                    // anything. It then saves "False".
                    if (value != _paymentShowTakeWithoutPaymentByCreditCard)
                    {
                        SettingsHelper.SaveSetting("paymentshowtakewithoutpaymentbycreditcard", value.ToString(), dc);
                        _paymentShowTakeWithoutPaymentByCreditCard = value;
                    }
                }
            }

            /// <summary>
            /// Companion of the credit-card flag above, with the same shape, a field starting true,
            /// and a key ending in "bychippin".
            /// </summary>
            public bool ShowTakeWithoutPaymentByChipPin
            {
                get
                {
                    return _paymentShowTakeWithoutPaymentByChipPin;
                }
                set
                {
                    if (value != _paymentShowTakeWithoutPaymentByChipPin)
                    {
                        SettingsHelper.SaveSetting("paymentshowtakewithoutpaymentbychippin", value.ToString(), dc);
                        _paymentShowTakeWithoutPaymentByChipPin = value;
                    }
                }
            }

            /// <summary>
            /// A template selector kept as an int. Its field starts at 0, so on a fresh object the
            /// first save needs some other value. For example, assigning 3 saves "3", and assigning
            /// 3 again saves nothing.
            /// </summary>
            public int PrintTemplate
            {
                get
                {
                    return _printTemplate;
                }
                set
                {
                    if (value != _printTemplate)
                    {
                        // Stored as the decimal digits of the int, so 2 becomes "2". No range is
                        // checked, so any int, including negatives, is accepted.
                        SettingsHelper.SaveSetting("paymentprinttemplate", value.ToString(), dc);
                        _printTemplate = value;
                    }
                }
            }

            /// <summary>
            /// Starts false, so assigning true is the first change that reaches SaveSetting for
            /// this option.
            /// </summary>
            public bool CreditCardTakenAfterEvent
            {
                get
                {
                    return _creditCardTakenAfterEvent;
                }
                set
                {
                    if (value != _creditCardTakenAfterEvent)
                    {
                        // The key ends in "switchjob", which the property name does not show.
                        SettingsHelper.SaveSetting("paymentcreditcardtakenaftereventswitchjob", value.ToString(), dc);
                        _creditCardTakenAfterEvent = value;
                    }
                }
            }

            /// <summary>
            /// Starts false. Assigning true saves "True" under the key below and then sets the
            /// field.
            /// </summary>
            public bool OutputAccountCodeAsSurname
            {
                get
                {
                    return _outputAccountCodeAsSurname;
                }
                set
                {
                    if (value != _outputAccountCodeAsSurname)
                    {
                        // The key has no "payment" prefix although the property sits in the
                        // payment options.
                        SettingsHelper.SaveSetting("outputaccountcodeassurname", value.ToString(), dc);
                        _outputAccountCodeAsSurname = value;
                    }
                }
            }

            /// <summary>
            /// Export-order flag. It starts false, so true is the value that triggers its first
            /// save.
            /// </summary>
            public bool OrderExportByDateDesc
            {
                get
                {
                    return _orderExportByDateDesc;
                }
                set
                {
                    if (value != _orderExportByDateDesc)
                    {
                        SettingsHelper.SaveSetting("paymentorderexportbydatedesc", value.ToString(), dc);
                        _orderExportByDateDesc = value;
                    }
                }
            }

            /// <summary>
            /// Starts false. Assigning true and then false makes two saves, "True" then "False",
            /// because each assignment differs from the field at that moment.
            /// </summary>
            public bool UseOrderAddressForPayment
            {
                get
                {
                    return _useOrderAddressForPayment;
                }
                set
                {
                    if (value != _useOrderAddressForPayment)
                    {
                        // The key has no "payment" prefix although the property sits in the
                        // payment options.
                        SettingsHelper.SaveSetting("useorderaddressforpayment", value.ToString(), dc);
                        _useOrderAddressForPayment = value;
                    }
                }
            }

            /// <summary>
            /// Unlike the false flags on either side of its field, this one starts true, so
            /// assigning false is what first writes to the store.
            /// </summary>
            public bool AdjustLedgerPaymentsWhenMovingTickets
            {
                get
                {
                    return _adjustLedgerPaymentsWhenMovingTickets;
                }
                set
                {
                    if (value != _adjustLedgerPaymentsWhenMovingTickets)
                    {
                        SettingsHelper.SaveSetting("paymentadjustledgerpaymentswhenmovingtickets", value.ToString(), dc);
                        _adjustLedgerPaymentsWhenMovingTickets = value;
                    }
                }
            }

            /// <summary>
            /// Starts false. The setter writes under the receipt-spelled key, while the getter and
            /// setter both use the Recipt-spelled field.
            /// </summary>
            public bool PaymentReciptAddressFromWeighbridgeJob
            {
                get
                {
                    return _paymentReciptAddressFromWeighbridgeJob;
                }
                set
                {
                    if (value != _paymentReciptAddressFromWeighbridgeJob)
                    {
                        // The property name is spelled "Recipt" but the key uses "receipt". Search
                        // by the key when tracing stored data.
                        SettingsHelper.SaveSetting("paymentreceiptaddressfromweighbridgejob", value.ToString(), dc);
                        _paymentReciptAddressFromWeighbridgeJob = value;
                    }
                }
            }

            /// <summary>
            /// Starts true, so a fresh object reports this option as on, and its first save needs
            /// false.
            /// </summary>
            public bool InternetPaymentWithInput
            {
                get
                {
                    return _internetPaymentWithInput;
                }
                set
                {
                    if (value != _internetPaymentWithInput)
                    {
                        // The key has no "payment" prefix although the property sits in the
                        // payment options.
                        SettingsHelper.SaveSetting("internetpaymentwithinput", value.ToString(), dc);
                        _internetPaymentWithInput = value;
                    }
                }
            }

            /// <summary>
            /// A string option that starts empty. The assigned text is saved exactly as given, with
            /// no trimming, so after "Invoice" is saved, assigning "Invoice " differs and saves the
            /// trailing space too.
            /// </summary>
            public string EmailSubject
            {
                get
                {
                    return _emailSubject;
                }

                set
                {
                    if (value != _emailSubject)
                    {
                        // The value must not be null. ToString runs before the save, a null
                        // reference throws NullReferenceException, and both the store and the
                        // field stay unchanged. The same holds for every string setter in this
                        // file that calls ToString.
                        SettingsHelper.SaveSetting("paymentemailsubject", value.ToString(), dc);
                        _emailSubject = value;
                    }
                }
            }

            /// <summary>
            /// The whole body goes into one setting value as given. Line breaks and markup pass
            /// through this setter unchanged, and only an exact ordinal match with the current body
            /// skips the save.
            /// </summary>
            public string EmailBody
            {
                get
                {
                    return _emailBody;
                }
                set
                {
                    if (value != _emailBody)
                    {
                        SettingsHelper.SaveSetting("paymentemailbody", value.ToString(), dc);
                        _emailBody = value;
                    }
                }
            }

            /// <summary>
            /// No address format is checked here, so any non-null text, including one with no @
            /// sign, is saved.
            /// </summary>
            public string EmailFrom
            {
                get
                {
                    return _emailFrom;
                }
                set
                {
                    // String != is ordinal and case-sensitive, so changing only the letter case of
                    // an address still counts as a change and saves.
                    if (value != _emailFrom)
                    {
                        SettingsHelper.SaveSetting("paymentemailfrom", value.ToString(), dc);
                        _emailFrom = value;
                    }
                }
            }

            /// <summary>
            /// Starts true, so assigning true to a fresh object writes nothing, and assigning false
            /// saves "False".
            /// </summary>
            public bool UseCreditCardNameAsDefaultFirstname
            {
                get
                {
                    return _useCreditCardNameAsDefaultFirstname;
                }
                set
                {
                    if (value != _useCreditCardNameAsDefaultFirstname)
                    {
                        SettingsHelper.SaveSetting("paymentusecreditcardnameasdefaultfirstname", value.ToString(), dc);
                        _useCreditCardNameAsDefaultFirstname = value;
                    }
                }
            }

            /// <summary>
            /// Starts false. This flag and AppendPostcodeToReference have separate keys and fields,
            /// so setting one never changes the other, and both may be true at once.
            /// </summary>
            public bool UsePostcodeAsReferenceDefault
            {
                get
                {
                    return _usePostcodeAsReferenceDefault;
                }
                set
                {
                    if (value != _usePostcodeAsReferenceDefault)
                    {
                        SettingsHelper.SaveSetting("paymentusepostcodeasreferencedefault", value.ToString(), dc);
                        _usePostcodeAsReferenceDefault = value;
                    }
                }
            }

            /// <summary>
            /// Starts false. It is saved under "paymentappendpostcodetoreference", independently of
            /// UsePostcodeAsReferenceDefault.
            /// </summary>
            public bool AppendPostcodeToReference
            {
                get
                {
                    return _appendPostcodeToReference;
                }
                set
                {
                    if (value != _appendPostcodeToReference)
                    {
                        SettingsHelper.SaveSetting("paymentappendpostcodetoreference", value.ToString(), dc);
                        _appendPostcodeToReference = value;
                    }
                }
            }

            /// <summary>
            /// Starts as "M". The comparison is ordinal, so assigning "m" counts as a change and
            /// saves "m". Text of any length is accepted, not just one letter.
            /// </summary>
            public string AccountType
            {
                get
                {
                    return _accountType;
                }
                set
                {
                    if (value != _accountType)
                    {
                        SettingsHelper.SaveSetting("paymentaccounttype", value.ToString(), dc);
                        _accountType = value;
                    }
                }
            }

            /// <summary>
            /// Kept as a string, not a number. Starting from "3", assigning "3.0" is a different
            /// string and is saved, even though both read as the same number.
            /// </summary>
            public string SageVersion
            {
                get
                {
                    return _sageVersion;
                }
                set
                {
                    if (value != _sageVersion)
                    {
                        SettingsHelper.SaveSetting("paymentsageversion", value.ToString(), dc);
                        _sageVersion = value;
                    }
                }
            }

            /// <summary>
            /// Starts false. On a fresh object the first save needs true, which stores "True".
            /// </summary>
            public bool UseTokenSystem
            {
                get
                {
                    return _useTokenSystem;
                }
                set
                {
                    if (value != _useTokenSystem)
                    {
                        SettingsHelper.SaveSetting("paymentusetokensystem", value.ToString(), dc);
                        _useTokenSystem = value;
                    }
                }
            }

            /// <summary>
            /// The field starts null, so assigning null to a fresh object compares equal and saves
            /// nothing. Assigning an empty string differs from null and is passed to SaveSetting.
            /// </summary>
            public string Account
            {
                get
                {
                    return _account;
                }

                set
                {
                    if (value != _account)
                    {
                        // The value goes to SaveSetting without ToString, so a null account gets
                        // through this setter and is handed on as null.
                        SettingsHelper.SaveSetting("paymentaccount", value, dc);
                        _account = value;
                    }
                }
            }

            /// <summary>
            /// String ToString returns the same string, so the text reaches SaveSetting exactly as
            /// assigned. A null value still throws before the save.
            /// </summary>
            public string RefundPassword
            {
                get
                {
                    return _refundPassword;
                }

                set
                {
                    if (value != _refundPassword)
                    {
                        SettingsHelper.SaveSetting("paymentrefundpassword", value.ToString(), dc);
                        _refundPassword = value;
                    }
                }
            }

            /// <summary>
            /// Field initialisers. These are the values a fresh object reports before any setter
            /// runs. Because setters save only on change, assigning one of these same values writes
            /// nothing to the store.
            /// </summary>
            private PaymentSystem _service = PaymentSystem.SagePay;
            private string _serviceUrl = "";
            private string _uniqueId = "";
            private string _password = "";
            private string _currency = "GBP";
            private string _serviceStatus = "TEST";
            /// <summary>
            /// Initial description text. The first-name and surname defaults that follow both start
            /// as "VISA".
            /// </summary>
            private string _defaultDescription = "W5Payment";
            private string _defaultFirstname = "VISA";
            private string _defaultSurname = "VISA";
            private string _defaultLine1 = "";
            private string _defaultLine2 = "";
            /// <summary>
            /// City and country start as "LONDON" and "GB", while the two address lines and the
            /// postcode around them start empty.
            /// </summary>
            private string _defaultCity = "LONDON";
            private string _defaultCountry = "GB";
            private string _defaultPostcode = "";
            /// <summary>
            /// This flag has no "Button" suffix, unlike its neighbours, and it starts true like
            /// them.
            /// </summary>
            private bool _showPayByCheque = true;
            private bool _showPayByCashButton = true;
            private bool _showPayByCardButton = true;
            private bool _showPayByBacsButton = true;
            /// <summary>
            /// The skip button flags begin here. All seven are true and cover BACS, cheque, card,
            /// cash, internet payment and the two take-without-payment kinds.
            /// </summary>
            private bool _showSkipPayByBacsButton = true;
            private bool _showSkipPayByChequeButton = true;
            private bool _showSkipPayByCardButton = true;
            private bool _showSkipPayByCashButton = true;
            private bool _showSkipPayByInternetPaymentButton = true;
            private bool _showSkipPayByShowTakeWithoutPaymentCC = true;
            private bool _showSkipPayByShowTakeWithoutPaymentChipPin = true;
            /// <summary>
            /// Material button flags cover the same seven kinds as the skip ones, all true. Two of
            /// their field names spell "material" with a lower-case m.
            /// </summary>
            private bool _showMaterialPayByBacsButton = true;
            private bool _showMaterialPayByChequeButton = true;
            private bool _showMaterialPayByCardButton = true;
            private bool _showMaterialPayByCashButton = true;
            private bool _showmaterialPayByInternetPaymentButton = true;
            private bool _showmaterialPayByShowTakeWithoutPaymentCC = true;
            private bool _showMaterialPayByShowTakeWithoutPaymentChipPin = true;
            /// <summary>
            /// RMC button flags cover the same seven kinds again, all starting true.
            /// </summary>
            private bool _showRMCPayByBacsButton = true;
            private bool _showRMCPayByChequeButton = true;
            private bool _showRMCPayByCardButton = true;
            private bool _showRMCPayByCashButton = true;
            private bool _showRMCPayByInternetPaymentButton = true;
            private bool _showRMCPayByShowTakeWithoutPaymentCC = true;
            private bool _showRMCPayByShowTakeWithoutPaymentChipPin = true;
            /// <summary>
            /// The trade button flags cover only BACS, cheque, card and cash, all starting true.
            /// </summary>
            private bool _showTradePayByBacsButton = true;
            private bool _showTradePayByChequeButton = true;
            private bool _showTradePayByCardButton = true;
            private bool _showTradePayByCashButton = true;
            /// <summary>
            /// These four pay-by weighbridge fields back the weighbridge properties above and start
            /// true, so those getters report the buttons as shown on a fresh object.
            /// </summary>
            private bool _showWeighbridgePayByBacsButton = true;
            private bool _showWeighbridgePayByChequeButton = true;
            private bool _showWeighbridgePayByCardButton = true;
            private bool _showWeighbridgePayByCashButton = true;
            /// <summary>
            /// The only weighbridge payment button that starts hidden. The other weighbridge button
            /// flags start true.
            /// </summary>
            private bool _showWeighbridgeInternetPaymentButton = false;
            private bool _showWeighBridgeTakeWithoutPaymentChipPinButton = true;
            private bool _showPayByInternetPaymentButton = true;
            private bool _paymentShowTakeWithoutPaymentByCreditCard = true;
            private bool _paymentShowTakeWithoutPaymentByChipPin = true;
            /// <summary>
            /// The starting template number is 0, so PrintTemplate = 0 on a fresh object writes
            /// nothing.
            /// </summary>
            private int _printTemplate = 0;
            private bool _creditCardTakenAfterEvent = false;
            private bool _outputAccountCodeAsSurname = false;
            private bool _orderExportByDateDesc = false;
            private bool _useOrderAddressForPayment = false;
            /// <summary>
            /// Starts true, while the fields just before and after it start false.
            /// </summary>
            private bool _adjustLedgerPaymentsWhenMovingTickets = true;
            private bool _paymentReciptAddressFromWeighbridgeJob = false;
            private bool _internetPaymentWithInput = true;
            private string _emailSubject = "";
            private string _emailBody = "";
            private string _emailFrom = "";
            private bool _useCreditCardNameAsDefaultFirstname = true;
            private bool _usePostcodeAsReferenceDefault = false;
            private bool _appendPostcodeToReference = false;
            /// <summary>
            /// The initial account type is the one-character string "M". AccountType returns it
            /// until a different string is assigned.
            /// </summary>
            private string _accountType = "M";
            /// <summary>
            /// The initial version is the string "3", not an int, which matches the string
            /// comparison in SageVersion.
            /// </summary>
            private string _sageVersion = "3";
            private bool _useTokenSystem = false;
            /// <summary>
            /// Starts null, unlike the other string options here, so the getter can return null
            /// until a value is assigned.
            /// </summary>
            private string _account = null;
            private string _refundPassword = "";
        }

        /// <summary>
        /// Document options: a purchase-order template selection string, plus one flag per document
        /// kind, all starting false.
        /// </summary>
        public partial class TemplateObject
        {
            /// <summary>
            /// Holds the selection as text. Its field starts empty, and the getter returns it as it
            /// is.
            /// </summary>
            public string SelectedPurchaseOrder
            {
                get
                {
                    return _selectedPurchaseOrder;
                }
                set
                {
                    // The comparison is ordinal, so a change in letter case alone is saved as a
                    // new selection. No check is made that the text matches any template.
                    if (value != _selectedPurchaseOrder)
                    {
                        // The key says "selectedpotemplate" although the property is
                        // SelectedPurchaseOrder.
                        SettingsHelper.SaveSetting("selectedpotemplate", value.ToString(), dc);
                        _selectedPurchaseOrder = value;
                    }
                }
            }

            /// <summary>
            /// The general flag is stored under its own key, separately from the per-document flags
            /// below, so turning it on leaves LettersUseWKHTMLTOPDF and the others as they were.
            /// </summary>
            public bool UseWKHTMLTOPDF
            {
                get
                {
                    return _useWKHTMLTOPDF;
                }
                set
                {
                    if (value != _useWKHTMLTOPDF)
                    {
                        SettingsHelper.SaveSetting("usewkhtmltopdf", value.ToString(), dc);
                        _useWKHTMLTOPDF = value;
                    }
                }
            }
            /// <summary>
            /// Letters flag. It starts false and is saved under "lettersusewkhtmltopdf" when it
            /// changes.
            /// </summary>
            public bool LettersUseWKHTMLTOPDF
            {
                get
                {
                    return _lettersUseWKHTMLTOPDF;
                }
                set
                {
                    if (value != _lettersUseWKHTMLTOPDF)
                    {
                        SettingsHelper.SaveSetting("lettersusewkhtmltopdf", value.ToString(), dc);
                        _lettersUseWKHTMLTOPDF = value;
                    }
                }
            }

            /// <summary>
            /// Purchase-order flag. It starts false, and assigning true saves "True" under
            /// "purchaseordersusewkhtmltopdf".
            /// </summary>
            public bool PurchaseOrdersUseWKHTMLTOPDF
            {
                get
                {
                    return _purchaseOrdersUseWKHTMLTOPDF;
                }
                set
                {
                    if (value != _purchaseOrdersUseWKHTMLTOPDF)
                    {
                        SettingsHelper.SaveSetting("purchaseordersusewkhtmltopdf", value.ToString(), dc);
                        _purchaseOrdersUseWKHTMLTOPDF = value;
                    }
                }
            }

            /// <summary>
            /// This one sits among the PDF flags, but its key "useorigticketnoifavailable" has no
            /// wkhtmltopdf part. Its field starts false.
            /// </summary>
            public bool UseOrigTicketNoIfAvailable
            {
                get
                {
                    return _useOrigTicketNoIfAvailable;
                }
                set
                {
                    if (value != _useOrigTicketNoIfAvailable)
                    {
                        SettingsHelper.SaveSetting("useorigticketnoifavailable", value.ToString(), dc);
                        _useOrigTicketNoIfAvailable = value;
                    }
                }
            }

            /// <summary>
            /// Duty-of-care flag. Its field name begins with a capital D, unlike the camel-case
            /// fields above it.
            /// </summary>
            public bool DutyOfCaresUseWKHTMLTOPDF
            {
                get
                {
                    return _DutyOfCaresUseWKHTMLTOPDF;
                }
                set
                {
                    if (value != _DutyOfCaresUseWKHTMLTOPDF)
                    {
                        SettingsHelper.SaveSetting("dutyofcaresusewkhtmltopdf", value.ToString(), dc);
                        _DutyOfCaresUseWKHTMLTOPDF = value;
                    }
                }
            }

            /// <summary>
            /// Trade round-sheet flag. It starts false, and assigning true saves "True" under
            /// "traderoundsheetusewkhtmltopdf".
            /// </summary>
            public bool TradeRoundsheetUseWKHTMLTOPDF
            {
                get
                {
                    return _TradeRoundsheetUseWKHTMLTOPDF;
                }
                set
                {
                    if (value != _TradeRoundsheetUseWKHTMLTOPDF)
                    {
                        SettingsHelper.SaveSetting("traderoundsheetusewkhtmltopdf", value.ToString(), dc);
                        _TradeRoundsheetUseWKHTMLTOPDF = value;
                    }
                }
            }

            /// <summary>
            /// The initial values are an empty selection and six false flags, so a fresh object
            /// turns none of the document flags on.
            /// </summary>
            private string _selectedPurchaseOrder = "";
            private bool _useWKHTMLTOPDF = false;
            private bool _lettersUseWKHTMLTOPDF = false;
            private bool _purchaseOrdersUseWKHTMLTOPDF = false;
            private bool _useOrigTicketNoIfAvailable = false;
            private bool _DutyOfCaresUseWKHTMLTOPDF = false;
            private bool _TradeRoundsheetUseWKHTMLTOPDF = false;
        }

        /// <summary>
        /// A single option: a text for cross-hire purchase-order e-mails, saved under
        /// "chpoemailtext".
        /// </summary>
        public partial class CrossHireObject
        {
            /// <summary>
            /// The getter returns _poEmailText, which starts empty, so a fresh object reports empty
            /// text until a value is assigned.
            /// </summary>
            public string PurchaseOrderEmailText
            {
                get
                {
                    return _poEmailText;
                }
                set
                {
                    // The value must not be null, because ToString runs before the save. The
                    // comparison is ordinal, so a change of case alone is saved.
                    if (value != _poEmailText)
                    {
                        SettingsHelper.SaveSetting("chpoemailtext", value.ToString(), dc);
                        _poEmailText = value;
                    }
                }
            }

            private string _poEmailText = "";
        }

        /// <summary>
        /// Scheduler options. Defaults are a window from hour 6 to hour 18, TBC jobs included, and
        /// a PopVehicleDayRange of 4.
        /// </summary>
        public partial class RMCSchedulerObject
        {
            /// <summary>
            /// The start hour is 6 on a fresh object, so assigning 6 writes nothing and assigning 7
            /// saves "7".
            /// </summary>
            public int StartHour
            {
                get
                {
                    return _startHour;
                }
                set
                {
                    // Any int is saved as given. Nothing here keeps StartHour within 0–23 or below
                    // EndHour, so a start of 20 with an end of 18 is stored as is.
                    if (value != _startHour)
                    {
                        SettingsHelper.SaveSetting("rmcschedulerstarthour", value.ToString(), dc);
                        _startHour = value;
                    }
                }
            }

            /// <summary>
            /// The end hour is 18 on a fresh object. Its key "rmcschedulerendhour" is distinct from
            /// "materials_scheduler_endhour" in MaterialsSchedulerObject, so the two schedulers
            /// keep separate stored hours.
            /// </summary>
            public int EndHour
            {
                get
                {
                    return _endHour;
                }
                set
                {
                    // Set independently of StartHour. With both at 6 the window has zero length,
                    // and with the defaults of 6 and 18 it spans 12 hours.
                    if (value != _endHour)
                    {
                        SettingsHelper.SaveSetting("rmcschedulerendhour", value.ToString(), dc);
                        _endHour = value;
                    }
                }
            }

            /// <summary>
            /// Starts true, so TBC jobs count as included on a fresh object, and the first save
            /// needs false.
            /// </summary>
            public bool IncludeTBCJobs
            {
                get
                {
                    return _includeTBCJobs;
                }
                set
                {
                    if (value != _includeTBCJobs)
                    {
                        SettingsHelper.SaveSetting("rmcschedulerincludetbcjobs", value.ToString(), dc);
                        _includeTBCJobs = value;
                    }
                }
            }

            /// <summary>
            /// Starts at 4. Any int, including 0 or a negative, is saved as its digits, so
            /// assigning 7 saves "7" and assigning -1 saves "-1".
            /// </summary>
            public int PopVehicleDayRange
            {
                get
                {
                    return _popVehicleDayRange;
                }
                set
                {
                    if (value != _popVehicleDayRange)
                    {
                        SettingsHelper.SaveSetting("rmcschedulerpopvehicledayrange", value.ToString(), dc);
                        _popVehicleDayRange = value;
                    }
                }
            }


            private int _startHour = 6;
            private int _endHour = 18;
            private bool _includeTBCJobs = true;
            private int _popVehicleDayRange = 4;
        }

        /// <summary>
        /// Which mix-wizard fields are mandatory. Every one starts false, so a fresh object
        /// requires none of them.
        /// </summary>
        public partial class RMCMizWizardObject
        {
            /// <summary>
            /// Starts false, so assigning false to a fresh object writes nothing, and the first
            /// true saves "True".
            /// </summary>
            public bool ConcreteGradeRequired
            {
                get
                {
                    return _concreteGradeRequired;
                }
                set
                {
                    // Every key in this class begins with "rmcmixwizard" and ends with "required",
                    // with the field's subject in between.
                    if (value != _concreteGradeRequired)
                    {
                        SettingsHelper.SaveSetting("rmcmixwizardconcretegraderequired", value.ToString(), dc);
                        _concreteGradeRequired = value;
                    }
                }
            }

            /// <summary>
            /// This flag has its own field and key, separate from AggregateSizeRequired's, although
            /// both keys shorten aggregate to "agg".
            /// </summary>
            public bool AggregateTypeRequired
            {
                get
                {
                    return _aggregateTypeRequired;
                }
                set
                {
                    if (value != _aggregateTypeRequired)
                    {
                        // The key shortens to "aggtype", unlike the property name.
                        SettingsHelper.SaveSetting("rmcmixwizardaggtyperequired", value.ToString(), dc);
                        _aggregateTypeRequired = value;
                    }
                }
            }

            /// <summary>
            /// Starts false like the other flags here. Setting it does not touch
            /// AggregateTypeRequired.
            /// </summary>
            public bool AggregateSizeRequired
            {
                get
                {
                    return _aggregateSizeRequired;
                }
                set
                {
                    if (value != _aggregateSizeRequired)
                    {
                        // The key shortens to "aggsize", unlike the property name.
                        SettingsHelper.SaveSetting("rmcmixwizardaggsizerequired", value.ToString(), dc);
                        _aggregateSizeRequired = value;
                    }
                }
            }

            /// <summary>
            /// Cement-type flag. It is saved under "rmcmixwizardcementtyperequired" when its value
            /// changes.
            /// </summary>
            public bool CementTypeRequired
            {
                get
                {
                    return _cementTypeRequired;
                }
                set
                {
                    if (value != _cementTypeRequired)
                    {
                        SettingsHelper.SaveSetting("rmcmixwizardcementtyperequired", value.ToString(), dc);
                        _cementTypeRequired = value;
                    }
                }
            }

            /// <summary>
            /// The key spells "classrequired" in full after the shared prefix.
            /// </summary>
            public bool ClassRequired
            {
                get
                {
                    return _classRequired;
                }
                set
                {
                    if (value != _classRequired)
                    {
                        SettingsHelper.SaveSetting("rmcmixwizardclassrequired", value.ToString(), dc);
                        _classRequired = value;
                    }
                }
            }

            /// <summary>
            /// Changing this flag from false to true and back makes two saves, one for each change.
            /// </summary>
            public bool SlumpRequired
            {
                get
                {
                    return _slumpRequired;
                }
                set
                {
                    if (value != _slumpRequired)
                    {
                        SettingsHelper.SaveSetting("rmcmixwizardslumprequired", value.ToString(), dc);
                        _slumpRequired = value;
                    }
                }
            }

            /// <summary>
            /// The key lowercases MinCC as "mincc".
            /// </summary>
            public bool MinCCRequired
            {
                get
                {
                    return _minCCRequired;
                }
                set
                {
                    if (value != _minCCRequired)
                    {
                        SettingsHelper.SaveSetting("rmcmixwizardminccrequired", value.ToString(), dc);
                        _minCCRequired = value;
                    }
                }
            }

            /// <summary>
            /// The key keeps the "watercem" shortening from the property name.
            /// </summary>
            public bool WaterCemRatioRequired
            {
                get
                {
                    return _waterCemRatioRequired;
                }
                set
                {
                    if (value != _waterCemRatioRequired)
                    {
                        SettingsHelper.SaveSetting("rmcmixwizardwatercemratiorequired", value.ToString(), dc);
                        _waterCemRatioRequired = value;
                    }
                }
            }

            /// <summary>
            /// Mix-type flag, starting false and saved only when the value differs.
            /// </summary>
            public bool MixTypeRequired
            {
                get
                {
                    return _mixTypeRequired;
                }
                set
                {
                    if (value != _mixTypeRequired)
                    {
                        SettingsHelper.SaveSetting("rmcmixwizardmixtyperequired", value.ToString(), dc);
                        _mixTypeRequired = value;
                    }
                }
            }

            /// <summary>
            /// Setting this flag true leaves the other nine requirement flags unchanged.
            /// </summary>
            public bool ProductSearchRequired
            {
                get
                {
                    return _productSearchRequired;
                }
                set
                {
                    if (value != _productSearchRequired)
                    {
                        SettingsHelper.SaveSetting("rmcmixwizardproductsearchrequired", value.ToString(), dc);
                        _productSearchRequired = value;
                    }
                }
            }

            /// <summary>
            /// Ten flags in all, each false at the start.
            /// </summary>
            private bool _concreteGradeRequired = false;
            private bool _aggregateTypeRequired = false;
            private bool _aggregateSizeRequired = false;
            private bool _cementTypeRequired = false;
            private bool _classRequired = false;
            private bool _slumpRequired = false;
            private bool _minCCRequired = false;
            private bool _waterCemRatioRequired = false;
            private bool _mixTypeRequired = false;
            private bool _productSearchRequired = false;
        }

        /// <summary>
        /// Options for an automatic waiting-time charge. Enabled starts false, and ChargeValue and
        /// OverMinutes start at 0 rather than null, so a fresh object reports a zero charge after
        /// zero minutes with nothing targeted.
        /// </summary>
        public partial class SkipAutoWaitingTimeObject
        {
            /// <summary>
            /// Starts false. Assigning true saves "True" under "skipwaitingtimeenabled", and the
            /// other waiting-time options keep their own values.
            /// </summary>
            public bool Enabled
            {
                get
                {
                    return _enabled;
                }
                set
                {
                    if (value != _enabled)
                    {
                        SettingsHelper.SaveSetting("skipwaitingtimeenabled", value.ToString(), dc);
                        _enabled = value;
                    }
                }
            }

            /// <summary>
            /// Starts false, so cash jobs are not excluded on a fresh object until true is
            /// assigned.
            /// </summary>
            public bool ExcludeCashJobs
            {
                get
                {
                    return _excludeCashJobs;
                }
                set
                {
                    if (value != _excludeCashJobs)
                    {
                        // Only this key uses an underscore ("skipwaitingtime_excludecashjobs").
                        // The sibling keys have none.
                        SettingsHelper.SaveSetting("skipwaitingtime_excludecashjobs", value.ToString(), dc);
                        _excludeCashJobs = value;
                    }
                }
            }

            /// <summary>
            /// The getter returns 0 on a fresh object, and returns null only after null has been
            /// assigned.
            /// </summary>
            public decimal? ChargeValue
            {
                get
                {
                    return _chargeValue;
                }
                set
                {
                    // The comparison on decimal? is lifted, so null differs from 0 and clearing a
                    // zero charge still saves. Decimal equality ignores scale: changing 2.5 to
                    // 2.50 compares equal and writes nothing.
                    if (value != _chargeValue)
                    {
                        // Decimal ToString follows the current thread culture, so 2.5 is saved as
                        // "2.5" or "2,5" depending on that culture. A null value's ToString
                        // returns an empty string, and that is what gets saved when the charge is
                        // cleared.
                        SettingsHelper.SaveSetting("skipwaitingtimechargevalue", value.ToString(), dc);
                        _chargeValue = value;
                    }
                }
            }

            /// <summary>
            /// Starts at 0 and accepts null or any int, negatives included, since no range is
            /// checked.
            /// </summary>
            public int? OverMinutes {
                get
                {
                    return _overMinutes;
                }
                set
                {
                    // Lifted comparison again. Setting null over the initial 0 counts as a change
                    // and saves an empty string, because ToString on an int? without a value
                    // returns "". Setting 0 over null saves "0".
                    if (value != _overMinutes)
                    {
                        // For example, assigning 15 over the initial 0 saves "15", and assigning
                        // 15 again writes nothing.
                        SettingsHelper.SaveSetting("skipwaitingtimeoverminutes", value.ToString(), dc);
                        _overMinutes = value;
                    }
                }
            }

            /// <summary>
            /// Starts empty. A list held as one string, such as "A,B", is compared as a whole, so
            /// reordering it to "B,A" counts as a change and is saved.
            /// </summary>
            public string TargetJobTypes
            {
                get
                {
                    return _targetJobTypes;
                }
                set
                {
                    if (value != _targetJobTypes)
                    {
                        // Saved as one string exactly as given. Nothing here splits or checks it.
                        SettingsHelper.SaveSetting("skipwaitingtimetargetjobtypes", value.ToString(), dc);
                        _targetJobTypes = value;
                    }
                }
            }

            /// <summary>
            /// Starts empty. A non-null string is required, because ToString runs before the save.
            /// </summary>
            public string ProductCode
            {
                get
                {
                    return _productCode;
                }
                set
                {
                    if (value != _productCode)
                    {
                        SettingsHelper.SaveSetting("skipwaitingtimeproductcode", value.ToString(), dc);
                        _productCode = value;
                    }
                }
            }

            /// <summary>
            /// The getter returns _unitofsale, a field whose all-lower-case name differs in casing
            /// from the property.
            /// </summary>
            public string UnitOfSale
            {
                get
                {
                    return _unitofsale;
                }
                set
                {
                    if (value != _unitofsale)
                    {
                        // The key ends in "unitcode" although the property is UnitOfSale.
                        SettingsHelper.SaveSetting("skipwaitingtimeunitcode", value.ToString(), dc);
                        _unitofsale = value;
                    }
                }
            }


            private bool _enabled = false;
            private bool _excludeCashJobs = false;
            /// <summary>
            /// Initialised to 0, not null. The getter reports a zero charge until a value is set,
            /// and assigning null later counts as a change.
            /// </summary>
            private decimal? _chargeValue = 0;
            /// <summary>
            /// Starts at 0, not null, like _chargeValue. The OverMinutes setter shows how null is
            /// then saved.
            /// </summary>
            private int? _overMinutes = 0;
            private string _targetJobTypes = "";
            private string _productCode = "";
            private string _unitofsale = "";
        }

        public partial class SkipObject
        {
            /// <summary>
            /// Skip options covering order spend, permit handling and ticket templates. They follow
            /// the same save-then-assign pattern as the payment options.
            /// </summary>
            public bool EnableOrderSpend
            {
                // The getter returns the order-spend flag as it was last assigned or initialised.
                get
                {
                    return _enableOrderSpend;
                }
                set
                {
                    // Saves under "skipenableorderspend", and only when the value changes.
                    if (value != _enableOrderSpend)
                    {
                        SettingsHelper.SaveSetting("skipenableorderspend", value.ToString(), dc);
                        _enableOrderSpend = value;
                    }
                }
            }

            /// <summary>
            /// Holds the waiting-time options as a child object whose own setters persist each
            /// value one by one.
            /// </summary>
            public SkipAutoWaitingTimeObject AutoWaitingTime
            {
                // Returns the held instance by reference. Property assignments on the returned
                // object act on that same instance and are saved through its own setters.
                get
                {
                    return _autoWaitingTime;
                }
                set
                {
                    // This is a reference comparison, because the class defines no equality
                    // operator, so only a different instance gets past it. Nothing is saved here.
                    // Replacing the instance leaves the store as it was, and only assignments to
                    // the new object's own properties reach SaveSetting. A null is accepted, and
                    // the getter then returns null.
                    if (value != _autoWaitingTime)
                    {
                        _autoWaitingTime = value;
                    }
                }
            }

            /// <summary>
            /// Any int is stored, including 0 or negatives. No range check happens here.
            /// </summary>
            public int PermitExpiringDayCount
            {
                // A day count as an int. Assigning 30 saves "30", and assigning 30 again saves
                // nothing.
                get
                {
                    return _permitExpiringDayCount;
                }
                set
                {
                    if (value != _permitExpiringDayCount)
                    {
                        SettingsHelper.SaveSetting("permitexpiringdaycount", value.ToString(), dc);
                        _permitExpiringDayCount = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "permitcheckenoughdaycover". It is separate from PermitWarnDayCover, so
            /// both can be on together.
            /// </summary>
            public bool PermitCheckEnoughDayCover
            {
                get
                {
                    return _permitCheckEnoughDayCover;
                }
                set
                {
                    if (value != _permitCheckEnoughDayCover)
                    {
                        SettingsHelper.SaveSetting("permitcheckenoughdaycover", value.ToString(), dc);
                        _permitCheckEnoughDayCover = value;
                    }
                }
            }

            /// <summary>
            /// Warn flag. Its field and key belong to it alone, so changing it leaves
            /// PermitCheckEnoughDayCover as it was.
            /// </summary>
            public bool PermitWarnDayCover
            {
                get
                {
                    return _permitWarnDayCover;
                }
                set
                {
                    if (value != _permitWarnDayCover)
                    {
                        // The key reads "permitcheckwarndaycover", close to the
                        // "permitcheckenoughdaycover" key above. Keep the two distinct when
                        // editing.
                        SettingsHelper.SaveSetting("permitcheckwarndaycover", value.ToString(), dc);
                        _permitWarnDayCover = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "permitextendusingpriceonorder" whenever the value changes.
            /// </summary>
            public bool PermitExtendUsingPriceOnOrder
            {
                get
                {
                    return _permitExtendUsingPriceOnOrder;
                }
                set
                {
                    if (value != _permitExtendUsingPriceOnOrder)
                    {
                        SettingsHelper.SaveSetting("permitextendusingpriceonorder", value.ToString(), dc);
                        _permitExtendUsingPriceOnOrder = value;
                    }
                }
            }

            /// <summary>
            /// The first of the three extend-permit button flags. Each of the three has its own
            /// field and key.
            /// </summary>
            public bool ShowExtendPermitBtn
            {
                get
                {
                    return _showExtendPermitBtn;
                }
                set
                {
                    if (value != _showExtendPermitBtn)
                    {
                        // The three extend-permit button keys share the "permitpop" prefix. Search
                        // by it to find all three.
                        SettingsHelper.SaveSetting("permitpopshowextendpermitbtn", value.ToString(), dc);
                        _showExtendPermitBtn = value;
                    }
                }
            }

            /// <summary>
            /// The second extend-permit button flag, saved under a key ending "withpaymentbtn".
            /// </summary>
            public bool ShowExtendPermitWithPaymentBtn
            {
                get
                {
                    return _showExtendPermitWithPaymentBtn;
                }
                set
                {
                    if (value != _showExtendPermitWithPaymentBtn)
                    {
                        SettingsHelper.SaveSetting("permitpopshowextendpermitwithpaymentbtn", value.ToString(), dc);
                        _showExtendPermitWithPaymentBtn = value;
                    }
                }
            }

            /// <summary>
            /// The third extend-permit flag. Its key ends "totransactionbtn".
            /// </summary>
            public bool ShowExtendPermitToTransaction
            {
                get
                {
                    // The backing field carries a "Btn" suffix that the property name drops.
                    return _showExtendPermitToTransactionBtn;
                }
                set
                {
                    if (value != _showExtendPermitToTransactionBtn)
                    {
                        SettingsHelper.SaveSetting("permitpopshowextendpermittotransactionbtn", value.ToString(), dc);
                        _showExtendPermitToTransactionBtn = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "permitshowcompletedpermits", and only when the value changes.
            /// </summary>
            public bool ShowCompletedPermits
            {
                get
                {
                    return _showCompletedPermits;
                }
                set
                {
                    if (value != _showCompletedPermits)
                    {
                        SettingsHelper.SaveSetting("permitshowcompletedpermits", value.ToString(), dc);
                        _showCompletedPermits = value;
                    }
                }
            }

            /// <summary>
            /// The key "permitshowaddressline1" keeps the digit 1 from the property name.
            /// </summary>
            public bool ShowAddressLine1
            {
                get
                {
                    return _showAddressLine1;
                }
                set
                {
                    if (value != _showAddressLine1)
                    {
                        SettingsHelper.SaveSetting("permitshowaddressline1", value.ToString(), dc);
                        _showAddressLine1 = value;
                    }
                }
            }

            /// <summary>
            /// Saved under a key beginning "permithide", the one key in this class that starts that
            /// way.
            /// </summary>
            public bool HideTakePaymentWhenTransactionExists
            {
                get
                {
                    return _hideTakePaymentWhenTransactionExists;
                }
                set
                {
                    if (value != _hideTakePaymentWhenTransactionExists)
                    {
                        SettingsHelper.SaveSetting("permithidetakepaymentwhentransactionexists", value.ToString(), dc);
                        _hideTakePaymentWhenTransactionExists = value;
                    }
                }
            }

            /// <summary>
            /// A copy-related permit flag, saved only when its value differs from the field.
            /// </summary>
            public bool AllowPermitTransferOnCopy
            {
                get
                {
                    return _allowPermitTransferOnCopy;
                }
                set
                {
                    if (value != _allowPermitTransferOnCopy)
                    {
                        // The key reads "permitallowpermittotransferoncopy", with an extra "to"
                        // that the property name lacks.
                        SettingsHelper.SaveSetting("permitallowpermittotransferoncopy", value.ToString(), dc);
                        _allowPermitTransferOnCopy = value;
                    }
                }
            }

            /// <summary>
            /// Saved as "True" or "False" under the shortened key below.
            /// </summary>
            public bool UseOrderDateAsPermitStartDate
            {
                get
                {
                    return _useOrderDateAsPermitStartDate;
                }
                set
                {
                    if (value != _useOrderDateAsPermitStartDate)
                    {
                        // The key is shortened to "permituseorderdateasstart".
                        SettingsHelper.SaveSetting("permituseorderdateasstart", value.ToString(), dc);
                        _useOrderDateAsPermitStartDate = value;
                    }
                }
            }

            /// <summary>
            /// Template selectors are plain ints saved as their digits. 0 and negative values are
            /// accepted as they are.
            /// </summary>
            public int InputTemplate
            {
                // An input template number. For example, assigning 3 saves "3", and assigning 3
                // again makes no call.
                get
                {
                    return _inputTemplate;
                }
                set
                {
                    if (value != _inputTemplate)
                    {
                        SettingsHelper.SaveSetting("skipinputtemplate", value.ToString(), dc);
                        _inputTemplate = value;
                    }
                }
            }

            /// <summary>
            /// Print-ticket template number, saved under "skipprinttickettemplate".
            /// </summary>
            public int PrintTicketTemplate
            {
                get
                {
                    return _printTicketTemplate;
                }
                set
                {
                    if (value != _printTicketTemplate)
                    {
                        SettingsHelper.SaveSetting("skipprinttickettemplate", value.ToString(), dc);
                        _printTicketTemplate = value;
                    }
                }
            }

            /// <summary>
            /// This has its own key, so setting it leaves PrintTicketTemplate and InputTemplate
            /// unchanged.
            /// </summary>
            public int EmailTicketTemplate
            {
                get
                {
                    return _emailTicketTemplate;
                }
                set
                {
                    if (value != _emailTicketTemplate)
                    {
                        SettingsHelper.SaveSetting("skipemailtickettemplate", value.ToString(), dc);
                        _emailTicketTemplate = value;
                    }
                }
            }

        }
    }
}
