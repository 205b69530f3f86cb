/*
 * Holds typed settings for products, self-billing, mapping, email and vehicles as nested partial
 * classes of AppConfig, each keeping its current value in a private backing field that starts at a
 * built-in default. Each public property's setter compares the incoming value with that field.
 * Only when they differ does it call SettingsHelper.SaveSetting with a fixed storage key, the
 * value as text and dc, and then update the field. Reads never touch the store; they return the
 * cached field, and EnableSSL alone adds a rule on top of it. EmailRules is the only property here
 * whose setter persists nothing.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Security.Cryptography.X509Certificates;
using log4net;
using System.Net.Http;
using FenbeNia;
using Zalronia.Core;

namespace FenbeNia

{
    public partial class AppConfig
    {
        public partial class ProductSettings
        {
            /// <summary>
            /// These product flags and the warning level are private with no property in this part,
            /// so nothing here reads them or saves them through SettingsHelper. Each keeps its
            /// initializer value unless other code in the partial class assigns it.
            /// </summary>
            private bool _limitToAccountPriced = false;
            private bool _limitToAccountPricedExclMaterials = false;
            private bool _limitProdToAccPricedUsingActivity = false;
            private bool _allProductsForExtraCharges = false;
            private bool _allProductsForceNAC = false;
            private int _prodStopWarnRestrictedOutlet = 0;
            /// <summary>
            /// Default captions for the six product external reference slots. The numbering 1 to 6
            /// matches the field names, and each text is used until the field is reassigned.
            /// </summary>
            private string _extRef1Name = "Product External Reference 1";
            private string _extRef2Name = "Product External Reference 2";
            private string _extRef3Name = "Product External Reference 3";
            private string _extRef4Name = "Product External Reference 4";
            private string _extRef5Name = "Product External Reference 5";
            private string _extRef6Name = "Product External Reference 6";
        }

        public partial class SelfBuildObject
        {

            /// <summary>
            /// Starts at 0 through default initialization of a long, so the first assignment of any
            /// non-zero number counts as a change and is saved.
            /// </summary>
            private long _documentNo;
            public long DocumentNo
            {
                get { return _documentNo; }
                // Persists under the key "selfbilleddocumentno" as a plain decimal string (for
                // example 1042 is saved as "1042"), then caches the number.
                set
                {
                    // Skipping an equal value avoids a store write. Assigning the current number
                    // again, for example 1042 when 1042 is cached, does nothing.
                    if (value != _documentNo)
                    {
                        // The save comes before the field update, so if SaveSetting throws,
                        // _documentNo keeps its previous value and the cache still matches what
                        // was last stored.
                        SettingsHelper.SaveSetting("selfbilleddocumentno", value.ToString(), dc);
                        _documentNo = value;
                    }
                }
            }

            /// <summary>
            /// Null means no template is chosen. Comparing two int? values with != treats null as
            /// equal to null and unequal to any number, so setting null when a number is held
            /// counts as a change.
            /// </summary>
            private int? _templateId;
            public int? TemplateId
            {
                get { return _templateId; }
                set
                {
                    if (value != _templateId)
                    {
                        // For a null int? value, ToString returns an empty string, so clearing the
                        // template saves "" under "selfbilledtemplateid" rather than failing.
                        SettingsHelper.SaveSetting("selfbilledtemplateid", value.ToString(), dc);
                        _templateId = value;
                    }
                }
            }

            /// <summary>
            /// Defaults to false. The setter saves bool.ToString output, which is "True" or
            /// "False", under "selfbilledoneinvoicepervehicle".
            /// </summary>
            private bool _sbOneInvoicePerVehicle = false;
            public bool OneInvoicePerVehicle
            {
                get { return _sbOneInvoicePerVehicle; }
                set
                {
                    if (value != _sbOneInvoicePerVehicle)
                    {
                        SettingsHelper.SaveSetting("selfbilledoneinvoicepervehicle", value.ToString(), dc);
                        _sbOneInvoicePerVehicle = value;
                    }
                }
            }

            /// <summary>
            /// Starts as an empty string, not null, so reading it before any assignment never
            /// yields null. String != compares by content, so assigning an equal string built
            /// elsewhere does not trigger a save.
            /// </summary>
            private string _defaultNominalCode = "";
            public string DefaultNominalCode
            {
                get { return _defaultNominalCode; }
                set
                {
                    if (value != _defaultNominalCode)
                    {
                        // Saved under "selfbilldefaultnominalcode", a key with no "ed" after
                        // "selfbill", unlike the other self-billing keys above.
                        SettingsHelper.SaveSetting("selfbilldefaultnominalcode", value.ToString(), dc);
                        _defaultNominalCode = value;
                    }
                }
            }
        }

        public partial class MappingObject
        {
            /// <summary>
            /// The default "6.3" stays in effect until a different string is assigned. Assigning
            /// "6.3" again leaves the store untouched because it equals the default.
            /// </summary>
            private string _version = "6.3";
            public string Version
            {
                get { return _version; }
                set
                {
                    if (value != _version)
                    {
                        // The key "mapversion" is the only link between this property and its
                        // stored value, so renaming the property is harmless but renaming the key
                        // string changes where the value is written.
                        SettingsHelper.SaveSetting("mapversion", value.ToString(), dc);
                        _version = value;
                    }
                }
            }
            /// <summary>
            /// Empty by default. Setting it to any non-empty text saves that text under "mapkey".
            /// </summary>
            private string _key = "";
            public string Key
            {
                get { return _key; }
                set
                {
                    if (value != _key)
                    {
                        SettingsHelper.SaveSetting("mapkey", value.ToString(), dc);
                        _key = value;
                    }
                }
            }
            /// <summary>
            /// The default holds two composite-format placeholders, {0} and {1}, which a caller
            /// fills in that order when building a request from this template.
            /// </summary>
            private string _streetViewUrl = "http://maps.google.com/maps?q=&layer=c&cbll={0},{1}";
            public string StreetViewUrl
            {
                get { return _streetViewUrl; }
                set
                {
                    // A replacement template is saved verbatim under "mapstreetviewurl". Nothing
                    // here checks that it still contains both placeholders.
                    if (value != _streetViewUrl)
                    {
                        SettingsHelper.SaveSetting("mapstreetviewurl", value.ToString(), dc);
                        _streetViewUrl = value;
                    }
                }
            }
            /// <summary>
            /// Empty by default and saved under "mapsearchstring" whenever it changes.
            /// </summary>
            private string _searchString = "";
            public string SearchString
            {
                get { return _searchString; }
                set
                {
                    if (value != _searchString)
                    {
                        SettingsHelper.SaveSetting("mapsearchstring", value.ToString(), dc);
                        _searchString = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to "UK". Comparison is ordinal and case-sensitive, so assigning "uk" counts
            /// as a change and is saved.
            /// </summary>
            private string _searchCountry = "UK";
            public string SearchCountry
            {
                get { return _searchCountry; }
                set
                {
                    if (value != _searchCountry)
                    {
                        SettingsHelper.SaveSetting("mapsearchcountry", value.ToString(), dc);
                        _searchCountry = value;
                    }
                }
            }
            /// <summary>
            /// This flag and AdvancedMapping below both start false. Their keys,
            /// "ordershidemaprouteonload" and "advancedmapping", have no "map" prefix, unlike the
            /// other mapping keys.
            /// </summary>
            private bool _ordersHideMapRouteOnLoad = false;
            public bool OrdersHideMapRouteOnLoad
            {
                get { return _ordersHideMapRouteOnLoad; }
                set
                {
                    if (value != _ordersHideMapRouteOnLoad)
                    {
                        SettingsHelper.SaveSetting("ordershidemaprouteonload", value.ToString(), dc);
                        _ordersHideMapRouteOnLoad = value;
                    }
                }
            }
            /// <summary>
            /// Saved under "advancedmapping" only when it changes, for example from the default
            /// false to true.
            /// </summary>
            private bool _advancedMapping = false;
            public bool AdvancedMapping
            {
                get { return _advancedMapping; }
                set
                {
                    if (value != _advancedMapping)
                    {
                        SettingsHelper.SaveSetting("advancedmapping", value.ToString(), dc);
                        _advancedMapping = value;
                    }
                }
            }
        }

        public partial class EmailObject
        {

            /// <summary>
            /// Created eagerly, so EmailRules returns an object even before anything assigns it.
            /// </summary>
            private EmailRulesObject _emailRules = new EmailRulesObject();
            public EmailRulesObject EmailRules
            {
                get { return _emailRules; }
                // Unlike every other setter here, this one never calls SaveSetting. It only swaps
                // the held object, so assigning a new rules object does not write it to the store.
                set
                {
                    if (value != _emailRules)
                    {
                        _emailRules = value;
                    }
                }
            }
            /// <summary>
            /// Host name used for outgoing mail. It is empty by default and saved under
            /// "smtpserver". EnableSSL also reads this property to decide whether to override its
            /// own flag.
            /// </summary>
            private string _smtpServer = "";
            public string SmtpServer
            {
                get { return _smtpServer; }
                set
                {
                    if (value != _smtpServer)
                    {
                        SettingsHelper.SaveSetting("smtpserver", value.ToString(), dc);
                        _smtpServer = value;
                    }
                }
            }
            /// <summary>
            /// Sender address, saved under "fromaddress". An empty default means no sender is
            /// configured until one is set.
            /// </summary>
            private string _fromAddress = "";
            public string FromAddress
            {
                get { return _fromAddress; }
                set
                {
                    if (value != _fromAddress)
                    {
                        SettingsHelper.SaveSetting("fromaddress", value.ToString(), dc);
                        _fromAddress = value;
                    }
                }
            }
            /// <summary>
            /// Display name for the sender, saved under "fromdisplayname" when it changes.
            /// </summary>
            private string _fromDisplayName = "";
            public string FromDisplayName
            {
                get { return _fromDisplayName; }
                set
                {
                    if (value != _fromDisplayName)
                    {
                        SettingsHelper.SaveSetting("fromdisplayname", value.ToString(), dc);
                        _fromDisplayName = value;
                    }
                }
            }
            /// <summary>
            /// The property name and the stored key differ: NoReply is persisted as "fromnoreply".
            /// </summary>
            private string _noReply = "";
            public string NoReply
            {
                get { return _noReply; }
                set
                {
                    if (value != _noReply)
                    {
                        SettingsHelper.SaveSetting("fromnoreply", value.ToString(), dc);
                        _noReply = value;
                    }
                }
            }

            /// <summary>
            /// On by default, unlike most job-email flags below. It is stored as
            /// "sendskipjobcreateemail", a key that does not mention the invoice part of the
            /// property name.
            /// </summary>
            private bool _sendSkipJobCreateEmail = true;
            public bool SendOnSkipJobCreateMailWithInvoice
            {
                get { return _sendSkipJobCreateEmail; }
                set
                {
                    if (value != _sendSkipJobCreateEmail)
                    {
                        SettingsHelper.SaveSetting("sendskipjobcreateemail", value.ToString(), dc);
                        _sendSkipJobCreateEmail = value;
                    }
                }
            }

            /// <summary>
            /// On by default and saved as "sendskipjobassignedemail".
            /// </summary>
            private bool _sendOnSkipJobAssigned = true;
            public bool SendOnSkipJobAssigned
            {
                get { return _sendOnSkipJobAssigned; }
                set
                {
                    if (value != _sendOnSkipJobAssigned)
                    {
                        SettingsHelper.SaveSetting("sendskipjobassignedemail", value.ToString(), dc);
                        _sendOnSkipJobAssigned = value;
                    }
                }
            }

            /// <summary>
            /// On by default. IncludeTicketOnSkipJobCancelled, which starts off, is a separate flag
            /// under its own key.
            /// </summary>
            private bool _sendOnSkipJobCancelled = true;
            public bool SendOnSkipJobCancelled
            {
                get { return _sendOnSkipJobCancelled; }
                set
                {
                    if (value != _sendOnSkipJobCancelled)
                    {
                        SettingsHelper.SaveSetting("sendskipjobcancelledemail", value.ToString(), dc);
                        _sendOnSkipJobCancelled = value;
                    }
                }
            }

            /// <summary>
            /// Off by default and stored under "includeticketonskipjobcancelledemail". Changing it
            /// does not change SendOnSkipJobCancelled.
            /// </summary>
            private bool _includeTicketOnSkipJobCancelled = false;
            public bool IncludeTicketOnSkipJobCancelled
            {
                get { return _includeTicketOnSkipJobCancelled; }
                set
                {
                    if (value != _includeTicketOnSkipJobCancelled)
                    {
                        SettingsHelper.SaveSetting("includeticketonskipjobcancelledemail", value.ToString(), dc);
                        _includeTicketOnSkipJobCancelled = value;
                    }
                }
            }

            /// <summary>
            /// The material counterpart of the skip-cancel flag, but off by default, whereas the
            /// skip flag starts on.
            /// </summary>
            private bool _sendOnMaterialJobCancelled = false;
            public bool SendOnMaterialJobCancelled
            {
                get { return _sendOnMaterialJobCancelled; }
                set
                {
                    if (value != _sendOnMaterialJobCancelled)
                    {
                        SettingsHelper.SaveSetting("sendmaterialjobcancelledemail", value.ToString(), dc);
                        _sendOnMaterialJobCancelled = value;
                    }
                }
            }

            /// <summary>
            /// Off by default. Its key "sendmaterialjobcreateemailwithinvoice" keeps the invoice
            /// wording, unlike the skip version's key.
            /// </summary>
            private bool _sendMaterialJobCreateEmailWithInvoice = false;
            public bool SendOnMaterialJobCreateMailWithInvoice
            {
                get { return _sendMaterialJobCreateEmailWithInvoice; }
                set
                {
                    if (value != _sendMaterialJobCreateEmailWithInvoice)
                    {
                        SettingsHelper.SaveSetting("sendmaterialjobcreateemailwithinvoice", value.ToString(), dc);
                        _sendMaterialJobCreateEmailWithInvoice = value;
                    }
                }
            }

            /// <summary>
            /// On by default and saved as "sendmailskipordercreated". The material and RMC order
            /// flags below use "sendemail" in their keys instead.
            /// </summary>
            private bool _sendEmailSkipOrderCreated = true;
            public bool SendMailOnSkipOrderCreated
            {
                get { return _sendEmailSkipOrderCreated; }
                set
                {
                    if (value != _sendEmailSkipOrderCreated)
                    {
                        SettingsHelper.SaveSetting("sendmailskipordercreated", value.ToString(), dc);
                        _sendEmailSkipOrderCreated = value;
                    }
                }
            }

            /// <summary>
            /// On by default, as are the other two order-created flags.
            /// </summary>
            private bool _sendEmailMaterialOrderCreated = true;
            public bool SendMailOnMaterialOrderCreated
            {
                get { return _sendEmailMaterialOrderCreated; }
                set
                {
                    if (value != _sendEmailMaterialOrderCreated)
                    {
                        SettingsHelper.SaveSetting("sendemailmaterialordercreated", value.ToString(), dc);
                        _sendEmailMaterialOrderCreated = value;
                    }
                }
            }

            /// <summary>
            /// On by default. The subject and body below hold the text for this message and are
            /// saved separately.
            /// </summary>
            private bool _sendEmailRMCOrderCreated = true;

            public bool SendMailOnRMCOrderCreated
            {
                get { return _sendEmailRMCOrderCreated; }
                set
                {
                    if (value != _sendEmailRMCOrderCreated)
                    {
                        SettingsHelper.SaveSetting("sendemailrmcordercreated", value.ToString(), dc);
                        _sendEmailRMCOrderCreated = value;
                    }
                }
            }

            /// <summary>
            /// Empty until configured and saved under "rmcordercreatedsubject".
            /// </summary>
            private string _RMCOrderCreatedSubject = "";

            public string RMCOrderCreatedSubject
            {
                get { return _RMCOrderCreatedSubject; }
                set
                {
                    if (value != _RMCOrderCreatedSubject)
                    {
                        SettingsHelper.SaveSetting("rmcordercreatedsubject", value.ToString(), dc);
                        _RMCOrderCreatedSubject = value;
                    }
                }
            }

            /// <summary>
            /// The property says EmailBody but the key is "rmcordercreatedbody".
            /// </summary>
            private string _RMCOrderCreatedEmailBody = "";

            public string RMCOrderCreatedEmailBody
            {
                get { return _RMCOrderCreatedEmailBody; }
                set
                {
                    if (value != _RMCOrderCreatedEmailBody)
                    {
                        SettingsHelper.SaveSetting("rmcordercreatedbody", value.ToString(), dc);
                        _RMCOrderCreatedEmailBody = value;
                    }
                }
            }

            /// <summary>
            /// Off by default and saved as "sendmailonjobhandheldcomplete". The material and RMC
            /// variants below are separate flags.
            /// </summary>
            private bool _SendMailOnJobHandheldComplete = false;
            public bool SendMailOnJobHandheldComplete
            {
                get { return _SendMailOnJobHandheldComplete; }
                set
                {
                    if (value != _SendMailOnJobHandheldComplete)
                    {
                        SettingsHelper.SaveSetting("sendmailonjobhandheldcomplete", value.ToString(), dc);
                        _SendMailOnJobHandheldComplete = value;
                    }
                }
            }

            /// <summary>
            /// Off by default. It changes independently of SendMailOnJobHandheldComplete because
            /// each has its own field and key.
            /// </summary>
            private bool _SendMailOnMaterialJobHandheldComplete = false;
            public bool SendMailOnMaterialJobHandheldComplete
            {
                get { return _SendMailOnMaterialJobHandheldComplete; }
                set
                {
                    if (value != _SendMailOnMaterialJobHandheldComplete)
                    {
                        SettingsHelper.SaveSetting("sendmailonmaterialjobhandheldcomplete", value.ToString(), dc);
                        _SendMailOnMaterialJobHandheldComplete = value;
                    }
                }
            }

            /// <summary>
            /// Off by default and saved under "sendmailjobcreated". The material and RMC
            /// job-created flags further down use different keys and fields.
            /// </summary>
            private bool _sendEmailJobCreated = false;
            public bool SendMailOnJobCreated
            {
                get { return _sendEmailJobCreated; }
                set
                {
                    if (value != _sendEmailJobCreated)
                    {
                        SettingsHelper.SaveSetting("sendmailjobcreated", value.ToString(), dc);
                        _sendEmailJobCreated = value;
                    }
                }
            }

            /// <summary>
            /// Field and key both say "subject", but the property name ends in EmailSubject.
            /// </summary>
            private string _RMCJobCreatedSubject = "";

            public string RMCJobCreatedEmailSubject
            {
                get { return _RMCJobCreatedSubject; }
                set
                {
                    if (value != _RMCJobCreatedSubject)
                    {
                        SettingsHelper.SaveSetting("rmcjobcreatedsubject", value.ToString(), dc);
                        _RMCJobCreatedSubject = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "rmcjobcreatedbody" whenever the body text changes.
            /// </summary>
            private string _RMCJobCreatedEmailBody = "";

            public string RMCJobCreatedEmailBody
            {
                get { return _RMCJobCreatedEmailBody; }
                set
                {
                    if (value != _RMCJobCreatedEmailBody)
                    {
                        SettingsHelper.SaveSetting("rmcjobcreatedbody", value.ToString(), dc);
                        _RMCJobCreatedEmailBody = value;
                    }
                }
            }

            /// <summary>
            /// Separate from the single-job body above and saved under
            /// "rmcjobcreatedmulticontentsbody", so editing one leaves the other unchanged.
            /// </summary>
            private string _RMCJobCreatedMultiEmailContents = "";

            public string RMCJobCreatedMultiEmailContents
            {
                get { return _RMCJobCreatedMultiEmailContents; }
                set
                {
                    if (value != _RMCJobCreatedMultiEmailContents)
                    {
                        SettingsHelper.SaveSetting("rmcjobcreatedmulticontentsbody", value.ToString(), dc);
                        _RMCJobCreatedMultiEmailContents = value;
                    }
                }
            }

            /// <summary>
            /// Off by default. It works with the subject, body and attach-ticket settings that
            /// follow, each persisted under its own key.
            /// </summary>
            private bool _sendEmailRMCJobHandheldComplete = false;

            public bool SendMailOnRMCJobHandheldComplete
            {
                get { return _sendEmailRMCJobHandheldComplete; }
                set
                {
                    if (value != _sendEmailRMCJobHandheldComplete)
                    {
                        SettingsHelper.SaveSetting("sendmailrmcjobhandheldcomplete", value.ToString(), dc);
                        _sendEmailRMCJobHandheldComplete = value;
                    }
                }
            }

            /// <summary>
            /// Saved as "rmcjobhandheldcompletesubject" when it changes.
            /// </summary>
            private string _RMCJobHandheldCompleteEmailSubject = "";

            public string RMCJobHandheldCompleteEmailSubject
            {
                get { return _RMCJobHandheldCompleteEmailSubject; }
                set
                {
                    if (value != _RMCJobHandheldCompleteEmailSubject)
                    {
                        SettingsHelper.SaveSetting("rmcjobhandheldcompletesubject", value.ToString(), dc);
                        _RMCJobHandheldCompleteEmailSubject = value;
                    }
                }
            }

            /// <summary>
            /// Saved as "rmcjobhandheldcompletebody" when it changes.
            /// </summary>
            private string _RMCJobHandheldCompleteEmailBody = "";

            public string RMCJobHandheldCompleteEmailBody
            {
                get { return _RMCJobHandheldCompleteEmailBody; }
                set
                {
                    if (value != _RMCJobHandheldCompleteEmailBody)
                    {
                        SettingsHelper.SaveSetting("rmcjobhandheldcompletebody", value.ToString(), dc);
                        _RMCJobHandheldCompleteEmailBody = value;
                    }
                }
            }

            /// <summary>
            /// Off by default and stored under "rmcjobhandheldcompleteattachticket". It is
            /// independent of the send flag above.
            /// </summary>
            private bool _RMCJobHandheldCompleteAttachTicket = false;

            public bool RMCJobHandheldCompleteAttachTicket
            {
                get { return _RMCJobHandheldCompleteAttachTicket; }
                set
                {
                    if (value != _RMCJobHandheldCompleteAttachTicket)
                    {
                        SettingsHelper.SaveSetting("rmcjobhandheldcompleteattachticket", value.ToString(), dc);
                        _RMCJobHandheldCompleteAttachTicket = value;
                    }
                }
            }

            /// <summary>
            /// Off by default. It differs from the handheld-complete flag above and keeps its own
            /// subject and body settings under keys ending in "emailsubject" and "emailbody".
            /// </summary>
            private bool _sendMailOnRMCJobComplete = false;

            public bool SendMailOnRMCJobComplete
            {
                get { return _sendMailOnRMCJobComplete; }
                set
                {
                    if (value != _sendMailOnRMCJobComplete)
                    {
                        SettingsHelper.SaveSetting("sendmailonrmcjobcomplete", value.ToString(), dc);
                        _sendMailOnRMCJobComplete = value;
                    }
                }
            }

            /// <summary>
            /// Stored under "rmcjobcompleteemailsubject".
            /// </summary>
            private string _RMCJobCompleteEmailSubject = "";

            public string RMCJobCompleteEmailSubject
            {
                get { return _RMCJobCompleteEmailSubject; }
                set
                {
                    if (value != _RMCJobCompleteEmailSubject)
                    {
                        SettingsHelper.SaveSetting("rmcjobcompleteemailsubject", value.ToString(), dc);
                        _RMCJobCompleteEmailSubject = value;
                    }
                }
            }

            /// <summary>
            /// Stored under "rmcjobcompleteemailbody".
            /// </summary>
            private string _RMCJobCompleteEmailBody = "";

            public string RMCJobCompleteEmailBody
            {
                get { return _RMCJobCompleteEmailBody; }
                set
                {
                    if (value != _RMCJobCompleteEmailBody)
                    {
                        SettingsHelper.SaveSetting("rmcjobcompleteemailbody", value.ToString(), dc);
                        _RMCJobCompleteEmailBody = value;
                    }
                }
            }

            /// <summary>
            /// Off by default and saved as "sendmailonrmcjobonroute". It is separate from the skip
            /// and material on-route flags further down, which share one subject and body pair.
            /// </summary>
            private bool _SendMailOnRMCJobOnRoute = false;

            public bool SendMailOnRMCJobOnRoute
            {
                get { return _SendMailOnRMCJobOnRoute; }
                set
                {
                    if (value != _SendMailOnRMCJobOnRoute)
                    {
                        SettingsHelper.SaveSetting("sendmailonrmcjobonroute", value.ToString(), dc);
                        _SendMailOnRMCJobOnRoute = value;
                    }
                }
            }

            /// <summary>
            /// Subject text for the RMC on-route message, kept apart from
            /// JobHandheldOnRouteEmailSubject.
            /// </summary>
            private string _RMCJobOnRouteEmailSubject = "";

            public string RMCJobOnRouteEmailSubject
            {
                get { return _RMCJobOnRouteEmailSubject; }
                set
                {
                    if (value != _RMCJobOnRouteEmailSubject)
                    {
                        SettingsHelper.SaveSetting("rmcjobonrouteemailsubject", value.ToString(), dc);
                        _RMCJobOnRouteEmailSubject = value;
                    }
                }
            }

            /// <summary>
            /// Body text for the RMC on-route message, saved under "rmcjobonrouteemailbody".
            /// </summary>
            private string _RMCJobOnRouteEmailBody = "";

            public string RMCJobOnRouteEmailBody
            {
                get { return _RMCJobOnRouteEmailBody; }
                set
                {
                    if (value != _RMCJobOnRouteEmailBody)
                    {
                        SettingsHelper.SaveSetting("rmcjobonrouteemailbody", value.ToString(), dc);
                        _RMCJobOnRouteEmailBody = value;
                    }
                }
            }

            /// <summary>
            /// Off by default. The one-line setter follows the same compare, save, then assign
            /// order as the longer setters.
            /// </summary>
            private bool _skipJobNoMovementEmailEnabled = false;
            public bool SkipJobNoMovementEmailEnabled
            {
                get { return _skipJobNoMovementEmailEnabled; }
                set { if (value != _skipJobNoMovementEmailEnabled) { SettingsHelper.SaveSetting("skipjobnomovementemailenabled", value.ToString(), dc); _skipJobNoMovementEmailEnabled = value; } }
            }

            /// <summary>
            /// Off by default. The site-contact variant below is a separate flag, so both can be on
            /// at once.
            /// </summary>
            private bool _sendMailWithTicketOnSkipJobComplete = false;
            public bool SendMailWithTicketOnSkipJobComplete
            {
                get { return _sendMailWithTicketOnSkipJobComplete; }
                set
                {
                    if (value != _sendMailWithTicketOnSkipJobComplete)
                    {
                        SettingsHelper.SaveSetting("sendmailticketonskipjobcomplete", value.ToString(), dc);
                        _sendMailWithTicketOnSkipJobComplete = value;
                    }
                }
            }

            /// <summary>
            /// Off by default and stored under "sendmailtositecontactticketonskipjobcomplete".
            /// </summary>
            private bool _sendMailToSiteContactWithTicketOnSkipJobComplete = false;
            public bool SendMailToSiteContactWithTicketOnSkipJobComplete
            {
                get { return _sendMailToSiteContactWithTicketOnSkipJobComplete; }
                set
                {
                    if (value != _sendMailToSiteContactWithTicketOnSkipJobComplete)
                    {
                        SettingsHelper.SaveSetting("sendmailtositecontactticketonskipjobcomplete", value.ToString(), dc);
                        _sendMailToSiteContactWithTicketOnSkipJobComplete = value;
                    }
                }
            }

            /// <summary>
            /// This skip flag and the material flag below each have their own key, but both appear
            /// next to the single shared on-route subject and body that follow.
            /// </summary>
            private bool _skipJobHandheldOnRouteEmailEnabled = false;
            public bool SkipJobHandheldOnRouteEmailEnabled
            {
                get { return _skipJobHandheldOnRouteEmailEnabled; }
                set { if (value != _skipJobHandheldOnRouteEmailEnabled) { SettingsHelper.SaveSetting("skipjobhandheldonrouteemailenabled", value.ToString(), dc); _skipJobHandheldOnRouteEmailEnabled = value; } }
            }

            /// <summary>
            /// Off by default and saved under "materialjobhandheldonrouteemailenabled".
            /// </summary>
            private bool _materialJobHandheldOnRouteEmailEnabled = false;
            public bool MaterialJobHandheldOnRouteEmailEnabled
            {
                get { return _materialJobHandheldOnRouteEmailEnabled; }
                set { if (value != _materialJobHandheldOnRouteEmailEnabled) { SettingsHelper.SaveSetting("materialjobhandheldonrouteemailenabled", value.ToString(), dc); _materialJobHandheldOnRouteEmailEnabled = value; } }
            }

            /// <summary>
            /// One subject for handheld on-route mail. No skip or material variant is defined here.
            /// </summary>
            private string _jobHandheldOnRouteEmailSubject = "";
            public string JobHandheldOnRouteEmailSubject
            {
                get { return _jobHandheldOnRouteEmailSubject; }
                set
                {
                    if (value != _jobHandheldOnRouteEmailSubject)
                    {
                        SettingsHelper.SaveSetting("jobhandheldonrouteemailsubject", value.ToString(), dc);
                        _jobHandheldOnRouteEmailSubject = value;
                    }
                }
            }

            /// <summary>
            /// Body paired with the on-route subject above and saved under
            /// "jobhandheldonrouteemailbody".
            /// </summary>
            private string _jobHandheldOnRouteEmailBody = "";
            public string JobHandheldOnRouteEmailBody
            {
                get { return _jobHandheldOnRouteEmailBody; }
                set
                {
                    if (value != _jobHandheldOnRouteEmailBody)
                    {
                        SettingsHelper.SaveSetting("jobhandheldonrouteemailbody", value.ToString(), dc);
                        _jobHandheldOnRouteEmailBody = value;
                    }
                }
            }

            /// <summary>
            /// Shared subject for the mobile-cancelled messages. The enable flags for skip and
            /// material jobs follow the body below.
            /// </summary>
            private string _jobMobileCancelledEmailSubject = "";
            public string JobMobileCancelledEmailSubject
            {
                get
                {
                    return _jobMobileCancelledEmailSubject;
                }
                set
                {
                    if (value != _jobMobileCancelledEmailSubject)
                    {
                        SettingsHelper.SaveSetting("jobmobilecancelledemailsubject", value.ToString(), dc);
                        _jobMobileCancelledEmailSubject = value;
                    }
                }
            }

            /// <summary>
            /// Body paired with the mobile-cancelled subject and saved under
            /// "jobmobilecancelledemailbody".
            /// </summary>
            private string _jobMobileCancelledEmailBody = "";
            public string JobMobileCancelledEmailBody
            {
                get { return _jobMobileCancelledEmailBody; }
                set
                {
                    if (value != _jobMobileCancelledEmailBody)
                    {
                        SettingsHelper.SaveSetting("jobmobilecancelledemailbody", value.ToString(), dc);
                        _jobMobileCancelledEmailBody = value;
                    }
                }
            }

            /// <summary>
            /// Off by default. Like the material flag below, it is written as a one-line setter
            /// with the same behaviour as the others.
            /// </summary>
            private bool _skipJobMobileCancelledEmailEnabled = false;
            public bool SkipJobMobileCancelledEmailEnabled
            {
                get { return _skipJobMobileCancelledEmailEnabled; }
                set { if (value != _skipJobMobileCancelledEmailEnabled) { SettingsHelper.SaveSetting("skipjobmobilecancelledemailenabled", value.ToString(), dc); _skipJobMobileCancelledEmailEnabled = value; } }
            }

            /// <summary>
            /// Off by default and saved under "materialjobmobilecancelledemailenabled".
            /// </summary>
            private bool _materialJobMobileCancelledEmailEnabled = false;
            public bool MaterialJobMobileCancelledEmailEnabled
            {
                get { return _materialJobMobileCancelledEmailEnabled; }
                set { if (value != _materialJobMobileCancelledEmailEnabled) { SettingsHelper.SaveSetting("materialjobmobilecancelledemailenabled", value.ToString(), dc); _materialJobMobileCancelledEmailEnabled = value; } }
            }

            /// <summary>
            /// Off by default. Its key "sendemailmaterialjobcreated" differs in form from
            /// "sendmailjobcreated" used by SendMailOnJobCreated.
            /// </summary>
            private bool _sendEmailMaterialJobCreated = false;
            public bool SendMailOnMaterialJobCreated
            {
                get { return _sendEmailMaterialJobCreated; }
                set
                {
                    if (value != _sendEmailMaterialJobCreated)
                    {
                        SettingsHelper.SaveSetting("sendemailmaterialjobcreated", value.ToString(), dc);
                        _sendEmailMaterialJobCreated = value;
                    }
                }
            }
            /// <summary>
            /// Off by default and saved as "sendemailrmcjobcreated". It is independent of
            /// SendMailOnRMCOrderCreated, which starts on.
            /// </summary>
            private bool _sendEmailRMCJobCreated = false;
            public bool SendMailOnRMCJobCreated
            {
                get { return _sendEmailRMCJobCreated; }
                set
                {
                    if (value != _sendEmailRMCJobCreated)
                    {
                        SettingsHelper.SaveSetting("sendemailrmcjobcreated", value.ToString(), dc);
                        _sendEmailRMCJobCreated = value;
                    }
                }
            }

            /// <summary>
            /// Material counterpart of SendMailWithTicketOnSkipJobComplete, stored as
            /// "sendmailticketonmaterialjobcomplete".
            /// </summary>
            private bool _sendMailWithTicketOnMaterialJobComplete = false;
            public bool SendMailWithTicketOnMaterialJobComplete
            {
                get { return _sendMailWithTicketOnMaterialJobComplete; }
                set
                {
                    if (value != _sendMailWithTicketOnMaterialJobComplete)
                    {
                        SettingsHelper.SaveSetting("sendmailticketonmaterialjobcomplete", value.ToString(), dc);
                        _sendMailWithTicketOnMaterialJobComplete = value;
                    }
                }
            }

            /// <summary>
            /// Off by default and saved under "sendweighbridgetobetestedemail".
            /// </summary>
            private bool _sendWeighbridgeToBeTestedEmail = false;
            public bool SendWeighbridgeToBeTestedEmail
            {
                get { return _sendWeighbridgeToBeTestedEmail; }
                set
                {
                    if (value != _sendWeighbridgeToBeTestedEmail)
                    {
                        SettingsHelper.SaveSetting("sendweighbridgetobetestedemail", value.ToString(), dc);
                        _sendWeighbridgeToBeTestedEmail = value;
                    }
                }
            }

            /// <summary>
            /// Off by default and saved under "sendjobreceived".
            /// </summary>
            private bool _sendJobReceived = false;
            public bool SendJobReceived
            {
                get { return _sendJobReceived; }
                set
                {
                    if (value != _sendJobReceived)
                    {
                        SettingsHelper.SaveSetting("sendjobreceived", value.ToString(), dc);
                        _sendJobReceived = value;
                    }
                }
            }

            /// <summary>
            /// Off by default. The subject and content below are saved separately, so editing them
            /// does not switch this flag on.
            /// </summary>
            private bool _sendJobCancelledEmail = false;
            public bool SendJobCancelledEmail
            {
                get { return _sendJobCancelledEmail; }
                set
                {
                    if (value != _sendJobCancelledEmail)
                    {
                        SettingsHelper.SaveSetting("sendjobcancelledemail", value.ToString(), dc);
                        _sendJobCancelledEmail = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "jobcancelledemailsubject".
            /// </summary>
            private string _jobCancelledEmailSubject = "";
            public string JobCancelledEmailSubject
            {
                get { return _jobCancelledEmailSubject; }
                set
                {
                    if (value != _jobCancelledEmailSubject)
                    {
                        SettingsHelper.SaveSetting("jobcancelledemailsubject", value.ToString(), dc);
                        _jobCancelledEmailSubject = value;
                    }
                }
            }

            /// <summary>
            /// The body is called Content here, and its key is "jobcancelledemailcontent".
            /// </summary>
            private string _jobCancelledEmailContent = "";
            public string JobCancelledEmailContent
            {
                get { return _jobCancelledEmailContent; }
                set
                {
                    if (value != _jobCancelledEmailContent)
                    {
                        SettingsHelper.SaveSetting("jobcancelledemailcontent", value.ToString(), dc);
                        _jobCancelledEmailContent = value;
                    }
                }
            }

            /// <summary>
            /// The property is ReportContent, but the value lives under
            /// "reportemailgenerictemplate".
            /// </summary>
            private string _reportContent = "";
            public string ReportContent
            {
                get { return _reportContent; }
                set
                {
                    if (value != _reportContent)
                    {
                        SettingsHelper.SaveSetting("reportemailgenerictemplate", value.ToString(), dc);
                        _reportContent = value;
                    }
                }
            }

            /// <summary>
            /// The key used below starts with an underscore, "_jobcompletionemailgenerictemplate",
            /// and reading the stored value back needs that exact spelling.
            /// </summary>
            private string _jobCompletionEmailContent = "";
            public string JobCompletionEmailContent
            {
                get { return _jobCompletionEmailContent; }
                set
                {
                    if (value != _jobCompletionEmailContent)
                    {
                        SettingsHelper.SaveSetting("_jobcompletionemailgenerictemplate", value.ToString(), dc);
                        _jobCompletionEmailContent = value;
                    }
                }
            }

            /// <summary>
            /// Saved under "jobcompletionemailsubject", a key with no leading underscore, unlike
            /// the content key above.
            /// </summary>
            private string _jobCompletionEmailSubject = "";
            public string JobCompletionEmailSubject
            {
                get { return _jobCompletionEmailSubject; }
                set
                {
                    if (value != _jobCompletionEmailSubject)
                    {
                        SettingsHelper.SaveSetting("jobcompletionemailsubject", value.ToString(), dc);
                        _jobCompletionEmailSubject = value;
                    }
                }
            }

            /// <summary>
            /// Empty by default and saved as "smtpusername" when it changes.
            /// </summary>
            private string _smtpUsername = "";
            public string SmtpUsername
            {
                get { return _smtpUsername; }
                set
                {
                    if (value != _smtpUsername)
                    {
                        SettingsHelper.SaveSetting("smtpusername", value.ToString(), dc);
                        _smtpUsername = value;
                    }
                }
            }
            /// <summary>
            /// Saved as "smtppassword" through the same SaveSetting call the other settings use.
            /// </summary>
            private string _smtpPassword = "";
            public string SmtpPassword
            {
                get { return _smtpPassword; }
                set
                {
                    if (value != _smtpPassword)
                    {
                        SettingsHelper.SaveSetting("smtppassword", value.ToString(), dc);
                        _smtpPassword = value;
                    }
                }
            }
            /// <summary>
            /// Empty by default and saved under "smtpclientdomain".
            /// </summary>
            private string _smtpClientDomain = "";
            public string SmtpClientDomain
            {
                get { return _smtpClientDomain; }
                set
                {
                    if (value != _smtpClientDomain)
                    {
                        SettingsHelper.SaveSetting("smtpclientdomain", value.ToString(), dc);
                        _smtpClientDomain = value;
                    }
                }
            }
            /// <summary>
            /// Off by default. The key "dontuseuseremailonsupportfromaddress" ends in "address",
            /// which the property name leaves out.
            /// </summary>
            private bool _dontUseUserEmailOnSupportFrom = false;
            public bool DontUseUserEmailOnSupportFrom
            {
                get { return _dontUseUserEmailOnSupportFrom; }
                set
                {
                    if (value != _dontUseUserEmailOnSupportFrom)
                    {
                        SettingsHelper.SaveSetting("dontuseuseremailonsupportfromaddress", value.ToString(), dc);
                        _dontUseUserEmailOnSupportFrom = value;
                    }
                }
            }
            /// <summary>
            /// The stored flag, which is false by default. The getter can report true even when
            /// this field is false.
            /// </summary>
            private bool _enableSSL = false;
            public bool EnableSSL
            {
                get {
                    // When MailHelper.GetSmtp maps the configured server to "smtp.office365.com",
                    // SSL is reported as on regardless of the stored flag. For example, with
                    // _enableSSL false and that server, the getter returns true.
                    if (MailHelper.GetSmtp(SmtpServer) == "smtp.office365.com")
                    {
                        return true;
                    }

                    // For any other server, or an empty SmtpServer that does not map to that host,
                    // the stored flag is returned unchanged.
                    return _enableSSL;
                }
                // The setter compares against the raw field, not the getter. In the example above,
                // assigning false while the getter shows true is a no-op, because the field is
                // already false.
                set
                {
                    if (value != _enableSSL)
                    {
                        SettingsHelper.SaveSetting("emailenablessl", value.ToString(), dc);
                        _enableSSL = value;
                    }
                }
            }
            /// <summary>
            /// Saved under "emailsecurityon", a key that shares no wording with the property name
            /// EnableTSL.
            /// </summary>
            private bool _enableTSL = false;
            public bool EnableTSL
            {
                get { return _enableTSL; }
                set
                {
                    if (value != _enableTSL)
                    {
                        SettingsHelper.SaveSetting("emailsecurityon", value.ToString(), dc);
                        _enableTSL = value;
                    }
                }
            }
            /// <summary>
            /// Null by default. Like TemplateId, clearing it to null saves an empty string, because
            /// ToString on a null int? returns "".
            /// </summary>
            private int? _timeOut = null;
            public int? TimeOut
            {
                get { return _timeOut; }
                set
                {
                    if (value != _timeOut)
                    {
                        // A number such as 30 is saved as "30" under "emailtimeout". The unit is
                        // not set here.
                        SettingsHelper.SaveSetting("emailtimeout", value.ToString(), dc);
                        _timeOut = value;
                    }
                }
            }
            /// <summary>
            /// The field has no initializer, so it starts null, unlike the other text settings
            /// here, which start empty. Assigning null while it is still null is equal and skips
            /// the save.
            /// </summary>
            private string _UserAddedEmailSubject;
            public string UserAddedEmailSubject
            {
                get { return _UserAddedEmailSubject; }
                set
                {
                    if (value != _UserAddedEmailSubject)
                    {
                        // The key is written in mixed case, "UserAddedEmailSubject", rather than
                        // the lower case used elsewhere, and is passed to SaveSetting as spelled.
                        SettingsHelper.SaveSetting("UserAddedEmailSubject", value.ToString(), dc);
                        _UserAddedEmailSubject = value;
                    }
                }
            }
            /// <summary>
            /// Also starts null. It is saved under "UserAddedEmailBody" once a different value is
            /// assigned.
            /// </summary>
            private string _UserAddedEmailBody;
            public string UserAddedEmailBody
            {
                get { return _UserAddedEmailBody; }
                set
                {
                    if (value != _UserAddedEmailBody)
                    {
                        SettingsHelper.SaveSetting("UserAddedEmailBody", value.ToString(), dc);
                        _UserAddedEmailBody = value;
                    }
                }
            }
        }

        public partial class VehicleObject
        {
            /// <summary>
            /// Starts false by default initialization, since it has no initializer.
            /// </summary>
            private bool _popSearchShowInternalOnly;
            public bool PopSearchShowInternalOnly
            {
                get { return _popSearchShowInternalOnly; }
                set
                {
                    if (value != _popSearchShowInternalOnly)
                    {
                        // Saved under "vehiclepopsearchshowinternalonly" only when the flag
                        // actually changes.
                        SettingsHelper.SaveSetting("vehiclepopsearchshowinternalonly", value.ToString(), dc);
                        _popSearchShowInternalOnly = value;
                    }
                }
            }

        }

    }

}
