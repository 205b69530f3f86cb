/*
 * Holds texting settings and operations-screen settings as properties, each kept in a private
 * field and written out through SettingsHelper.SaveSetting when it changes. Each getter only
 * returns its field. Each setter compares the incoming value with that field. Only when they
 * differ does it call SaveSetting with a fixed lower-case key, the value's ToString() text and
 * AppConfig.dc, and then store the value. Because the save comes before the assignment, an
 * exception thrown by SaveSetting leaves the field holding its old value. Assigning the value a
 * property already holds does nothing at all, so repeated assignments cause no extra writes.
 */
using System.Data.SqlClient;
using System.IO.Ports;
using System.Net.Http;

using log4net;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class TextingObject
        {
            /// <summary>
            /// Every flag in this block starts false, so each one reads as off until something
            /// assigns it.
            /// </summary>
            private bool _enable = false;
            private bool _sendOnOrderCreated = false;
            private bool _sendOnJobCreated = false;
            private bool _sendOnJobMobileComplete = false;
            private bool _sendOnJobAssigned = false;
            private bool _sendOnJobComplete = false;
            /// <summary>
            /// Like the two flags above it, this backs a property below whose setter persists any
            /// change, so its false default is only what the getter returns before the first
            /// assignment.
            /// </summary>
            private bool _sendOnJobHandheldOnRoute = false;

            /// <summary>
            /// The provider starts as SmsBroadcast, and SMSType returns that until a different
            /// provider is assigned.
            /// </summary>
            private SMSProviderType _SMSProviderType = SMSProviderType.SmsBroadcast;
            /// <summary>
            /// These four strings start empty rather than null. Assigning any non-empty text
            /// therefore counts as a change and triggers a save, while assigning "" again does not.
            /// </summary>
            private string _url = "";
            private string _username = "";
            private string _password = "";
            private string _msgFrom = "";

            /// <summary>
            /// Worked example: the flag starts false. Setting it to true calls
            /// SaveSetting("textingservicesendonjobassigned", "True", AppConfig.dc) and then stores
            /// true. Setting true a second time fails the inequality test, so nothing is written.
            /// </summary>
            public bool SendOnJobAssigned
            {
                get
                {
                    return _sendOnJobAssigned;
                }
                set
                {
                    // The inequality guard is what keeps unchanged assignments from reaching
                    // SaveSetting. If it were removed, every assignment would write, even when the
                    // value is the same.
                    if (value != _sendOnJobAssigned)
                    {
                        // The save happens before the field update on purpose. If SaveSetting
                        // throws, the exception leaves _sendOnJobAssigned unchanged, so the getter
                        // never reports a value that was not written.
                        SettingsHelper.SaveSetting("textingservicesendonjobassigned", value.ToString(), AppConfig.dc);
                        _sendOnJobAssigned = value;
                    }
                }
            }

            /// <summary>
            /// The text written for a bool is its ToString() form, either "True" or "False",
            /// capitalised exactly that way. So "textingservicesendonjobcomplete" receives one of
            /// those two strings.
            /// </summary>
            public bool SendOnJobComplete
            {
                get
                {
                    return _sendOnJobComplete;
                }
                set
                {
                    // Bool equality means only a real flip from false to true, or true to false,
                    // gets past this test.
                    if (value != _sendOnJobComplete)
                    {
                        SettingsHelper.SaveSetting("textingservicesendonjobcomplete", value.ToString(), AppConfig.dc);
                        _sendOnJobComplete = value;
                    }
                }
            }

            /// <summary>
            /// Flag that is persisted under "textingservicesendonjobhandheldonroute". The getter
            /// and setter pair follows the same change-then-save pattern as the two flags above.
            /// </summary>
            public bool SendOnJobHandheldOnRoute
            {
                get
                {
                    return _sendOnJobHandheldOnRoute;
                }
                set
                {
                    if (value != _sendOnJobHandheldOnRoute)
                    {
                        SettingsHelper.SaveSetting("textingservicesendonjobhandheldonroute", value.ToString(), AppConfig.dc);
                        _sendOnJobHandheldOnRoute = value;
                    }
                }
            }

            /// <summary>
            /// Provider selection. ToString() on the enum writes the member name, so the default is
            /// saved as "SmsBroadcast". A value cast from an integer that matches no named member
            /// would be written as its digits instead.
            /// </summary>
            public SMSProviderType SMSType
            {
                get
                {
                    return _SMSProviderType;
                }
                set
                {
                    // Enum inequality compares the underlying numeric values. Two names that share
                    // a number would therefore count as equal, and switching between them would
                    // not be saved.
                    if (value != _SMSProviderType)
                    {
                        SettingsHelper.SaveSetting("smsprovidertype", value.ToString(), AppConfig.dc);
                        _SMSProviderType = value;
                    }
                }
            }

            /// <summary>
            /// Texting service URL, persisted under "textingserviceurl". The setter does no format
            /// check, so any text, including an empty string, is stored and written unchanged.
            /// </summary>
            public string Url
            {
                get
                {
                    return _url;
                }

                set
                {
                    // Edge case: because _url starts as "", assigning null passes this test. The
                    // call to value.ToString() then throws NullReferenceException before
                    // SaveSetting runs, so nothing is saved and the field keeps its old value.
                    if (value != _url)
                    {
                        // On a string, ToString() returns that same string, so the exact text
                        // assigned is what goes to SaveSetting.
                        SettingsHelper.SaveSetting("textingserviceurl", value.ToString(), AppConfig.dc);
                        _url = value;
                    }
                }
            }

            /// <summary>
            /// User name for the texting service, saved under "textingserviceuser". Comparison is
            /// ordinal and case-sensitive, so "Admin" and "admin" count as different and each
            /// change is written.
            /// </summary>
            public string Username
            {
                get
                {
                    return _username;
                }

                set
                {
                    if (value != _username)
                    {
                        SettingsHelper.SaveSetting("textingserviceuser", value.ToString(), AppConfig.dc);
                        _username = value;
                    }
                }
            }

            /// <summary>
            /// Password for the texting service, saved under "textingservicepass". The value goes
            /// to SaveSetting exactly as assigned, and the getter returns that same text.
            /// </summary>
            public string Password
            {
                get
                {
                    return _password;
                }

                set
                {
                    // Like the other string setters here, a null assignment throws inside
                    // value.ToString() whenever the stored password is not already null.
                    if (value != _password)
                    {
                        SettingsHelper.SaveSetting("textingservicepass", value.ToString(), AppConfig.dc);
                        _password = value;
                    }
                }
            }

            /// <summary>
            /// Sender text for outgoing messages, saved under "textingservicemsgfrom". No length or
            /// character check is made here.
            /// </summary>
            public string MsgFrom
            {
                get
                {
                    return _msgFrom;
                }

                set
                {
                    // Worked example: if the stored text is "Depot" and "depot" is assigned, the
                    // strings differ. The value is saved and then becomes the new _msgFrom.
                    if (value != _msgFrom)
                    {
                        SettingsHelper.SaveSetting("textingservicemsgfrom", value.ToString(), AppConfig.dc);
                        _msgFrom = value;
                    }
                }
            }
        }

        public partial class OperationsObject
        {
            /// <summary>
            /// The property name lacks the word, but the key ends in "statuscolor". The key is all
            /// that links this property to its saved value, and the property name plays no part in
            /// it.
            /// </summary>
            public string MobileReceived
            {
                get
                {
                    return _mobileReceived;
                }
                set
                {
                    // Colour values are plain strings. Nothing here parses or validates them, so
                    // any text passes as long as it differs from the current value.
                    if (value != _mobileReceived)
                    {
                        SettingsHelper.SaveSetting("opsmobilereceivedstatuscolor", value.ToString(), AppConfig.dc);
                        _mobileReceived = value;
                    }
                }
            }

            /// <summary>
            /// Colour for on-route status, persisted under "opsonroutestatuscolor" using the same
            /// guarded save-then-assign steps.
            /// </summary>
            public string OnRouteStatusColor
            {
                get
                {
                    return _onRouteStatusColor;
                }
                set
                {
                    if (value != _onRouteStatusColor)
                    {
                        SettingsHelper.SaveSetting("opsonroutestatuscolor", value.ToString(), AppConfig.dc);
                        _onRouteStatusColor = value;
                    }
                }
            }

            /// <summary>
            /// Colour for on-site status, persisted under "opsonsitestatuscolor".
            /// </summary>
            public string OnSiteStatusColor
            {
                get
                {
                    return _onSiteStatusColor;
                }
                set
                {
                    if (value != _onSiteStatusColor)
                    {
                        SettingsHelper.SaveSetting("opsonsitestatuscolor", value.ToString(), AppConfig.dc);
                        _onSiteStatusColor = value;
                    }
                }
            }

            /// <summary>
            /// Colour for mobile-complete status, saved under "opsmobilecompletestatuscolor".
            /// </summary>
            public string MobileCompleteStatusColor
            {
                get
                {
                    return _mobileCompleteStatusColor;
                }
                set
                {
                    if (value != _mobileCompleteStatusColor)
                    {
                        SettingsHelper.SaveSetting("opsmobilecompletestatuscolor", value.ToString(), AppConfig.dc);
                        _mobileCompleteStatusColor = value;
                    }
                }
            }

            /// <summary>
            /// Colour for weighbridge-complete status, saved under
            /// "opsweighbridgecompletestatuscolor".
            /// </summary>
            public string WeighbridgeCompleteStatusColor
            {
                get
                {
                    return _weighbridgeCompleteStatusColor;
                }
                set
                {
                    if (value != _weighbridgeCompleteStatusColor)
                    {
                        SettingsHelper.SaveSetting("opsweighbridgecompletestatuscolor", value.ToString(), AppConfig.dc);
                        _weighbridgeCompleteStatusColor = value;
                    }
                }
            }

            /// <summary>
            /// The key for this colour is "opscancelledtestatuscolor", spelled exactly as shown.
            /// Changing its spelling would make the setter write under a different key from the one
            /// used so far.
            /// </summary>
            public string CancelledStatusColor
            {
                get
                {
                    return _cancelledStatusColor;
                }
                set
                {
                    if (value != _cancelledStatusColor)
                    {
                        SettingsHelper.SaveSetting("opscancelledtestatuscolor", value.ToString(), AppConfig.dc);
                        _cancelledStatusColor = value;
                    }
                }
            }

            /// <summary>
            /// Colour for pouring status, saved under "opspouringstatuscolor".
            /// </summary>
            public string PouringStatusColor
            {
                get
                {
                    return _pouringStatusColor;
                }
                set
                {
                    if (value != _pouringStatusColor)
                    {
                        SettingsHelper.SaveSetting("opspouringstatuscolor", value.ToString(), AppConfig.dc);
                        _pouringStatusColor = value;
                    }
                }
            }

            /// <summary>
            /// Background and foreground colours for de-assigned items are separate properties,
            /// each saved on its own. Changing both takes two SaveSetting calls, and if the second
            /// throws, the first change stays saved.
            /// </summary>
            public string DeAssignedBackgroundColor
            {
                get
                {
                    return _deAssignedBackgroundColor;
                }
                set
                {
                    if (value != _deAssignedBackgroundColor)
                    {
                        SettingsHelper.SaveSetting("opsdeassignedbackgroundcolor", value.ToString(), AppConfig.dc);
                        _deAssignedBackgroundColor = value;
                    }
                }
            }

            /// <summary>
            /// The foreground half of the de-assigned pair, saved under
            /// "opsdeassignedforegroundcolor". No check here relates it to the background colour,
            /// so both may be given the same value.
            /// </summary>
            public string DeAssignedForegroundColor
            {
                get
                {
                    return _deAssignedForegroundColor;
                }
                set
                {
                    if (value != _deAssignedForegroundColor)
                    {
                        SettingsHelper.SaveSetting("opsdeassignedforegroundcolor", value.ToString(), AppConfig.dc);
                        _deAssignedForegroundColor = value;
                    }
                }
            }

            /// <summary>
            /// Unlike most keys in this class, this one has no "ops" prefix and uses the "colour"
            /// spelling: "jobfromportalcolour".
            /// </summary>
            public string JobFromPortalColour
            {
                get
                {
                    return _jobFromPortalColour;
                }
                set
                {
                    if (value != _jobFromPortalColour)
                    {
                        SettingsHelper.SaveSetting("jobfromportalcolour", value.ToString(), AppConfig.dc);
                        _jobFromPortalColour = value;
                    }
                }
            }

            /// <summary>
            /// Start of background and foreground pairs for delivery, collection, exchange, WL, rep
            /// and service. Each member of a pair persists on its own under a matching key.
            /// </summary>
            public string OpsDeliveryBackgroundColor
            {
                get
                {
                    return _opsDeliveryBackgroundColor;
                }
                set
                {
                    if (value != _opsDeliveryBackgroundColor)
                    {
                        SettingsHelper.SaveSetting("opsdeliverybackgroundcolor", value.ToString(), AppConfig.dc);
                        _opsDeliveryBackgroundColor = value;
                    }
                }
            }

            /// <summary>
            /// Foreground for deliveries, saved under "opsdeliveryforegroundcolor".
            /// </summary>
            public string OpsDeliveryForegroundColor
            {
                get
                {
                    return _opsDeliveryForegroundColor;
                }
                set
                {
                    if (value != _opsDeliveryForegroundColor)
                    {
                        SettingsHelper.SaveSetting("opsdeliveryforegroundcolor", value.ToString(), AppConfig.dc);
                        _opsDeliveryForegroundColor = value;
                    }
                }
            }

            /// <summary>
            /// Background for collections, saved under "opscollectionbackgroundcolor".
            /// </summary>
            public string OpsCollectionBackgroundColor
            {
                get
                {
                    return _opsCollectionBackgroundColor;
                }
                set
                {
                    if (value != _opsCollectionBackgroundColor)
                    {
                        SettingsHelper.SaveSetting("opscollectionbackgroundcolor", value.ToString(), AppConfig.dc);
                        _opsCollectionBackgroundColor = value;
                    }
                }
            }

            /// <summary>
            /// Foreground for collections, saved under "opscollectionforegroundcolor".
            /// </summary>
            public string OpsCollectionForegroundColor
            {
                get
                {
                    return _opsCollectionForegroundColor;
                }
                set
                {
                    if (value != _opsCollectionForegroundColor)
                    {
                        SettingsHelper.SaveSetting("opscollectionforegroundcolor", value.ToString(), AppConfig.dc);
                        _opsCollectionForegroundColor = value;
                    }
                }
            }

            /// <summary>
            /// Background for exchanges, saved under "opsexchangebackgroundcolor".
            /// </summary>
            public string OpsExchangeBackgroundColor
            {
                get
                {
                    return _opsExchangeBackgroundColor;
                }
                set
                {
                    if (value != _opsExchangeBackgroundColor)
                    {
                        SettingsHelper.SaveSetting("opsexchangebackgroundcolor", value.ToString(), AppConfig.dc);
                        _opsExchangeBackgroundColor = value;
                    }
                }
            }

            /// <summary>
            /// Foreground for exchanges, saved under "opsexchangeforegroundcolor".
            /// </summary>
            public string OpsExchangeForegroundColor
            {
                get
                {
                    return _opsExchangeForegroundColor;
                }
                set
                {
                    if (value != _opsExchangeForegroundColor)
                    {
                        SettingsHelper.SaveSetting("opsexchangeforegroundcolor", value.ToString(), AppConfig.dc);
                        _opsExchangeForegroundColor = value;
                    }
                }
            }

            /// <summary>
            /// WL background, persisted under "opswlbackgroundcolor".
            /// </summary>
            public string OpsWLBackgroundColor
            {
                get
                {
                    return _opsWLBackgroundColor;
                }
                set
                {
                    if (value != _opsWLBackgroundColor)
                    {
                        SettingsHelper.SaveSetting("opswlbackgroundcolor", value.ToString(), AppConfig.dc);
                        _opsWLBackgroundColor = value;
                    }
                }
            }

            /// <summary>
            /// WL foreground, persisted under "opswlforegroundcolor".
            /// </summary>
            public string OpsWLForegroundColor
            {
                get
                {
                    return _opsWLForegroundColor;
                }
                set
                {
                    if (value != _opsWLForegroundColor)
                    {
                        SettingsHelper.SaveSetting("opswlforegroundcolor", value.ToString(), AppConfig.dc);
                        _opsWLForegroundColor = value;
                    }
                }
            }

            /// <summary>
            /// Rep background, persisted under "opsrepbackgroundcolor".
            /// </summary>
            public string OpsRepBackgroundColor
            {
                get
                {
                    return _opsRepBackgroundColor;
                }
                set
                {
                    if (value != _opsRepBackgroundColor)
                    {
                        SettingsHelper.SaveSetting("opsrepbackgroundcolor", value.ToString(), AppConfig.dc);
                        _opsRepBackgroundColor = value;
                    }
                }
            }

            /// <summary>
            /// Rep foreground, persisted under "opsrepforegroundcolor".
            /// </summary>
            public string OpsRepForegroundColor
            {
                get
                {
                    return _opsRepForegroundColor;
                }
                set
                {
                    if (value != _opsRepForegroundColor)
                    {
                        SettingsHelper.SaveSetting("opsrepforegroundcolor", value.ToString(), AppConfig.dc);
                        _opsRepForegroundColor = value;
                    }
                }
            }

            /// <summary>
            /// Service background, persisted under "opsservicebackgroundcolor".
            /// </summary>
            public string OpsServiceBackgroundColor
            {
                get
                {
                    return _opsServiceBackgroundColor;
                }
                set
                {
                    if (value != _opsServiceBackgroundColor)
                    {
                        SettingsHelper.SaveSetting("opsservicebackgroundcolor", value.ToString(), AppConfig.dc);
                        _opsServiceBackgroundColor = value;
                    }
                }
            }

            /// <summary>
            /// Service foreground, persisted under "opsserviceforegroundcolor". This is the last of
            /// the paired colour settings.
            /// </summary>
            public string OpsServiceForegroundColor
            {
                get
                {
                    return _opsServiceForegroundColor;
                }
                set
                {
                    if (value != _opsServiceForegroundColor)
                    {
                        SettingsHelper.SaveSetting("opsserviceforegroundcolor", value.ToString(), AppConfig.dc);
                        _opsServiceForegroundColor = value;
                    }
                }
            }

            /// <summary>
            /// First of three colour and minutes tiers for outbound queue status (critical,
            /// warning, good). Each colour and each minute count is a separate property with its
            /// own key.
            /// </summary>
            public string QueueOutboundDataStatusCriticalColor
            {
                get
                {
                    return _queueOutboundDataStatusCriticalColor;
                }
                set
                {
                    if (value != _queueOutboundDataStatusCriticalColor)
                    {
                        SettingsHelper.SaveSetting("queueoutbounddatastatuscriticalcolor", value.ToString(), AppConfig.dc);
                        _queueOutboundDataStatusCriticalColor = value;
                    }
                }
            }

            /// <summary>
            /// Warning-tier colour for outbound queue status, saved under
            /// "queueoutbounddatastatuswarningcolor".
            /// </summary>
            public string QueueOutboundDataStatusWarningColor
            {
                get
                {
                    return _queueOutboundDataStatusWarningColor;
                }
                set
                {
                    if (value != _queueOutboundDataStatusWarningColor)
                    {
                        SettingsHelper.SaveSetting("queueoutbounddatastatuswarningcolor", value.ToString(), AppConfig.dc);
                        _queueOutboundDataStatusWarningColor = value;
                    }
                }
            }

            /// <summary>
            /// Good-tier colour for outbound queue status, saved under
            /// "queueoutbounddatastatusgoodcolor".
            /// </summary>
            public string QueueOutboundDataStatusGoodColor
            {
                get
                {
                    return _queueOutboundDataStatusGoodColor;
                }
                set
                {
                    if (value != _queueOutboundDataStatusGoodColor)
                    {
                        SettingsHelper.SaveSetting("queueoutbounddatastatusgoodcolor", value.ToString(), AppConfig.dc);
                        _queueOutboundDataStatusGoodColor = value;
                    }
                }
            }

            /// <summary>
            /// Minute thresholds are ints, so the comparison is numeric, and 15 is written as its
            /// ToString() text "15". No range check is made, so zero and negative values are
            /// accepted and saved.
            /// </summary>
            public int QueueOutboundDataStatusCriticalMinutes
            {
                get
                {
                    return _queueOutboundDataStatusCriticalMinutes;
                }
                set
                {
                    if (value != _queueOutboundDataStatusCriticalMinutes)
                    {
                        // The three minute setters do not check against one another. For example,
                        // critical 30 and warning 60 are both accepted in either order, because
                        // each setter only compares against its own previous value.
                        SettingsHelper.SaveSetting("queueoutbounddatastatuscriticalminutes", value.ToString(), AppConfig.dc);
                        _queueOutboundDataStatusCriticalMinutes = value;
                    }
                }
            }

            /// <summary>
            /// Warning-tier minutes, saved under "queueoutbounddatastatuswarningminutes".
            /// </summary>
            public int QueueOutboundDataStatusWarningMinutes
            {
                get
                {
                    return _queueOutboundDataStatusWarningMinutes;
                }
                set
                {
                    if (value != _queueOutboundDataStatusWarningMinutes)
                    {
                        SettingsHelper.SaveSetting("queueoutbounddatastatuswarningminutes", value.ToString(), AppConfig.dc);
                        _queueOutboundDataStatusWarningMinutes = value;
                    }
                }
            }

            /// <summary>
            /// Good-tier minutes, saved under "queueoutbounddatastatusgoodminutes".
            /// </summary>
            public int QueueOutboundDataStatusGoodMinutes
            {
                get
                {
                    return _queueOutboundDataStatusGoodMinutes;
                }
                set
                {
                    if (value != _queueOutboundDataStatusGoodMinutes)
                    {
                        SettingsHelper.SaveSetting("queueoutbounddatastatusgoodminutes", value.ToString(), AppConfig.dc);
                        _queueOutboundDataStatusGoodMinutes = value;
                    }
                }
            }

            /// <summary>
            /// Handheld last-contacted tiers mirror the queue tiers above, but these keys use the
            /// "colour" spelling, for example "handheldlastcontactedcriticalcolour".
            /// </summary>
            public string HandheldLastContactedCriticalColour
            {
                get
                {
                    return _handheldLastContactedCriticalColour;
                }
                set
                {
                    if (value != _handheldLastContactedCriticalColour)
                    {
                        SettingsHelper.SaveSetting("handheldlastcontactedcriticalcolour", value.ToString(), AppConfig.dc);
                        _handheldLastContactedCriticalColour = value;
                    }
                }
            }

            /// <summary>
            /// Warning-tier colour for handheld last contact, saved under
            /// "handheldlastcontactedwarningcolour".
            /// </summary>
            public string HandheldLastContactedWarningColour
            {
                get
                {
                    return _handheldLastContactedWarningColour;
                }
                set
                {
                    if (value != _handheldLastContactedWarningColour)
                    {
                        SettingsHelper.SaveSetting("handheldlastcontactedwarningcolour", value.ToString(), AppConfig.dc);
                        _handheldLastContactedWarningColour = value;
                    }
                }
            }

            /// <summary>
            /// Good-tier colour for handheld last contact, saved under
            /// "handheldlastcontactedgoodcolour".
            /// </summary>
            public string HandheldLastContactedGoodColour
            {
                get
                {
                    return _handheldLastContactedGoodColour;
                }
                set
                {
                    if (value != _handheldLastContactedGoodColour)
                    {
                        SettingsHelper.SaveSetting("handheldlastcontactedgoodcolour", value.ToString(), AppConfig.dc);
                        _handheldLastContactedGoodColour = value;
                    }
                }
            }

            /// <summary>
            /// Critical-tier minutes for handheld last contact. The value is an unchecked int,
            /// saved as decimal text under "handheldlastcontactedcriticalminutes".
            /// </summary>
            public int HandheldLastContactedCriticalMinutes
            {
                get
                {
                    return _handheldLastContactedCriticalMinutes;
                }
                set
                {
                    if (value != _handheldLastContactedCriticalMinutes)
                    {
                        SettingsHelper.SaveSetting("handheldlastcontactedcriticalminutes", value.ToString(), AppConfig.dc);
                        _handheldLastContactedCriticalMinutes = value;
                    }
                }
            }

            /// <summary>
            /// Warning-tier minutes, saved under "handheldlastcontactedwarningminutes". No ordering
            /// is enforced against the critical or good tiers.
            /// </summary>
            public int HandheldLastContactedWarningMinutes
            {
                get
                {
                    return _handheldLastContactedWarningMinutes;
                }
                set
                {
                    if (value != _handheldLastContactedWarningMinutes)
                    {
                        SettingsHelper.SaveSetting("handheldlastcontactedwarningminutes", value.ToString(), AppConfig.dc);
                        _handheldLastContactedWarningMinutes = value;
                    }
                }
            }

            /// <summary>
            /// Good-tier minutes, saved under "handheldlastcontactedgoodminutes".
            /// </summary>
            public int HandheldLastContactedGoodMinutes
            {
                get
                {
                    return _handheldLastContactedGoodMinutes;
                }
                set
                {
                    if (value != _handheldLastContactedGoodMinutes)
                    {
                        SettingsHelper.SaveSetting("handheldlastcontactedgoodminutes", value.ToString(), AppConfig.dc);
                        _handheldLastContactedGoodMinutes = value;
                    }
                }
            }

            /// <summary>
            /// Colour for jobs whose date was updated, saved under "jobdateupdatedcolour" without
            /// an "ops" prefix.
            /// </summary>
            public string JobDateUpdatedColour
            {
                get { return _jobDateUpdatedColour; }
                set
                {
                    if (value != _jobDateUpdatedColour)
                    {
                        SettingsHelper.SaveSetting("jobdateupdatedcolour", value.ToString(), AppConfig.dc);
                        _jobDateUpdatedColour = value;
                    }
                }
            }

            /// <summary>
            /// The template id is kept and saved as a string, so the setter does no numeric parsing
            /// or range check. Text that is not numeric is saved just as it is given.
            /// </summary>
            public string RoundSheetTemplateId
            {
                get { return _roundSheetTemplateId; }
                set
                {
                    if (value != _roundSheetTemplateId)
                    {
                        SettingsHelper.SaveSetting("opsroundsheettemplateid", value.ToString(), AppConfig.dc);
                        _roundSheetTemplateId = value;
                    }
                }
            }

            /// <summary>
            /// From here on, most properties are bool switches. Each writes "True" or "False" under
            /// its key only when the flag actually flips.
            /// </summary>
            public bool MixedOpsUseInternalVehicles
            {
                get { return _mixedOpsUseInternalVehicles; }
                set
                {
                    if (value != _mixedOpsUseInternalVehicles)
                    {
                        SettingsHelper.SaveSetting("opsmixedopsuseinternalvehicles", value.ToString(), AppConfig.dc);
                        _mixedOpsUseInternalVehicles = value;
                    }
                }
            }

            /// <summary>
            /// Switch persisted under "opsdisplayetabox".
            /// </summary>
            public bool DisplayEtaBox
            {
                get { return _displayEtaBox; }
                set
                {
                    if (value != _displayEtaBox)
                    {
                        SettingsHelper.SaveSetting("opsdisplayetabox", value.ToString(), AppConfig.dc);
                        _displayEtaBox = value;
                    }
                }
            }

            /// <summary>
            /// Switch persisted under "opsdisplaymobiletimeflags".
            /// </summary>
            public bool DisplayMobileTimeFlags
            {
                get { return _displayMobileTimeFlags; }
                set
                {
                    if (value != _displayMobileTimeFlags)
                    {
                        SettingsHelper.SaveSetting("opsdisplaymobiletimeflags", value.ToString(), AppConfig.dc);
                        _displayMobileTimeFlags = value;
                    }
                }
            }

            /// <summary>
            /// The key here is "opsallowassigntovehicleinpast", singular "vehicle" even though the
            /// property says "Vehicles". The setter writes under that exact string.
            /// </summary>
            public bool AllowAssignToVehiclesInPast
            {
                get { return _allowAssignToVehiclesInPast; }
                set
                {
                    if (value != _allowAssignToVehiclesInPast)
                    {
                        SettingsHelper.SaveSetting("opsallowassigntovehicleinpast", value.ToString(), AppConfig.dc);
                        _allowAssignToVehiclesInPast = value;
                    }
                }
            }

            /// <summary>
            /// Switch with no "ops" key prefix: "reverseexchangedisplayorder".
            /// </summary>
            public bool ReverseExchangeDisplayOrder
            {
                get { return _reverseExchangeDisplayOrder; }
                set
                {
                    if (value != _reverseExchangeDisplayOrder)
                    {
                        SettingsHelper.SaveSetting("reverseexchangedisplayorder", value.ToString(), AppConfig.dc);
                        _reverseExchangeDisplayOrder = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "displayextjobinfo", also without the prefix.
            /// </summary>
            public bool DisplayExtJobInfo
            {
                get { return _displayExtJobInfo; }
                set
                {
                    if (value != _displayExtJobInfo)
                    {
                        SettingsHelper.SaveSetting("displayextjobinfo", value.ToString(), AppConfig.dc);
                        _displayExtJobInfo = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opsshowvehiclealljobs".
            /// </summary>
            public bool ShowVehicleAllJobs
            {
                get { return _showVehicleAllJobs; }
                set
                {
                    if (value != _showVehicleAllJobs)
                    {
                        SettingsHelper.SaveSetting("opsshowvehiclealljobs", value.ToString(), AppConfig.dc);
                        _showVehicleAllJobs = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "dontdeleteimmediately". The getter returns the stored flag as it
            /// is, and nothing here inverts it.
            /// </summary>
            public bool DontDeleteImmediately
            {
                get { return _dontDeleteImmediately; }
                set
                {
                    if (value != _dontDeleteImmediately)
                    {
                        SettingsHelper.SaveSetting("dontdeleteimmediately", value.ToString(), AppConfig.dc);
                        _dontDeleteImmediately = value;
                    }
                }
            }

            /// <summary>
            /// Backing field _HideAssignAllPO starts with a capital letter, and the key is
            /// "opshideassignallpo".
            /// </summary>
            public bool HideAssignAllPO
            {
                get { return _HideAssignAllPO; }
                set
                {
                    if (value != _HideAssignAllPO)
                    {
                        SettingsHelper.SaveSetting("opshideassignallpo", value.ToString(), AppConfig.dc);
                        _HideAssignAllPO = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opsallowdeassignenroute".
            /// </summary>
            public bool AllowDeAssignEnRoute
            {
                get { return _AllowDeAssignEnRoute; }
                set
                {
                    if (value != _AllowDeAssignEnRoute)
                    {
                        SettingsHelper.SaveSetting("opsallowdeassignenroute", value.ToString(), AppConfig.dc);
                        _AllowDeAssignEnRoute = value;
                    }
                }
            }

            /// <summary>
            /// The key spells out "diff": "opsallowjobassigndiffvehicletype". The property name
            /// does not include that word.
            /// </summary>
            public bool AllowJobAssignVehicleType
            {
                get { return _allowJobAssignVehicleType; }
                set
                {
                    if (value != _allowJobAssignVehicleType)
                    {
                        SettingsHelper.SaveSetting("opsallowjobassigndiffvehicletype", value.ToString(), AppConfig.dc);
                        _allowJobAssignVehicleType = value;
                    }
                }
            }

            /// <summary>
            /// Default sort text for the ops view, saved under "opsdefaultsortby". The setter
            /// accepts any string, including one that names no real sort option.
            /// </summary>
            public string DefaultSortBy
            {
                get { return _defaultSortBy; }

                set
                {
                    if (value != _defaultSortBy)
                    {
                        SettingsHelper.SaveSetting("opsdefaultsortby", value.ToString(), AppConfig.dc);
                        _defaultSortBy = value;
                    }
                }
            }

            /// <summary>
            /// Default sort text for the vehicle schedule, saved under
            /// "opsdefaultvehicleschedsortby". It is independent of DefaultSortBy.
            /// </summary>
            public string DefaultVehicleSchedSortBy
            {
                get { return _defaultVehicleSchedSortBy; }

                set
                {
                    if (value != _defaultVehicleSchedSortBy)
                    {
                        SettingsHelper.SaveSetting("opsdefaultvehicleschedsortby", value.ToString(), AppConfig.dc);
                        _defaultVehicleSchedSortBy = value;
                    }
                }
            }

            /// <summary>
            /// First of seven "ShowScheduled...Row" switches. Each is saved separately, so any mix
            /// of them can be on at once.
            /// </summary>
            public bool ShowScheduledWasteTypeRow
            {
                get { return _showScheduledWasteTypeRow; }

                set
                {
                    if (value != _showScheduledWasteTypeRow)
                    {
                        SettingsHelper.SaveSetting("opsshowscheduledwastetyperow", value.ToString(), AppConfig.dc);
                        _showScheduledWasteTypeRow = value;
                    }
                }
            }

            /// <summary>
            /// Scheduled row switch, saved under "opsshowscheduledaccrow".
            /// </summary>
            public bool ShowScheduledAccRow
            {
                get { return _showScheduledAccRow; }

                set
                {
                    if (value != _showScheduledAccRow)
                    {
                        SettingsHelper.SaveSetting("opsshowscheduledaccrow", value.ToString(), AppConfig.dc);
                        _showScheduledAccRow = value;
                    }
                }
            }

            /// <summary>
            /// Scheduled row switch, saved under "opsshowscheduledaddrow". It is separate from the
            /// full-address switch below, and both can be true together.
            /// </summary>
            public bool ShowScheduledAddRow
            {
                get { return _showScheduledAddRow; }

                set
                {
                    if (value != _showScheduledAddRow)
                    {
                        SettingsHelper.SaveSetting("opsshowscheduledaddrow", value.ToString(), AppConfig.dc);
                        _showScheduledAddRow = value;
                    }
                }
            }

            /// <summary>
            /// Scheduled row switch, saved under "opsshowscheduledfulladdrow".
            /// </summary>
            public bool ShowScheduledFullAddRow
            {
                get { return _showScheduledFullAddRow; }

                set
                {
                    if (value != _showScheduledFullAddRow)
                    {
                        SettingsHelper.SaveSetting("opsshowscheduledfulladdrow", value.ToString(), AppConfig.dc);
                        _showScheduledFullAddRow = value;
                    }
                }
            }

            /// <summary>
            /// Scheduled row switch, saved under "opsshowscheduledshortnotesrow".
            /// </summary>
            public bool ShowScheduledShortNotesRow
            {
                get { return _showScheduledShortNotesRow; }

                set
                {
                    if (value != _showScheduledShortNotesRow)
                    {
                        SettingsHelper.SaveSetting("opsshowscheduledshortnotesrow", value.ToString(), AppConfig.dc);
                        _showScheduledShortNotesRow = value;
                    }
                }
            }

            /// <summary>
            /// Scheduled row switch, saved under "opsshowscheduledjobtimerow".
            /// </summary>
            public bool ShowScheduledJobTimeRow
            {
                get { return _showScheduledJobTimeRow; }

                set
                {
                    if (value != _showScheduledJobTimeRow)
                    {
                        SettingsHelper.SaveSetting("opsshowscheduledjobtimerow", value.ToString(), AppConfig.dc);
                        _showScheduledJobTimeRow = value;
                    }
                }
            }

            /// <summary>
            /// Scheduled row switch, saved under "opsshowscheduledoutletrow". This is the last of
            /// the seven.
            /// </summary>
            public bool ShowScheduledOutletRow
            {
                get { return _showScheduledOutletRow; }

                set
                {
                    if (value != _showScheduledOutletRow)
                    {
                        SettingsHelper.SaveSetting("opsshowscheduledoutletrow", value.ToString(), AppConfig.dc);
                        _showScheduledOutletRow = value;
                    }
                }
            }

            /// <summary>
            /// The key has a single "s" after "op": "opswitchjobdatetoscheduled". Any other
            /// spelling would write under a different key.
            /// </summary>
            public bool SwitchJobDateToScheduled
            {
                get { return _switchJobDateToScheduled; }

                set
                {
                    if (value != _switchJobDateToScheduled)
                    {
                        SettingsHelper.SaveSetting("opswitchjobdatetoscheduled", value.ToString(), AppConfig.dc);
                        _switchJobDateToScheduled = value;
                    }
                }
            }

            /// <summary>
            /// First of four ScheduledSwapZoneFor switches (postcode, short notes, town, outlet).
            /// Setters do not clear one another, so several can be true at the same time.
            /// </summary>
            public bool ScheduledSwapZoneForPostcode
            {
                get { return _scheduledSwapZoneForPostcode; }

                set
                {
                    if (value != _scheduledSwapZoneForPostcode)
                    {
                        SettingsHelper.SaveSetting("scheduledswapzoneforpostcode", value.ToString(), AppConfig.dc);
                        _scheduledSwapZoneForPostcode = value;
                    }
                }
            }

            /// <summary>
            /// The account and address stop switches are independent bools with their own keys.
            /// Setting one never changes the other.
            /// </summary>
            public bool StopAccountOnstopAssign
            {
                get { return _stopAccountOnstopAssign; }

                set
                {
                    if (value != _stopAccountOnstopAssign)
                    {
                        SettingsHelper.SaveSetting("opsaccountstoponstopassign", value.ToString(), AppConfig.dc);
                        _stopAccountOnstopAssign = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opsaddressstoponstopassign".
            /// </summary>
            public bool StopAddressOnstopAssign
            {
                get { return _stopAddressOnstopAssign; }

                set
                {
                    if (value != _stopAddressOnstopAssign)
                    {
                        SettingsHelper.SaveSetting("opsaddressstoponstopassign", value.ToString(), AppConfig.dc);
                        _stopAddressOnstopAssign = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opsstopportalunacceptedassign".
            /// </summary>
            public bool StopPortalUnacceptedAssign
            {
                get { return _stopPortalUnacceptedAssign; }

                set
                {
                    if (value != _stopPortalUnacceptedAssign)
                    {
                        SettingsHelper.SaveSetting("opsstopportalunacceptedassign", value.ToString(), AppConfig.dc);
                        _stopPortalUnacceptedAssign = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opsshowwastedescription".
            /// </summary>
            public bool ShowWasteDescription
            {
                get { return _showWasteDescription; }

                set
                {
                    if (value != _showWasteDescription)
                    {
                        SettingsHelper.SaveSetting("opsshowwastedescription", value.ToString(), AppConfig.dc);
                        _showWasteDescription = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "showlastjobbintype", with no prefix.
            /// </summary>
            public bool ShowLastJobBinType
            {
                get { return _showLastJobBinType; }

                set
                {
                    if (value != _showLastJobBinType)
                    {
                        SettingsHelper.SaveSetting("showlastjobbintype", value.ToString(), AppConfig.dc);
                        _showLastJobBinType = value;
                    }
                }
            }

            /// <summary>
            /// Swap-zone switch for short notes, saved under "scheduledswapzoneforshortnotes".
            /// </summary>
            public bool ScheduledSwapZoneForShortNotes
            {
                get { return _scheduledSwapZoneForShortNotes; }

                set
                {
                    if (value != _scheduledSwapZoneForShortNotes)
                    {
                        SettingsHelper.SaveSetting("scheduledswapzoneforshortnotes", value.ToString(), AppConfig.dc);
                        _scheduledSwapZoneForShortNotes = value;
                    }
                }
            }

            /// <summary>
            /// For the town switch, the key contains "short": "scheduledswapzoneforshorttown". This
            /// differs from the property name, and the setter writes under that exact text.
            /// </summary>
            public bool ScheduledSwapZoneForTown
            {
                get { return _scheduledSwapZoneForTown; }

                set
                {
                    if (value != _scheduledSwapZoneForTown)
                    {
                        SettingsHelper.SaveSetting("scheduledswapzoneforshorttown", value.ToString(), AppConfig.dc);
                        _scheduledSwapZoneForTown = value;
                    }
                }
            }

            /// <summary>
            /// Swap-zone switch for outlet, saved under "scheduledswapzoneforoutlet". This is the
            /// last of the four.
            /// </summary>
            public bool ScheduledSwapZoneForOutlet
            {
                get { return _scheduledSwapZoneForOutlet; }

                set
                {
                    if (value != _scheduledSwapZoneForOutlet)
                    {
                        SettingsHelper.SaveSetting("scheduledswapzoneforoutlet", value.ToString(), AppConfig.dc);
                        _scheduledSwapZoneForOutlet = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opshideassigndatediffquestion".
            /// </summary>
            public bool HideAssignDateDiffQuestion
            {
                get { return _hideAssignDateDiffQuestion; }

                set
                {
                    if (value != _hideAssignDateDiffQuestion)
                    {
                        SettingsHelper.SaveSetting("opshideassigndatediffquestion", value.ToString(), AppConfig.dc);
                        _hideAssignDateDiffQuestion = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "showcompletedonvehicles".
            /// </summary>
            public bool ShowCompletedOnVehicles
            {
                get { return _showCompletedOnVehicles; }

                set
                {
                    if (value != _showCompletedOnVehicles)
                    {
                        SettingsHelper.SaveSetting("showcompletedonvehicles", value.ToString(), AppConfig.dc);
                        _showCompletedOnVehicles = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "showprinttorollprinter".
            /// </summary>
            public bool ShowPrintToRollPrinter
            {
                get { return _showPrintToRollPrinter; }

                set
                {
                    if (value != _showPrintToRollPrinter)
                    {
                        SettingsHelper.SaveSetting("showprinttorollprinter", value.ToString(), AppConfig.dc);
                        _showPrintToRollPrinter = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opsallowjobassignoverloadsize".
            /// </summary>
            public bool AllowJobAssignOverLoadSize
            {
                get { return _allowJobAssignOverLoadSize; }
                set
                {
                    if (value != _allowJobAssignOverLoadSize)
                    {
                        SettingsHelper.SaveSetting("opsallowjobassignoverloadsize", value.ToString(), AppConfig.dc);
                        _allowJobAssignOverLoadSize = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opsblockassignpaymentverified".
            /// </summary>
            public bool BlockAssignPaymentVerified
            {
                get { return _blockAssignPaymentVerified; }
                set
                {
                    if (value != _blockAssignPaymentVerified)
                    {
                        SettingsHelper.SaveSetting("opsblockassignpaymentverified", value.ToString(), AppConfig.dc);
                        _blockAssignPaymentVerified = value;
                    }
                }
            }

            /// <summary>
            /// The key adds "and": "opsprintskipandmaterialmode".
            /// </summary>
            public bool PrintSkipMaterialMode
            {
                get { return _printSkipMaterialMode; }

                set
                {
                    if (value != _printSkipMaterialMode)
                    {
                        SettingsHelper.SaveSetting("opsprintskipandmaterialmode", value.ToString(), AppConfig.dc);
                        _printSkipMaterialMode = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opsprintonlocation".
            /// </summary>
            public bool PrintOnLocation
            {
                get { return _printOnLocation; }

                set
                {
                    if (value != _printOnLocation)
                    {
                        SettingsHelper.SaveSetting("opsprintonlocation", value.ToString(), AppConfig.dc);
                        _printOnLocation = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opsusenewsearchlayout".
            /// </summary>
            public bool UseNewSearchLayout
            {
                get { return _useNewSearchLayout; }

                set
                {
                    if (value != _useNewSearchLayout)
                    {
                        SettingsHelper.SaveSetting("opsusenewsearchlayout", value.ToString(), AppConfig.dc);
                        _useNewSearchLayout = value;
                    }
                }
            }

            /// <summary>
            /// The prompt switch and the clear switch below are separate flags. No setter checks
            /// the other, so both can be true at once.
            /// </summary>
            public bool OnDeassignPromptClearTipOutlet
            {
                get { return _onDeassignPromptClearTipOutlet; }

                set
                {
                    if (value != _onDeassignPromptClearTipOutlet)
                    {
                        SettingsHelper.SaveSetting("ondeassignpromptcleartipoutlet", value.ToString(), AppConfig.dc);
                        _onDeassignPromptClearTipOutlet = value;
                    }
                }
            }

            /// <summary>
            /// Its key starts with "ops" ("opsdeassigncleartipoutlet"), while the prompt switch
            /// above uses "ondeassignpromptcleartipoutlet".
            /// </summary>
            public bool OnDeassignClearTipOutlet
            {
                get { return _onDeassignClearTipOutlet; }

                set
                {
                    if (value != _onDeassignClearTipOutlet)
                    {
                        SettingsHelper.SaveSetting("opsdeassigncleartipoutlet", value.ToString(), AppConfig.dc);
                        _onDeassignClearTipOutlet = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opsallincludecompletedcount".
            /// </summary>
            public bool AllIncludeCompletedCount
            {
                get { return _allIncludeCompletedCount; }

                set
                {
                    if (value != _allIncludeCompletedCount)
                    {
                        SettingsHelper.SaveSetting("opsallincludecompletedcount", value.ToString(), AppConfig.dc);
                        _allIncludeCompletedCount = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opsallshowunscheduledcount". It is set on its own, apart from
            /// the completed-count switch.
            /// </summary>
            public bool AllShowUnScheduledCount
            {
                get { return _allShowUnScheduledCount; }

                set
                {
                    if (value != _allShowUnScheduledCount)
                    {
                        SettingsHelper.SaveSetting("opsallshowunscheduledcount", value.ToString(), AppConfig.dc);
                        _allShowUnScheduledCount = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opshidepopnotes".
            /// </summary>
            public bool HidePopNotes
            {
                get { return _hidePopNotes; }
                set
                {
                    if (value != _hidePopNotes)
                    {
                        SettingsHelper.SaveSetting("opshidepopnotes", value.ToString(), AppConfig.dc);
                        _hidePopNotes = value;
                    }
                }
            }

            /// <summary>
            /// Switch saved under "opshidermcjobs".
            /// </summary>
            public bool HideRMCJobs
            {
                get { return _hideRMCJobs; }
                set
                {
                    if (value != _hideRMCJobs)
                    {
                        SettingsHelper.SaveSetting("opshidermcjobs", value.ToString(), AppConfig.dc);
                        _hideRMCJobs = value;
                    }
                }
            }

            /// <summary>
            /// Last switch in the class, saved under "opsshowmultivehiclescreen". Like every setter
            /// here, it writes only on an actual change and only then updates its field.
            /// </summary>
            public bool ShowOpsMultiVehicleScreen
            {
                get { return _showOpsMultiVehicleScreen; }
                set
                {
                    if (value != _showOpsMultiVehicleScreen)
                    {
                        SettingsHelper.SaveSetting("opsshowmultivehiclescreen", value.ToString(), AppConfig.dc);
                        _showOpsMultiVehicleScreen = value;
                    }
                }
            }
        }

    }
}
