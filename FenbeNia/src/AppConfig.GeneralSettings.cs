/*
 * Holds the shared application configuration object and its general settings, most of which are
 * written to the settings store as soon as they change. The static Value property lazily supplies
 * one AppConfig. It reuses the copy kept in ASP.NET application state when there is one, and
 * otherwise builds one from the data context dc and stores it there. Nearly every scalar setting
 * follows one pattern: the getter returns a cached backing field, and the setter, only when the
 * new value differs, calls SettingsHelper.SaveSetting with a fixed key, the value as text and dc,
 * then updates the field. LoadSiteStyleImageUrl combines two stored settings with the current
 * request into a base URL, then fills CompanyInformation with image handler URLs for each
 * recognised icon record. The grouped section objects at the end are plain reference holders whose
 * setters save nothing.
 */
using System;
using System.Collections;
using Zalronia.DataBase;
using System.Web;
using Zalronia.Core;
using FenbeNia.Settings.Objects;

namespace FenbeNia
{
    public partial class AppConfig
    {
        #region Properties

        /// <summary>
        /// Because this getter is static, _value, _sharedvalue, _syncRoot and dc are static too.
        /// Every caller in the process therefore receives the same AppConfig instance once one has
        /// been chosen.
        /// </summary>
        public static AppConfig Value
        {
            get
            {
                // Unlocked fast path: once _value has been set, callers return it without ever
                // taking the lock.
                if (_value == null)
                {
                    lock (_syncRoot)
                    {
                        // Second check inside the lock. If two threads passed the outer test
                        // together, only the first fetches or builds the instance and the second
                        // reuses what the first left in _sharedvalue.
                        if (_sharedvalue == null)
                        {
                            // Application state is consulted first, so an instance already stored
                            // under appConfig is reused rather than a second one being built.
                            // HttpContext.Current is dereferenced here, so the first access must
                            // happen while an HTTP request context exists.
                            if (HttpContext.Current.Application["appConfig"] != null)
                                _sharedvalue = (AppConfig)HttpContext.Current.Application["appConfig"];
                            else
                            {
                                // Builds a new instance from dc and stores it under appConfig, so
                                // later lookups that reach this branch find it in application
                                // state instead of constructing again.
                                _sharedvalue = new AppConfig(dc);
                                HttpContext.Current.Application["appConfig"] = _sharedvalue;
                            }
                            
                        }

                        // Copying the shared instance into _value is what lets every later call
                        // take the unlocked fast path at the top.
                        _value = _sharedvalue;
                    }
                }

                return _value;
            }
        }
        /// <summary>
        /// Builds the base URL and the image handler URLs stored on CompanyInformation, which must
        /// already be non-null because its members are assigned directly. The base is protocol plus
        /// domain taken from the syscontextdomain and sysdefaultprotocol settings, each falling
        /// back to the current request when empty. Icon records come from dc.SiteStyleIcons, and
        /// only those with a recognised description produce a URL. A URL whose icon has no record
        /// keeps whatever value it already had.
        /// </summary>
        public void LoadSiteStyleImageUrl()
        {
            // Both values are read straight from the store through SettingsHelper, not from the
            // ContextDomain and DefaultProtocol properties, so changing those properties does not
            // affect the URLs built here.
            var domain = SettingsHelper.LoadSetting("syscontextdomain", dc);
            var prot = SettingsHelper.LoadSetting("sysdefaultprotocol", dc);

            // A missing or empty protocol falls back to the scheme of the current request, so this
            // method needs HttpContext.Current.
            if (string.IsNullOrEmpty(prot))
                prot = HttpContext.Current.Request.Url.Scheme;

            if (!string.IsNullOrEmpty(domain))
                domain = prot + "://" + domain;
            else
            {
                domain = prot + "://" + HttpContext.Current.Request.Url.Host;
                if (HttpContext.Current.Request.Url.Port != 80)
                    domain += ":" + HttpContext.Current.Request.Url.Port.ToString();
            }

            // Every URL built below uses the same handler path under the base URL and differs only
            // in its image query value.
            var images = dc.SiteStyleIcons;
            // BaseUrl is assigned before the loop and does not depend on the records, so it is set
            // even when there are no icon records.
            this.CompanyInformation.BaseUrl = domain;
            foreach (SiteStyleIcon record in images)
            {
                // The description is lowercased before matching, so InvoiceHeader, invoiceheader
                // and INVOICEHEADER all reach the same case. Descriptions that match no case are
                // skipped, and duplicate records simply assign the same URL again.
                switch (record.Description.ToLower())
                {
                    case "invoiceheader":
                        // With base B, a record described as invoiceheader sets ImgHeaderUrl to
                        // B/Icons/SiteStyleIcon.ashx?image=InvoiceHeader. The query value is
                        // emitted exactly as written in each case.
                        this.CompanyInformation.ImgHeaderUrl = domain + "/Icons/SiteStyleIcon.ashx?image=InvoiceHeader";
                        break;
                    case "invoicewatermark":
                        this.CompanyInformation.ImgWatermarkUrl = domain + "/Icons/SiteStyleIcon.ashx?image=InvoiceWatermark";
                        break;
                    case "invoicefooter":
                        this.CompanyInformation.ImgFooterUrl = domain + "/Icons/SiteStyleIcon.ashx?image=InvoiceFooter";
                        break;
                    case "invoicesubfooterimage":
                        this.CompanyInformation.ImgSubFooterUrl = domain + "/Icons/SiteStyleIcon.ashx?image=InvoiceSubFooterImage";
                        break;
                    case "signature":
                        this.CompanyInformation.ImgSignatureUrl = domain + "/Icons/SiteStyleIcon.ashx?image=Signature";
                        break;
                    case "rollprinterheader":
                        // Unlike the invoice cases above, this query value is all lowercase. The
                        // URL carries the text exactly as written, so each case keeps its own
                        // casing.
                        this.CompanyInformation.ImgRollPrinterHeaderUrl = domain + "/Icons/SiteStyleIcon.ashx?image=rollprinterheader";
                        break;
                    case "ticketimage":
                        this.CompanyInformation.ImgTicketUrl = domain + "/Icons/SiteStyleIcon.ashx?image=ticketimage";
                        break;
                    case "wastereportimage":
                        this.CompanyInformation.ImgWasteReportUrl = domain + "/Icons/SiteStyleIcon.ashx?image=wastereportimage";
                        break;
                    case "docheader":
                        // This case sets ImgDoCHeader, which has no Url suffix in its name, and
                        // its query value is DocHeader while the matched description is docheader.
                        this.CompanyInformation.ImgDoCHeader = domain + "/Icons/SiteStyleIcon.ashx?image=DocHeader";
                        break;
                }
            }
        }
        #endregion

        #region Non-persisting properties
        /// <summary>
        /// These auto-properties make no SaveSetting call, so any value set here lasts only as long
        /// as this instance does.
        /// </summary>
        public string Version { get; set; }

        public string InvalidUrlRedirect { get; set; }
        /// <summary>
        /// The Hashtable is untyped, so readers have to cast both its keys and its values.
        /// </summary>
        public Hashtable MembershipRoles { get; set; }
        public bool HasValidDatabaseData { get; set; }
        #endregion

        #region SystemBehaviours
        /// <summary>
        /// ClientCode, ContextDomain, DefaultProtocol and SystemType are plain field wrappers, and
        /// setting them writes nothing to the settings store.
        /// </summary>
        public ClientCode ClientCode
        {
            get
            {
                return this._clientCode;
            }
            set
            {
                this._clientCode = value;
            }
        }
        /// <summary>
        /// LoadSiteStyleImageUrl loads syscontextdomain itself rather than reading this property,
        /// so assigning here leaves the URLs it builds unchanged.
        /// </summary>
        public string ContextDomain
        {
            get
            {
                return this._contextDomain;
            }
            set
            {
                this._contextDomain = value;
            }
        }

        /// <summary>
        /// Likewise, LoadSiteStyleImageUrl reads sysdefaultprotocol from the store rather than from
        /// this property.
        /// </summary>
        public string DefaultProtocol
        {
            get
            {
                return this._defaultProtocol;
            }
            set
            {
                this._defaultProtocol = value;
            }
        }
        public SystemType SystemType
        {
            get
            {
                return this._systemType;
            }
            set
            {
                this._systemType = value;
            }
        }
        /// <summary>
        /// Nullable bool: the != guard uses lifted comparison, so switching between null and false
        /// counts as a change and is saved. A set value is stored as the text True or False.
        /// </summary>
        public bool? DoStopwatchBasedLogging
        {
            get
            {
                return this._DoStopwatchBasedLogging;
            }
            set
            {
                if (value != _DoStopwatchBasedLogging)
                {
                    SettingsHelper.SaveSetting("dostopwatchbasedlogging", value.ToString(), dc);
                    this._DoStopwatchBasedLogging = value;
                }
            }
        }
        public string PrintInteraction
        {
            get
            {
                return this._printInteration;
            }
            set
            {
                this._printInteration = value;
            }
        }
        #endregion

        #region Jobs
        /// <summary>
        /// Write-through flag. The save under postingruninprogress happens before the field is
        /// updated, so if SaveSetting throws, the cached value stays as it was. Assigning the value
        /// already held makes no store call.
        /// </summary>
        public bool PostingRunInProgress
        {
            get
            {
                return this._postingRunInProgress;
            }
            set
            {
                if (value != this._postingRunInProgress)
                {
                    SettingsHelper.SaveSetting("postingruninprogress", value.ToString(), dc);
                    this._postingRunInProgress = value;
                }
            }
        }
        /// <summary>
        /// Same save-then-assign order as PostingRunInProgress, under the key
        /// accountingsyncinprogress.
        /// </summary>
        public bool AccountingSyncInProgress
        {
            get
            {
                return this._accountingSyncInProgress;
            }
            set
            {
                if (value != this._accountingSyncInProgress)
                {
                    SettingsHelper.SaveSetting("accountingsyncinprogress", value.ToString(), dc);
                    this._accountingSyncInProgress = value;
                }
            }
        }

        #endregion

        #region PriceDataStorage
        /// <summary>
        /// Saved as the int's text under pricedatastorage, for example 2 is stored as 2.
        /// </summary>
        public int PriceDataStorage
        {
            get
            {
                return this._priceDataStorage;
            }
            set
            {
                if (value != this._priceDataStorage)
                {
                    SettingsHelper.SaveSetting("pricedatastorage", value.ToString(), dc);
                    this._priceDataStorage = value;
                }
            }
        }
        #endregion

        #region WebPortal
        /// <summary>
        /// The WebPortal settings below all use the guard, save, assign order. Bool values are
        /// stored as True or False, the text that bool.ToString produces.
        /// </summary>
        public bool WebPortalEnabled
        {
            get
            {
                return this._webPortalEnabled;
            }
            set
            {
                if (value != this._webPortalEnabled)
                {
                    SettingsHelper.SaveSetting("webportalenabled", value.ToString(), dc);
                    this._webPortalEnabled = value;
                }
            }

        }
        /// <summary>
        /// Saved under webportaldisableaccountlogin, which is the property name lowercased.
        /// </summary>
        public bool WebPortalDisableAccountLogin
        {
            get
            {
                return this._webPortalDisableAccountLogin;
            }
            set
            {
                if (value != this._webPortalDisableAccountLogin)
                {
                    SettingsHelper.SaveSetting("webportaldisableaccountlogin", value.ToString(), dc);
                    this._webPortalDisableAccountLogin = value;
                }
            }

        }
        /// <summary>
        /// Saved under webportalautoinitaccountonenable. Assigning true when the field is already
        /// true makes no store call.
        /// </summary>
        public bool WebPortalAutoInitAccountOnEnable
        {
            get
            {
                return this._webPortalAutoInitAccountOnEnable;
            }
            set
            {
                if (value != this._webPortalAutoInitAccountOnEnable)
                {
                    SettingsHelper.SaveSetting("webportalautoinitaccountonenable", value.ToString(), dc);
                    this._webPortalAutoInitAccountOnEnable = value;
                }
            }

        }
        /// <summary>
        /// Saved under webportalemailusers.
        /// </summary>
        public bool WebPortalEmailUsers
        {
            get
            {
                return this._webPortalEmailUsers;
            }
            set
            {
                if (value != this._webPortalEmailUsers)
                {
                    SettingsHelper.SaveSetting("webportalemailusers", value.ToString(), dc);
                    this._webPortalEmailUsers = value;
                }
            }

        }
        /// <summary>
        /// Saved under webportalshowunsyncedjobsonost, which is the property name lowercased,
        /// including the OST suffix.
        /// </summary>
        public bool WebPortalShowUnsyncedJobsOnOST
        {
            get
            {
                return this._webPortalShowUnsyncedJobsOnOST;
            }
            set
            {
                if (value != this._webPortalShowUnsyncedJobsOnOST)
                {
                    SettingsHelper.SaveSetting("webportalshowunsyncedjobsonost", value.ToString(), dc);
                    this._webPortalShowUnsyncedJobsOnOST = value;
                }
            }

        }
        /// <summary>
        /// Strings compare by value with !=, so assigning an equal string from another source makes
        /// no save.
        /// </summary>
        public string WebPortalUrl
        {
            get
            {
                return this._webPortalUrl;
            }
            set
            {
                if (value != this._webPortalUrl)
                {
                    SettingsHelper.SaveSetting("webportalurl", value.ToString(), dc);
                    this._webPortalUrl = value;
                }
            }
        }
        /// <summary>
        /// Each order-day bound is saved on its own, and the setter accepts any int. For example, 3
        /// is stored as the text 3 under webportalminimumorderdays.
        /// </summary>
        public int WebPortalMinimumOrderDays
        {
            get
            {
                return this._webPortalMinimumOrderDays;
            }
            set
            {
                if (value != this._webPortalMinimumOrderDays)
                {
                    SettingsHelper.SaveSetting("webportalminimumorderdays", value.ToString(), dc);
                    this._webPortalMinimumOrderDays = value;
                }
            }
        }
        /// <summary>
        /// Saved independently of the minimum, under webportalmaximumorderdays.
        /// </summary>
        public int WebPortalMaximumOrderDays
        {
            get
            {
                return this._webPortalMaximumOrderDays;
            }
            set
            {
                if (value != this._webPortalMaximumOrderDays)
                {
                    SettingsHelper.SaveSetting("webportalmaximumorderdays", value.ToString(), dc);
                    this._webPortalMaximumOrderDays = value;
                }
            }
        }
        /// <summary>
        /// Saved as int text under webportaldelaysendskipjob, for example 30 becomes 30.
        /// </summary>
        public int WebPortalDelaySendSkipJob
        {
            get
            {
                return this._webPortalDelaySendSkipJob;
            }
            set
            {
                if (value != this._webPortalDelaySendSkipJob)
                {
                    SettingsHelper.SaveSetting("webportaldelaysendskipjob", value.ToString(), dc);
                    this._webPortalDelaySendSkipJob = value;
                }
            }
        }
        /// <summary>
        /// Saved as int text under webportaldelaysendmaterialjob.
        /// </summary>
        public int WebPortalDelaySendMaterialJob
        {
            get
            {
                return this._webPortalDelaySendMaterialJob;
            }
            set
            {
                if (value != this._webPortalDelaySendMaterialJob)
                {
                    SettingsHelper.SaveSetting("webportaldelaysendmaterialjob", value.ToString(), dc);
                    this._webPortalDelaySendMaterialJob = value;
                }
            }
        }
        #endregion

        #region LocalisationguageFileCode
        /// <summary>
        /// Saved under languagefilecode. Setting a string equal to the cached one is a no-op.
        /// </summary>
        public string LanguageFileCode
        {
            get
            {
                return this._languageFileCode;
            }
            set
            {
                if (value != this._languageFileCode)
                {
                    SettingsHelper.SaveSetting("languagefilecode", value.ToString(), dc);
                    this._languageFileCode = value;
                }
            }
        }
        #endregion

        #region Post Liability
        /// <summary>
        /// Saved under tickmoneyoswhennotfullpay, which is the property name lowercased.
        /// </summary>
        public bool TickMoneyOsWhenNotFullPay
        {
            get
            {
                return this._tickMoneyOsWhenNotFullPay;
            }
            set
            {
                if (value != this._tickMoneyOsWhenNotFullPay)
                {
                    SettingsHelper.SaveSetting("tickmoneyoswhennotfullpay", value.ToString(), dc);
                    this._tickMoneyOsWhenNotFullPay = value;
                }
            }
        }
        #endregion

        #region Orders Settings
        /// <summary>
        /// The order settings use the same guard, save, assign order. Each key is its property name
        /// lowercased, for example orderrequirepricelookupforsave.
        /// </summary>
        public bool OrderRequirePriceLookupForSave
        {
            get
            {
                return _orderRequirePriceLookupForSave;
            }
            set
            {
                if (value != this._orderRequirePriceLookupForSave)
                {
                    SettingsHelper.SaveSetting("orderrequirepricelookupforsave", value.ToString(), dc);
                    this._orderRequirePriceLookupForSave = value;
                }
            }
        }
        /// <summary>
        /// Saved under orderdisableaccountcashmastercontacts.
        /// </summary>
        public bool OrderDisableAccountCashMasterContacts
        {
            get
            {
                return _orderDisableAccountCashMasterContacts;
            }
            set
            {
                if (value != this._orderDisableAccountCashMasterContacts)
                {
                    SettingsHelper.SaveSetting("orderdisableaccountcashmastercontacts", value.ToString(), dc);
                    this._orderDisableAccountCashMasterContacts = value;
                }
            }
        }
        /// <summary>
        /// Saved under orderchecknameandline1fornewaddress. The digit 1 is part of the key.
        /// </summary>
        public bool OrderCheckNameAndLine1ForNewAddress
        {
            get
            {
                return _orderCheckNameAndLine1ForNewAddress;
            }
            set
            {
                if (value != this._orderCheckNameAndLine1ForNewAddress)
                {
                    SettingsHelper.SaveSetting("orderchecknameandline1fornewaddress", value.ToString(), dc);
                    this._orderCheckNameAndLine1ForNewAddress = value;
                }
            }
        }
        /// <summary>
        /// Saved under orderssalesreprequired, with Orders plural as in the property name.
        /// </summary>
        public bool OrdersSalesRepRequired
        {
            get
            {
                return _ordersSalesRepRequired;
            }
            set
            {
                if (value != this._ordersSalesRepRequired)
                {
                    SettingsHelper.SaveSetting("orderssalesreprequired", value.ToString(), dc);
                    this._ordersSalesRepRequired = value;
                }
            }
        }

        #endregion

        #region ProductSettings
        /// <summary>
        /// Saved under enablefrequencyformaterial.
        /// </summary>
        public bool EnableFrequencyForMaterial
        {
            get
            {
                return _enableFrequencyForMaterial;
            }
            set
            {
                if (value != this._enableFrequencyForMaterial)
                {
                    SettingsHelper.SaveSetting("enablefrequencyformaterial", value.ToString(), dc);
                    this._enableFrequencyForMaterial = value;
                }
            }
        }
        #endregion

        #region Operations
        /// <summary>
        /// The stored key is oustandingticketsdetailalign, with tickets plural, which differs from
        /// the property name. Any code that reads this setting must use that exact key.
        /// </summary>
        public String OustandingTicketDetailAlign
        {
            get
            {
                return _oustandingTicketDetailAlign;
            }
            set
            {
                if (value != this._oustandingTicketDetailAlign)
                {
                    SettingsHelper.SaveSetting("oustandingticketsdetailalign", value.ToString(), dc);
                    this._oustandingTicketDetailAlign = value;
                }
            }
        }
        /// <summary>
        /// Saved under checkpaymentreceivedbeforecompleting. The guard and the assignment use the
        /// same backing field, so an unchanged value is skipped.
        /// </summary>
        public Boolean CheckPaymentReceivedBeforeCompleting
        {
            get
            {
                return _checkPaymentReceivedBeforeCompleting;
            }
            set
            {
                if (value != _checkPaymentReceivedBeforeCompleting)
                {
                    SettingsHelper.SaveSetting("checkpaymentreceivedbeforecompleting", value.ToString(), dc);
                    this._checkPaymentReceivedBeforeCompleting = value;
                }
            }
        }
        /// <summary>
        /// Saved under filterskipoustandingtickets, spelled as the property name is.
        /// </summary>
        public Boolean FilterSkipOustandingTickets
        {
            get
            {
                return _filterSkipOustandingTickets;
            }
            set
            {
                if (value != _filterSkipOustandingTickets)
                {
                    SettingsHelper.SaveSetting("filterskipoustandingtickets", value.ToString(), dc);
                    this._filterSkipOustandingTickets = value;
                }
            }
        }
        /// <summary>
        /// Saved under filtermaterialoustandingtickets, the material counterpart of the skip filter
        /// above.
        /// </summary>
        public Boolean FilterMaterialOustandingTickets
        {
            get
            {
                return _filterMaterialOustandingTickets;
            }
            set
            {
                if (value != _filterMaterialOustandingTickets)
                {
                    SettingsHelper.SaveSetting("filtermaterialoustandingtickets", value.ToString(), dc);
                    this._filterMaterialOustandingTickets = value;
                }
            }
        }
        /// <summary>
        /// Saved under hideotscompletebuttonforcancelledjobs.
        /// </summary>
        public Boolean HideOTSCompleteButtonForCancelledJobs
        {
            get
            {
                return _hideOTSCompleteButtonForCancelledJobs;
            }
            set
            {
                if (value != _hideOTSCompleteButtonForCancelledJobs)
                {
                    SettingsHelper.SaveSetting("hideotscompletebuttonforcancelledjobs", value.ToString(), dc);
                    this._hideOTSCompleteButtonForCancelledJobs = value;
                }
            }
        }
        #endregion

        #region Ticket Images
        /// <summary>
        /// Saved under maxuploaddocumentfilesize, a key that does not follow the property name.
        /// Search for that string when tracing where the value is read back.
        /// </summary>
        public Int32 DocumentMaxUploadSize
        {
            get
            {
                return _documentMaxUploadSize;
            }
            set
            {
                if (value != _documentMaxUploadSize)
                {
                    SettingsHelper.SaveSetting("maxuploaddocumentfilesize", value.ToString(), dc);
                    this._documentMaxUploadSize = value;
                }
            }
        }
        #endregion

        #region Batch Settings

        public int BatchPrintTemplateId
        {
            get
            {
                return this._batchPrintTemplateId;
            }
            set
            {
               if (value != this._batchPrintTemplateId)
                {
                    SettingsHelper.SaveSetting("batchprinttemplateId", value.ToString(), dc);
                    this._batchPrintTemplateId = value;
                }
            }
        }

        /// <summary>
        /// Saved under batchenablerebate.
        /// </summary>
        public bool BatchEnableRebate
        {
            get
            {
                return _batchEnableRebate;
            }
            set
            {
                if (value != _batchEnableRebate)
                {
                    SettingsHelper.SaveSetting("batchenablerebate", value.ToString(), dc);
                    this._batchEnableRebate = value;
                }
            }
        }

        /// <summary>
        /// The string goes straight to SaveSetting without a ToString call, unlike the other
        /// setters.
        /// </summary>
        public String DefaultBatchUnit
        {
            get
            {
                return _defaultBatchUnit;
            }
            set
            {
                if (value != _defaultBatchUnit)
                {
                    SettingsHelper.SaveSetting("defaultbatchunit", value, dc);
                    this._defaultBatchUnit = value;
                }
            }
        }

        /// <summary>
        /// Saved under logginextendedenabled, whose word order differs from the property name.
        /// </summary>
        public bool ExtendedLogginEnabled
        {
            get
            {
                return _extendedLogginEnabled;
            }
            set
            {
                if (value != _extendedLogginEnabled)
                {
                    SettingsHelper.SaveSetting("logginextendedenabled", value.ToString(), dc);
                    this._extendedLogginEnabled = value;
                }
            }
        }

        /// <summary>
        /// The text comes from decimal.ToString under the current culture. So 12.5 is saved as 12.5
        /// under an English culture but as 12,5 under a culture that uses a comma separator, and
        /// anything that parses it back must use a matching culture. The key is defaultbatchmaxqty.
        /// </summary>
        public Decimal BatchMaxQty
        {
            get
            {
                return _batchMaxQty;
            }
            set
            {
                if (value != _batchMaxQty)
                {
                    SettingsHelper.SaveSetting("defaultbatchmaxqty", value.ToString(), dc);
                    this._batchMaxQty = value;
                }
            }
        }

        /// <summary>
        /// Same culture-dependent decimal text as BatchMaxQty, under defaultbatchmaxweight.
        /// </summary>
        public decimal BatchMaxWeight
        {
            get
            {
                return _batchMaxWeight;
            }
            set
            {
                if (value != _batchMaxWeight)
                {
                    SettingsHelper.SaveSetting("defaultbatchmaxweight", value.ToString(), dc);
                    this._batchMaxWeight = value;
                }
            }
        }

        /// <summary>
        /// The backing field _getNextTicketNoFromSystem drops the Batch prefix, but the key
        /// batchgetnextticketnofromsystem keeps it.
        /// </summary>
        public bool BatchGetNextTicketNoFromSystem
        {
            get
            {
                return _getNextTicketNoFromSystem;
            }
            set
            {
                if (value != _getNextTicketNoFromSystem)
                {
                    SettingsHelper.SaveSetting("batchgetnextticketnofromsystem", value.ToString(), dc);
                    this._getNextTicketNoFromSystem = value;
                }
            }
        }
       
        /// <summary>
        /// The stored key is batchticketnossalphanumeric, spelled exactly as written here rather
        /// than taken from the property name.
        /// </summary>
        public bool BatchTicketNoIsAlphanumeric
        {
            get
            {
                return _batchTicketNoIsAlphanumeric;
            }
            set
            {
                if (value != _batchTicketNoIsAlphanumeric)
                {
                    SettingsHelper.SaveSetting("batchticketnossalphanumeric", value.ToString(), dc);
                    this._batchTicketNoIsAlphanumeric = value;
                }
            }
        }

        /// <summary>
        /// Saved under batchorderticketsbyticketno.
        /// </summary>
        public bool BatchOrderTicketsByTicketNo
        {
            get
            {
                return _batchOrderTicketsByTicketNo;
            }
            set
            {
                if (value != _batchOrderTicketsByTicketNo)
                {
                    SettingsHelper.SaveSetting("batchorderticketsbyticketno", value.ToString(), dc);
                    this._batchOrderTicketsByTicketNo = value;
                }
            }
        }


        #endregion

        #region Mobile

        /// <summary>
        /// Saved under duplicatedmobilenotification. The backing field name starts with a capital
        /// D.
        /// </summary>
        public bool DuplicatedMobileNotification
        {
            get
            {
                return _DuplicatedMobileNotification;
            }
            set
            {
                if (value != _DuplicatedMobileNotification)
                {
                    SettingsHelper.SaveSetting("duplicatedmobilenotification", value.ToString(), dc);
                    this._DuplicatedMobileNotification = value;
                }
            }
        }
        /// <summary>
        /// Saved under skipjobupdatemobilenotification.
        /// </summary>
        public bool SkipJobUpdateMobileNotification
        {
            get
            {
                return _skipJobUpdateMobileNotification;
            }
            set
            {
                if (value != _skipJobUpdateMobileNotification)
                {
                    SettingsHelper.SaveSetting("skipjobupdatemobilenotification", value.ToString(), dc);
                    this._skipJobUpdateMobileNotification = value;
                }
            }
        }

        #endregion

        #region Solderia
        #region Geo-Location
        /// <summary>
        /// The string is passed directly as the stored value under geocodeurl, and an equal string
        /// makes no save.
        /// </summary>
        public string GeocodeUrl
        {
            get
            {
                return this._geocodeUrl;
            }
            set
            {
                if (value != this._geocodeUrl)
                {
                    SettingsHelper.SaveSetting("geocodeurl", value, dc);
                    this._geocodeUrl = value;
                }
            }
        }
        /// <summary>
        /// An enum is saved through ToString, which gives the member name, or the number when the
        /// value matches no defined member.
        /// </summary>
        public Zalronia.Core.GeocodeType GeocodeType
        {
            get
            {
                return _geocodeType;
            }
            set
            {
                if (value != this._geocodeType)
                {
                    SettingsHelper.SaveSetting("geocodetype", value.ToString(), dc);
                    this._geocodeType = value;
                }
            }
        }

        #endregion
        #endregion

        #region Preferences

        /// <summary>
        /// The preference flags below follow the same write-through pattern, each under a key in
        /// its own spelling.
        /// </summary>
        public bool EnableSiteAlertSounds
        {
            get
            {
                return this._enableSiteAlertSounds;
            }
            set
            {
                if (value != this._enableSiteAlertSounds)
                {
                    SettingsHelper.SaveSetting("enablesitealertsounds", value.ToString(), dc);
                    this._enableSiteAlertSounds = value;
                }
            }
        }

        /// <summary>
        /// Saved under showtonnageinoutloads.
        /// </summary>
        public bool ShowTonnageInOutLoads
        {
            get
            {
                return this._showTonnageInOutLoads;
            }
            set
            {
                if (value != this._showTonnageInOutLoads)
                {
                    SettingsHelper.SaveSetting("showtonnageinoutloads", value.ToString(), dc);
                    this._showTonnageInOutLoads = value;
                }
            }
        }

        /// <summary>
        /// Saved under includecashaccountwithincreditlimitpercentage.
        /// </summary>
        public bool IncludeCashAccountWithInCreditLimitPercentage
        {
            get
            {
                return _includeCashAccountWithInCreditLimitPercentage;
            }
            set
            {
                if (value != _includeCashAccountWithInCreditLimitPercentage)
                {
                    SettingsHelper.SaveSetting("includecashaccountwithincreditlimitpercentage", value.ToString(), dc);
                    this._includeCashAccountWithInCreditLimitPercentage = value;
                }
            }
        }

        /// <summary>
        /// Saved under enablerememberurls.
        /// </summary>
        public bool EnableRememberUrls
        {
            get
            {
                return this._enableRememberUrls;
            }
            set
            {
                if (value != this._enableRememberUrls)
                {
                    SettingsHelper.SaveSetting("enablerememberurls", value.ToString(), dc);
                    this._enableRememberUrls = value;
                }
            }
        }

        /// <summary>
        /// The key enableMobileMessengerServerMessages keeps its mixed case exactly as written.
        /// </summary>
        public bool EnableMobileMessengerServerMessages
        {
            get
            {
                return this._enableMobileMessengerServerMessages;
            }
            set
            {
                if (value != this._enableMobileMessengerServerMessages)
                {
                    SettingsHelper.SaveSetting("enableMobileMessengerServerMessages", value.ToString(), dc);
                    this._enableMobileMessengerServerMessages = value;
                }
            }
        }

        /// <summary>
        /// Saved under favouritesenable, which reverses the word order of the property name.
        /// </summary>
        public bool FavouritesEnable
        {
            get
            {
                return this._favouritesEnable;
            }
            set
            {
                if (value != this._favouritesEnable)
                {
                    SettingsHelper.SaveSetting("favouritesenable", value.ToString(), dc);
                    this._favouritesEnable = value;
                }
            }
        }

        /// <summary>
        /// The three quote-search flags are saved under src-prefixed keys such as
        /// srcshowquoteinsteadofskip. These follow the backing field names, not the property names.
        /// </summary>
        public bool ShowQuoteSearchResultsInsteadOfSkips
        {
            get
            {
                return _srcShowQuoteInsteadOfSkip;
            }
            set
            {
                if (value != _srcShowQuoteInsteadOfSkip)
                {
                    SettingsHelper.SaveSetting("srcshowquoteinsteadofskip", value.ToString(), dc);
                    this._srcShowQuoteInsteadOfSkip = value;
                }
            }
        }
        /// <summary>
        /// Saved under srcshowquoteinsteadofmaterial.
        /// </summary>
        public bool ShowQuoteSearchResultsInsteadOfMaterial
        {
            get
            {
                return _srcShowQuoteInsteadOfMaterial;
            }
            set
            {
                if (value != _srcShowQuoteInsteadOfMaterial)
                {
                    SettingsHelper.SaveSetting("srcshowquoteinsteadofmaterial", value.ToString(), dc);
                    this._srcShowQuoteInsteadOfMaterial = value;
                }
            }
        }
        /// <summary>
        /// Saved under srcshowquoteinsteadoftrade.
        /// </summary>
        public bool ShowQuoteSearchResultsInsteadOfTrade
        {
            get
            {
                return _srcShowQuoteInsteadOfTrade;
            }
            set
            {
                if (value != _srcShowQuoteInsteadOfTrade)
                {
                    SettingsHelper.SaveSetting("srcshowquoteinsteadoftrade", value.ToString(), dc);
                    this._srcShowQuoteInsteadOfTrade = value;
                }
            }
        }

        /// <summary>
        /// Saved under useurlmanagement.
        /// </summary>
        public bool UseUrlManagement
        {
            get
            {
                return _useUrlManagement;
            }
            set
            {
                if (value != _useUrlManagement)
                {
                    SettingsHelper.SaveSetting("useurlmanagement", value.ToString(), dc);
                    this._useUrlManagement = value;
                }
            }
        }

        #endregion
        /// <summary>
        /// CompanyInformation and the section objects below are held by reference. Their setters
        /// only skip reassigning the same value and save nothing to the store.
        /// LoadSiteStyleImageUrl writes into CompanyInformation, so it must be set before that
        /// method runs.
        /// </summary>
        public CompanyInformation CompanyInformation
        {
            get { return _companyInformation; }
            set { if (value != _companyInformation) { _companyInformation = value; } }
        }
        public PriceLookup PriceLookup
        {
            get { return _PriceLookup; }
            set { if (value != _PriceLookup)  _PriceLookup = value; }
        }
        public WebPortalObject WebPortal
        {
            get { return _webPortal; }
            set { if (value != _webPortal) _webPortal = value; }
        }
        public StockControlObject StockControl
        {
            get { return _stockControl; }
            set { if (value != _stockControl) _stockControl = value; }
        }
        public QuickSearchObject QuickSearch
        {
            get { return _quickSearch; }
            set { if (value != _quickSearch) _quickSearch = value; }
        }
        public JobsObject Jobs
        {
            get { return _jobs; }
            set { if (value != _jobs) _jobs = value; }
        }

        /// <summary>
        /// Same reference-only setter as the other sections. Changes made inside the object are not
        /// saved by anything here.
        /// </summary>
        public DefaultObject Defaults
        {
            get { return _defaults; }
            set { if (value != this._defaults) this._defaults = value; }
        }

        public SmartWasteObject SmartWaste
        {
            get { return _smartWaste; }
            set { if (value != _smartWaste) _smartWaste = value; }
        }
        public SolderiaObject Solderia
        {
            get { return _solderia; }
            set { if (value != this._solderia) this._solderia = value; }
        }
        public ThirdPartyPortalObject ThirdPartyPortal
        {
            get { return _thirdPartyPortal; }
            set { if (value != this._thirdPartyPortal) this._thirdPartyPortal = value; }
        }
        public HazObject Haz
        {
            get { return _haz; }
            set { if (value != this._haz) this._haz = value; }
        }
        public OrdersObject Orders
        {
            get { return _orders; }
            set { if (value != this._orders) this._orders = value; }
        }
        /// <summary>
        /// The property Products holds a ProductSettings, which is the one section type here
        /// without the Object suffix.
        /// </summary>
        public ProductSettings Products
        {
            get { return _products; }
            set { if (value != this._products) this._products = value; }
        }
        public PriceObject Price
        {
            get { return _price; }
            set { if (value != this._price) this._price = value; }
        }
        public InvoiceObject Invoice
        {
            get { return _invoice; }
            set { if (value != this._invoice) this._invoice = value; }
        }
        /// <summary>
        /// The property SelfBilled holds a SelfBuildObject, so search by either name when tracing
        /// it.
        /// </summary>
        public SelfBuildObject SelfBilled
        {
            get { return _selfBilled; }
            set { if (value != this._selfBilled) this._selfBilled = value; }
        }
        public MappingObject Mapping
        {
            get { return _mapping; }
            set { if (value != _mapping) _mapping = value; }
        }
        public EmailObject Email
        {
            get { return _email; }
            set { if (value != _email) _email = value; }
        }
        public AgencyObject Agency
        {
            get { return _agency; }
            set { if (value != _agency) _agency = value; }
        }
        public MobileSiteObject MobileSite
        {
            get { return _mobileSite; }
            set { if (value != _mobileSite) _mobileSite = value; }
        }
        public RMCObject RMC
        {
            get { return _rmc; }
            set { if (value != _rmc) _rmc = value; }
        }
        public LoadAnalysisObject LoadAnalysis
        {
            get { return _loadAnalysis; }
            set { if (value != _loadAnalysis) _loadAnalysis = value; }
        }
        public VehicleObject Vehicle
        {
            get { return _vehicle; }
            set { if (value != _vehicle) _vehicle = value; }
        }
        public TextingObject Texting
        {
            get { return _texting; }
            set { if (value != _texting) _texting = value; }
        }
        public PaymentObject Payment
        {
            get { return _payment; }
            set { if (value != _payment) _payment = value; }
        }
        public ImageObject Image
        {
            get { return _image; }
            set { if (value != _image) _image = value; }
        }
        public SignatureObject Signature
        {
            get { return _signature; }
            set { if (value != _signature) _signature = value; }
        }
        public TemplateObject Template
        {
            get { return _template; }
            set { if (value != _template) _template = value; }
        }
        public CrossHireObject CrossHire
        {
            get { return _crossHire; }
            set { if (value != _crossHire) _crossHire = value; }
        }
        public SkipObject Skip
        {
            get { return _skip; }
            set { if (value != _skip) _skip = value; }
        }
        public MaterialObject Material
        {
            get { return _material; }
            set { if (value != _material) _material = value; }
        }
        public WeighbridgeObject Weighbridge
        {
            get { return _weighbridge; }
            set { if (value != _weighbridge) _weighbridge = value; }
        }
        public NonFerrousObject NonFerrous
        {
            get { return _nonFerrous; }
            set { if (value != _nonFerrous) _nonFerrous = value; }
        }
        public LetterObject Letter
        {
            get { return _letter; }
            set { if (value != _letter) _letter = value; }
        }
        public TradeObject Trade
        {
            get { return _trade; }
            set { if (value != _trade) _trade = value; }
        }
        public ArrearsEmptyChargeObject ArrearsEmptyCharge
        {
            get { return _arrearsEmptyCharge; }
            set { if (value != _arrearsEmptyCharge) _arrearsEmptyCharge = value; }
        }
        /// <summary>
        /// The property Operation, singular, holds an OperationsObject backed by _operation.
        /// </summary>
        public OperationsObject Operation
        {
            get { return _operation; }
            set { if (value != _operation) _operation = value; }
        }
        public TrackingObject Tracking
        {
            get { return _tracking; }
            set { if (value != _tracking) _tracking = value; }
        }
        public AccountObject Account
        {
            get { return _account; }
            set { if (value != _account) _account = value; }
        }
        public ActiveUsersObject ActiveUsers
        {
            get { return _activeUsers; }
            set { if (value != _activeUsers) _activeUsers = value; }
        }
        public AddressObject Address
        {
            get { return _address; }
            set { if (value != _address) _address = value; }
        }
        public AdobeSignObject AdobeSign
        {
            get { return _adobeSign; }
            set { if (value != _adobeSign) _adobeSign = value; }
        }
        /// <summary>
        /// The property DataBase is backed by _database, with a lowercase b.
        /// </summary>
        public DataBaseObject DataBase
        {
            get { return _database; }
            set { if (value != _database) _database = value; }
        }
        public FinanceObject Finance
        {
            get { return _finance; }
            set { if (value != _finance) _finance = value; }
        }
        public SupportObject Support
        {
            get { return _support; }
            set { if (value != _support) _support = value; }
        }
        /// <summary>
        /// The backing field is _postcode, not _postcodeLookup.
        /// </summary>
        public PostcodeLookupObject PostcodeLookup
        {
            get { return _postcode; }
            set { if (value != _postcode) _postcode = value; }
        }
        public QuoteObject Quote
        {
            get { return _quote; }
            set { if (value != _quote) _quote = value; }
        }
        public ReportObject Report
        {
            get { return _report; }
            set { if (value != _report) _report = value; }
        }
        public BatchObject Batch
        {
            get { return _batch; }
            set { if (value != _batch) _batch = value; }
        }
        /// <summary>
        /// The backing field _ticketReviewObject keeps the Object suffix that the other fields
        /// drop.
        /// </summary>
        public TicketReviewObject TicketReview
        {
            get { return _ticketReviewObject; }
            set { if (value != _ticketReviewObject) _ticketReviewObject = value; }
        }
        public MobileObject Mobile
        {
            get { return this._mobile; }
            set { if (value != this._mobile) this._mobile = value; }
        }
        public PurchasingObject Purchasing
        {
            get { return this._purchasing; }
            set { if (value != this._purchasing) this._purchasing = value; }
        }
        public RebatesObject Rebates
        {
            get { return this._rebates; }
            set { if (value != this._rebates) this._rebates = value; }
        }
        public TransactionObject Transaction
        {
            get { return this._transaction; }
            set { if (value != this._transaction) this._transaction = value; }
        }
        /// <summary>
        /// The property Documents, plural, holds a DocumentObject.
        /// </summary>
        public DocumentObject Documents
        {
            get { return _documents; }
            set { if (value != this._documents) this._documents = value; }
        }
        public PreferencesObject Preferences
        {
            get { return _preferences; }
            set { if (value != this._preferences) this._preferences = value; }
        }

    }
}
