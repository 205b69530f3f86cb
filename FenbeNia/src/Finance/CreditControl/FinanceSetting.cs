/*
 * Gathers the finance and credit-control integration settings into one plain object, from one of
 * two sources. The constructor first reads a set of flags from the global settings store through
 * SettingsHelper; these apply in both modes. It then branches on whether a Company was passed.
 * With no company, nearly every value comes from keyed global settings, with fallbacks. With a
 * company, most values are copied from the company's columns. Bank code, post-all-payments, Xero
 * invoice status and the certificate still come from, or fall back to, the settings store.
 * Properties that a branch never assigns keep their C# defaults of null or false.
 */
using System;

using Zalronia.DataBase;
using Zalronia.Core;

using CompanyHelper = FenbeNia.CompanyHelper;
using FenbeNia.Messaging;

namespace FenbeNia.Finance.CreditControl
{

    /// <summary>
    /// The constructor is the only code here that fills an instance, so callers should check
    /// MultiCompanyEnabled before relying on values that only the company branch sets.
    /// </summary>
    public class FinanceSetting
    {
        /// <summary>
        /// Assigned only in the company branch, so it stays null in single-company mode.
        /// </summary>
        public int? CompanyId { get; set; }
        /// <summary>
        /// True exactly when the constructor received a non-null Company.
        /// </summary>
        public bool MultiCompanyEnabled { get; set; }
        /// <summary>
        /// Comes from the global "companycode" setting even when a Company is supplied.
        /// </summary>
        public ClientCode Client { get; set; }

        public LedgerSystem CreditControlSystem { get; set; }
        public LedgerSystemVersion CreditControlSystemVersion { get; set; }
        public bool EnableExternalIntegration { get; set; }
        public bool CreditLimitExternal { get; set; }
        public bool StatusExternal { get; set; }
        public bool OnStopExternal { get; set; }
        /// <summary>
        /// This is a public field rather than a property. Its false initializer is always
        /// overwritten by the constructor from a global setting.
        /// </summary>
        public bool AutoAccountStopWhenCreditLimitExceeded = false;
        public string SDORegisterSerial { get; set; }
        public string SDORegisterKey { get; set; }
        public string LocalPath { get; set; }
        public string LocalPath1 { get; set; }
        public string LocalPath2 { get; set; }
        public string LocalPath3 { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string SQLWhere { get; set; }
        /// <summary>
        /// PreFixCode, PreFixCompCode, PreFixCodeToSupplier, PreFixCompCodeForSupplier and
        /// CurrencyId are assigned only from a Company. In single-company mode they remain false or
        /// null.
        /// </summary>
        public bool PreFixCode { get; set; }
        public string PreFixCompCode { get; set; }
        /// <summary>
        /// Forced to true in single-company mode and taken from the company otherwise.
        /// </summary>
        public bool UseSuppliers { get; set; }        
        public bool PreFixCodeToSupplier { get; set; }
        public string PreFixCompCodeForSupplier { get; set; }
        public string UnanalyzedCode { get; set; }
        public bool IncludeDeptNoSage { get; set; }
        public bool HaulageOnSeperateLineSage { get; set; }
        public string AccountCodeAutoPreFixOut { get; set; }
        public string LedgerOutputFilename { get; set; }
        public string CreditOutputFilename { get; set; }
        public string PurchaseOutputFilename { get; set; }
        public string PostingNotes { get; set; }
        public bool PostingSetSalesInvoiceNotesField { get; set; }
        public bool PostingSetSalesInvoiceNotesFieldAsAddress { get; set; }
        public bool PostingSetSalesInvoiceNotesFieldAsTicketNumber { get; set; }
        public bool PostingSetSalesInvoiceNotesFieldAsProductDescription { get; set; }
        public bool PostingSetSalesInvoiceNotesFieldAsSiteShortAddressName { get; set; }
        public bool PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash { get; set; }

        public DateTime? PostingStartDate { get; set; }
        public int? CurrencyId { get; set; }
        public Zalronia.Core.Finance.ThirdPartyFinanceSettings ThirdParty { get; set; }
        public string BankCode { get; set; }
        public bool PostAllPayments { get; set; }
        public bool SagePostSaType { get; set; }
        public bool EvolutionM_OutputHaulageAsTLLine { get; set; }
        /// <summary>
        /// Raw bytes read with LoadDataSetting, which is scoped by a company id rather than loaded
        /// as a text setting.
        /// </summary>
        public byte[] Certificate { get; set; }
        public string XeroInvoiceStatus { get; set; }
        public bool AllowReceiveEmailInvoicesUpdate_WithEmail { get; set; }
        public bool AllowReceiveEmailInvoicesUpdate_WithEmailAndSwitchAccountFlag { get; set; }
        public bool AllowReceiveEmailDOCsUpdate_WithEmail { get; set; }
        public bool ExportOperaDBFFiles { get; set; }

        /// <summary>
        /// LocalPath4 is filled in both modes, but LocalPath5 to LocalPath8 are set only from a
        /// Company.
        /// </summary>
        public string LocalPath4 { get; set; }
        public string LocalPath5 { get; set; }
        public string LocalPath6 { get; set; }
        public string LocalPath7 { get; set; }
        public string LocalPath8 { get; set; }
        /// <summary>
        /// Set only from a Company, so it is null in single-company mode.
        /// </summary>
        public DateTime? TokenExpires { get; set; }

        public FinanceSetting(Company comp, ZalroniaDataContext dc)
        {
            Client = ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc));
            // These three external flags pass true as the CastAsBool default argument, while every
            // other flag in this constructor passes false.
            CreditLimitExternal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cccreditLimitExternal", dc), true);
            StatusExternal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccaccountStatusExternal", dc), true);
            OnStopExternal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccaccountOnStopExternal", dc), true);
            // These flags are read from the global store before the branch. A company therefore
            // cannot give them its own value.
            AutoAccountStopWhenCreditLimitExceeded = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccautosetonstopwhencreditlimitexceeded", dc), false);
            SagePostSaType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sagepostsatype", dc), false);
            EvolutionM_OutputHaulageAsTLLine = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccposting_evolutionm_outputhaulagetlline", dc), false);

            AllowReceiveEmailInvoicesUpdate_WithEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccallowemailinvoiceflagupdate", dc), false);
            AllowReceiveEmailDOCsUpdate_WithEmail = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccallowemaildocflagupdate", dc), false);
            AllowReceiveEmailInvoicesUpdate_WithEmailAndSwitchAccountFlag = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccallowemailinvoiceflagupdateandswitchaccountflag", dc), false);
            ExportOperaDBFFiles = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccexportoperadbffiles", dc), false);

            // A null company selects single-company mode, where the global settings store is the
            // source for nearly everything.
            if (comp == null)
            {
                MultiCompanyEnabled = false;
                EnableExternalIntegration = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccenableexternalintegration", dc), false);

                // The external system and its version are parsed from stored strings by
                // CreditControlHelper rather than stored as typed values.
                CreditControlSystem = CreditControlHelper.GetSystemFromString(SettingsHelper.LoadSetting("ccexternalsystem", dc));
                CreditControlSystemVersion = CreditControlHelper.GetSystemVersionFromString(SettingsHelper.LoadSetting("ccversionno", dc));
                // Every text value in this branch is assigned exactly as returned by LoadSetting,
                // with no trimming or fallback.
                SDORegisterSerial = SettingsHelper.LoadSetting("ccsdoregisterserial", dc);
                SDORegisterKey = SettingsHelper.LoadSetting("ccsdoregisterkey", dc);
                LocalPath = SettingsHelper.LoadSetting("cclocalpath", dc);
                LocalPath1 = SettingsHelper.LoadSetting("cclocalpath1", dc);
                LocalPath2 = SettingsHelper.LoadSetting("cclocalpath2", dc);
                LocalPath3 = SettingsHelper.LoadSetting("cclocalpath3", dc);
                LocalPath4 = SettingsHelper.LoadSetting("cclocalpath4", dc);
                Username = SettingsHelper.LoadSetting("ccusername", dc);
                Password = SettingsHelper.LoadSetting("ccpassword", dc);
                SQLWhere = SettingsHelper.LoadSetting("ccsqlwhere", dc);
                UnanalyzedCode = SettingsHelper.LoadSetting("unanalyzedcode", dc);
                IncludeDeptNoSage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false);
                HaulageOnSeperateLineSage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cchaulageonseperatelinesage", dc), false);
                AccountCodeAutoPreFixOut = SettingsHelper.LoadSetting("accountcodeautoprefix", dc);
                LedgerOutputFilename = SettingsHelper.LoadSetting("ledgeroutputfilename", dc);
                CreditOutputFilename = SettingsHelper.LoadSetting("creditoutputfilename", dc);
                PurchaseOutputFilename = SettingsHelper.LoadSetting("purchaseoutputfilename", dc);
                // The posting start date is converted by CastAsDateTime. The third-party start
                // date below uses ToNullDateTime instead.
                PostingStartDate = SettingsHelper.CastAsDateTime(SettingsHelper.LoadSetting("postingstartdate", dc));
                PostingNotes = SettingsHelper.LoadSetting("notesfield", dc);
                PostingSetSalesInvoiceNotesField = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingsetsalesinvoicenotesfield", dc), false);
                PostingSetSalesInvoiceNotesFieldAsAddress = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingsetsalesinvoicenotesfieldasaddressname", dc), false);
                PostingSetSalesInvoiceNotesFieldAsTicketNumber = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingsetsalesinvoicenotesfieldasticketnumber", dc), false);
                PostingSetSalesInvoiceNotesFieldAsProductDescription = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingsetsalesinvoicenotesfieldasproductdescription", dc), false);
                PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingsetsalesinvoicenotesfieldasaddressline1", dc), false);
                PostingSetSalesInvoiceNotesFieldAsSiteShortAddressName = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingsetsalesinvoicenotesfieldassiteaddressshortname", dc), false);
                // Single-company mode has no stored choice for suppliers, so supplier handling is
                // always on here.
                UseSuppliers = true;

                // The type is read as a nullable int and then cast to the enum. C# does not check
                // that the number is a defined member, so a stored 3 becomes
                // (Invoice3rdPartyPostMethod)3 whatever that member is. A value that ToNullInt32
                // turns into null leaves Type null.
                int? thirdPartyType = SettingsHelper.LoadSetting("finance_thirdparty_type", dc).ToNullInt32();
                ThirdParty = new Zalronia.Core.Finance.ThirdPartyFinanceSettings()
                {
                    StartDate = SettingsHelper.LoadSetting("finance_thirdparty_startdate", dc).ToNullDateTime(),
                    Type = thirdPartyType.HasValue
                                    ? (Zalronia.Core.Invoice.Invoice3rdPartyPostMethod?)thirdPartyType.GetValueOrDefault()
                                    : null,
                    XmlPostingTemplateId = SettingsHelper.LoadSetting("finance_thirdparty_templateid", dc).ToNullInt32(),
                    AllAccountsEnabled = SettingsHelper.LoadSetting("finance_thirdparty_allaccountsenabled", dc).ToDefaultedBoolean(false),
                    DefaultContractNo = SettingsHelper.LoadSetting("finance_thirdparty_defaultcontractno", dc),
                };
                BankCode = SettingsHelper.LoadSetting("ccbankcode", dc);
                PostAllPayments = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpostingsage50postallpayments", dc), false);

                // The company code is loaded a second time here, to resolve an id even though no
                // Company object was given. The certificate is then read for the company that
                // matches the global code.
                string companyCode = SettingsHelper.LoadSetting("companycode", dc);
                int? companyId1 = CompanyHelper.GetCompanyIdFromCode(companyCode, dc);
                // If GetCompanyIdFromCode yields null, that null is passed through as the scope
                // for the certificate lookup.
                Certificate = SettingsHelper.LoadDataSetting("xerocertificate", companyId1, dc);
                XeroInvoiceStatus = SettingsHelper.LoadSetting("xeroinvoicestatuscode", dc);
            }
            else
            {
                // Company mode: most values below come straight from the Company's columns.
                MultiCompanyEnabled = true;

                CompanyId        = comp.Id;
                // Integration is enabled per company here, not by the global
                // "ccenableexternalintegration" setting.
                EnableExternalIntegration = comp.CreditControlEnableExternal;

                // A null CreditControlSystem is mapped to the string "0" so the parser always
                // receives a string. Otherwise the value's ToString() is parsed.
                CreditControlSystem      = CreditControlHelper.GetSystemFromString(comp.CreditControlSystem.HasValue == false ? "0" : comp.CreditControlSystem.ToString());
                CreditControlSystemVersion = CreditControlHelper.GetSystemVersionFromString(comp.CreditControlVersion);
                SDORegisterSerial        = comp.CreditControlSDORegisterSerial;
                SDORegisterKey           = comp.CreditControlSDORegisterKey;
                // Company path columns are offset by one from the properties. CreditControlPath1
                // goes to LocalPath, CreditControlPath2 to LocalPath1, and so on up to
                // CreditControlPath9 to LocalPath8.
                LocalPath = comp.CreditControlPath1;
                LocalPath1 = comp.CreditControlPath2;
                LocalPath2 = comp.CreditControlPath3;
                LocalPath3 = comp.CreditControlPath4;
                LocalPath4 = comp.CreditControlPath5;

                Username                 = comp.CreditControlUsername;
                Password                 = comp.CreditControlPassword;
                SQLWhere                 = comp.CreditControlWhere;

                // The names cross over. PreFixCompCode receives comp.PreFixCode, while the boolean
                // PreFixCode receives comp.PreFixCodeToAccount.
                PreFixCompCode           = comp.PreFixCode;
                PreFixCode               = comp.PreFixCodeToAccount;

                AccountCodeAutoPreFixOut = comp.AccountCodeAutoPreFixOut;
                UnanalyzedCode = comp.PostingUnanalyzedCode;
                IncludeDeptNoSage = comp.PostingIncludeDeptNoSage;
                HaulageOnSeperateLineSage = comp.PostingHaulageOnSeperateLineSage;

                LedgerOutputFilename     = comp.PostingLedgerFilename;
                CreditOutputFilename     = comp.CreditLedgerFilename;
                PurchaseOutputFilename   = comp.PurchaseLedgerFilename;

                PostingStartDate         = comp.PostingStartDate;
                PostingNotes             = comp.PostingNotes;
                // PostingSetSalesInvoiceNotesFieldAsSiteShortAddressName has no company column
                // here, so in company mode it stays false.
                PostingSetSalesInvoiceNotesField = comp.PostingSetSalesInvoiceNotesField;
                PostingSetSalesInvoiceNotesFieldAsAddress = comp.PostingSetSalesInvoiceNotesFieldAsAddress;
                PostingSetSalesInvoiceNotesFieldAsTicketNumber = comp.PostingSetSalesInvoiceNotesFieldAsTicketNumber;
                PostingSetSalesInvoiceNotesFieldAsProductDescription = comp.PostingSetSalesInvoiceNotesFieldAsProductDescription;
                PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash = comp.PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash;
                UseSuppliers = comp.UseSuppliers;
                PreFixCodeToSupplier = comp.PreFixCodeToSupplier;
                PreFixCompCodeForSupplier      = comp.PreFixCodeForSupplier;
                CurrencyId               = comp.CurrencyId;
                // The same unchecked int-to-enum cast as the single-company branch, here applied
                // to the company's nullable type column.
                ThirdParty = new Zalronia.Core.Finance.ThirdPartyFinanceSettings()
                {
                    StartDate = comp.ThirdPartyFinance_StartDate,
                    Type = comp.ThirdPartyFinance_Type.HasValue
                                    ? (Zalronia.Core.Invoice.Invoice3rdPartyPostMethod?)comp.ThirdPartyFinance_Type.GetValueOrDefault()
                                    : null,
                    XmlPostingTemplateId = comp.ThirdPartyFinance_XmlPostingTemplateId,
                    AllAccountsEnabled = comp.ThirdPartyFinance_AllAccountsEnabled,
                    DefaultContractNo = comp.ThirdPartyFinance_DefaultContractNo,
                };

                // The company's bank code wins. Both null and an empty string fall back to the
                // global "ccbankcode" setting.
                BankCode = comp.BankCode;
                if (string.IsNullOrEmpty(BankCode))
                {
                    BankCode = SettingsHelper.LoadSetting("ccbankcode", dc);
                }
                SagePostSaType = comp.SagePostSaType;

                // Post-all-payments is always global. Even in company mode, no per-company value
                // is consulted.
                PostAllPayments = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpostingsage50postallpayments", dc), false);

                // The certificate is scoped by this company's own id, not by the id behind the
                // global company code.
                Certificate = SettingsHelper.LoadDataSetting("xerocertificate", CompanyId, dc);
                // The Xero invoice status code is read from the global store in both modes.
                XeroInvoiceStatus = SettingsHelper.LoadSetting("xeroinvoicestatuscode", dc);
                LocalPath4 = comp.CreditControlPath5;
                LocalPath5 = comp.CreditControlPath6;
                LocalPath6 = comp.CreditControlPath7;
                LocalPath7 = comp.CreditControlPath8;
                LocalPath8 = comp.CreditControlPath9;
                // The token expiry is copied from the company. Single-company mode has no
                // equivalent setting, so there it stays null.
                TokenExpires = comp.CreditControlTokenExpires;
            }
        }
    }
}
