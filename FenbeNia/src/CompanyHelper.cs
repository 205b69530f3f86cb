using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using FenbeNia.External.WebPortal;
using Zalronia.Core;
using Zalronia.Core.Invoice;
using Zalronia.Core.Finance;
using Zalronia.Core.Transaction;
using Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// Summary description for CompanyHelper
    /// </summary>
    public class CompanyHelper
    {
        #region Helper Methods

        /// <summary>
        /// Gets the database company id from its code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="dc">The datacontext for the database.</param>
        /// <returns>The database company id.</returns>
        /// <remarks>
        /// It is extremely important that the company id from the database is used, e.g. '1' is not the first multi-tenant company it is whatever the (auto generated) company id is
        /// </remarks>
        public static int? GetCompanyIdFromCode(string code, ZalroniaDataContext dc)
        {
            // A null, empty or whitespace-only code returns null without a query. The code is not
            // trimmed here, so callers must trim it.
            if (!string.IsNullOrWhiteSpace(code))
            {
                var id = GetCompiledCompanyIdFromCode(dc, code);
                return id;
            }

            return null;
        }

        /// <summary>
        /// Compiled once and shared by all calls. The cast to int? before FirstOrDefault makes a
        /// missing code give null rather than 0. Deleted companies never match.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?> GetCompiledCompanyIdFromCode =
            CompiledQuery.Compile(
                (ZalroniaDataContext dc, string value) =>
                    (int?)dc.Companies.Where(i => i.Deleted == false && i.CompanyCode == value).Select(i => i.Id)
                        .FirstOrDefault());

        /// <summary>
        /// Gets the code of the company from its id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="dc">The datacontext for the database.</param>
        /// <returns>The company code.</returns>
        public static string GetCompanyCodeFromId(int? id, ZalroniaDataContext dc)
        {
            if (id.HasValue)
            {
                Company c = dc.Companies.FirstOrDefault(a => a.Id == id);
                if (c != null)
                {
                    return c.CompanyCode;
                }
            }
            // An empty string, not null, is returned for a null or unknown id. Deleted companies
            // still return their code.
            return "";
        }

        /// <summary>
        /// Gets the company from its code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="dc">The datacontext for the database.</param>
        /// <returns>The <see cref="Company"/>.</returns>
        public static Company GetCompanyFromCode(string code, ZalroniaDataContext dc)
        {
            var company = dc.Companies.FirstOrDefault(a => a.CompanyCode == code && a.Deleted == false);
            if (company != null)
            {
                return company;
            }

            return null;
        }

        /// <summary>
        /// Gets the company from its id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="dc">The datacontext for the database.</param>
        /// <returns>The <see cref="Company"/>.</returns>
        public static Company GetCompanyFromId(int id, ZalroniaDataContext dc)
        {
            // No Deleted filter, so soft-deleted companies are still returned.
            var company = dc.Companies.FirstOrDefault(a => a.Id == id);
            if (company != null)
            {
                return company;
            }

            return null;
        }

        /// <summary>
        /// Unlike the other nullable lookups, this one has no early return for a null id, so the
        /// query is still sent.
        /// </summary>
        public static Company GetCompanyFromId(int? id, ZalroniaDataContext dc)
        {
            var company = dc.Companies.FirstOrDefault(a => a.Id == id);
            if (company != null)
            {
                return company;
            }

            return null;
        }

        /// <summary>
        /// Gets the company from its outlet id.
        /// </summary>
        /// <param name="outletId">The outlet id.</param>
        /// <param name="dc">The datacontext for the database.</param>
        /// <returns>The <see cref="Company"/>.</returns>
        public static Company GetCompanyFromOutletId(int? outletId, ZalroniaDataContext dc)
        {
            if (outletId.HasValue)
            {
                // Neither the outlet's nor the company's Deleted flag is checked here.
                // GetCompanyIdFromOutletId checks both.
                var company = (from x in dc.Outlets where x.Id == outletId select x.Company).FirstOrDefault();
                if (company != null)
                {
                    return company;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the id of the company from its outlet code.
        /// </summary>
        /// <param name="outlet">The outlet.</param>
        /// <param name="dc">The datacontext for the database.</param>
        /// <returns>Nullable int</returns>
        public static int? GetCompanyFromOutletCode(string outlet, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(outlet))
            {
                // Deleted outlets are excluded. When several live outlets share the code, the
                // first one returned wins.
                return (from x in dc.Outlets where x.Code == outlet && x.Deleted == false select x.CompanyId).FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Gets the company from its AddressOutletProduct.
        /// </summary>
        /// <param name="addressId">The address id.</param>
        /// <param name="outletId">The outlet id.</param>
        /// <param name="wasteId">The waste id.</param>
        /// <param name="dc">The datacontext for the database.</param>
        /// <returns></returns>
        /// <remarks>
        /// Used in DataCapture at the moment to apply a company override as appropriate
        /// </remarks>
        public static Company GetCompanyByAddressOutletWaste(int? addressId, int? outletId, int? wasteId, ZalroniaDataContext dc)
        {
            // All three ids must match a live override row, and the first match wins. The
            // company's own Deleted flag is not checked.
            return (from x in dc.AddressOutletProductCompanies where (x.Deleted == false && x.AddressId == addressId && x.OutletId == outletId && x.ProductId == wasteId) select x.Company).FirstOrDefault();
        }

        /// <summary>
        /// Gets the company for a transaction item, from the address/outlet/product override, the outlet or the account.
        /// </summary>
        /// <param name="ti">The transaction item.</param>
        /// <param name="retrieveCompanyViaOutletSkips">Whether skip events take the company from the outlet.</param>
        /// <param name="retrieveCompanyViaOutletMaterials">Whether material events take the company from the outlet.</param>
        /// <param name="retrieveCompanyViaOutletTrade">Whether trade events take the company from the outlet.</param>
        /// <param name="retrieveCompanyViaOutletRMC">Whether RMC events take the company from the outlet.</param>
        /// <param name="retrieveCompanyViaOutletOther">Whether all other events take the company from the outlet.</param>
        /// <param name="enableCompanyByAddressOutletProductOverride">Whether the address/outlet/product override is applied first.</param>
        /// <param name="dc">The datacontext for the database.</param>
        /// <returns>The <see cref="Company"/>.</returns>
        public static Company GetCompanyForTransaction(TransactionItem ti, bool retrieveCompanyViaOutletSkips, bool retrieveCompanyViaOutletMaterials, bool retrieveCompanyViaOutletTrade, bool retrieveCompanyViaOutletRMC, bool retrieveCompanyViaOutletOther, bool enableCompanyByAddressOutletProductOverride, ZalroniaDataContext dc)
        {
            // The order is fixed. The address/outlet/product override comes first when enabled.
            // Next comes the outlet, if this event type's flag allows it. Last comes the
            // transaction's account, which is also used when the outlet lookup found nothing.
            Company company = null;
            if (ti != null)
            {
                if (enableCompanyByAddressOutletProductOverride)
                {
                    company = GetCompanyByAddressOutletWaste(ti.Transaction.AddressId, ti.OutletId, ti.ProductId, dc);
                }

                if (company == null)
                {
                    bool viaOutlet;
                    // A null event type, or any type not listed here, uses the "other" flag.
                    switch ((EventType?)ti.Transaction.EventTypeId)
                    {
                        case EventType.SkipTicket:
                            viaOutlet = retrieveCompanyViaOutletSkips;
                            break;
                        case EventType.MaterialTicket:
                            viaOutlet = retrieveCompanyViaOutletMaterials;
                            break;
                        case EventType.RMCTicket:
                            viaOutlet = retrieveCompanyViaOutletRMC;
                            break;
                        case EventType.TradeCollection:
                        // Every trade variant shares the one trade flag.
                        case EventType.SingleCollectionCompletion:
                        case EventType.BinCompletion:
                        case EventType.BinCompletionOverweight:
                        case EventType.BinCompletionCharge:
                        case EventType.EmptyBinCharge:
                            viaOutlet = retrieveCompanyViaOutletTrade;
                            break;
                        default:
                            viaOutlet = retrieveCompanyViaOutletOther;
                            break;
                    }

                    if (viaOutlet)
                    {
                        company = GetCompanyFromOutletId(ti.OutletId, dc);
                    }

                    if (company == null)
                    {
                        company = GetCompanyFromAccountId(ti.Transaction.AccountId, dc);
                    }
                }
            }

            return company;
        }

        /// <summary>
        /// Gets the company details for an outlet or company
        /// </summary>
        /// <param name="outletCode">The outlet code.</param>
        /// <param name="companyCode">The company code.</param>
        /// <param name="dc">The datacontext for the database.</param>
        /// <returns></returns>
        public static CompanyInformation GetCompanyDetails(string outletCode, string companyCode, ZalroniaDataContext dc)
        {
            CompanyInformation c = null;

            // Either code alone is enough. A live company matches if it has a live outlet with the
            // outlet code, or its own code equals the company code. When several match, the first
            // row returned wins. If both codes are empty, no company query runs and the settings
            // below are used.
            if (!string.IsNullOrEmpty(outletCode) || !string.IsNullOrEmpty(companyCode))
            {
                // Next get the company from the outlet Code

                c = (from a in dc.Companies
                     where
                         a.Deleted == false &&
                         (a.Outlets.Any(i => i.Code == outletCode && i.Deleted == false) || a.CompanyCode == companyCode)
                     select new CompanyInformation
                     {
                         Prefix = a.PreFixCode,
                         Name = a.CompanyName,
                         Code = a.CompanyCode,
                         Address1 = a.AddressLine1,
                         Address2 = a.AddressLine2,
                         Address3 = a.AddressLine3,
                         Town = a.AddressLine4,
                         Postcode = a.AddressPostcode,
                         Phone = a.Telephone,
                         Telephone = a.Telephone,
                         AlternativePhone = a.AlternativeTelephone,
                         Email = a.Email,
                         Fax = a.Fax,
                         VatNo = a.VatReg,
                         RegistrationNo = a.RegistrationNo,
                         LicenceNo = a.LicenseNo,
                         WasteCarrierNo = a.WasteCarrierNo,
                         WasteCarrierNoExpiryValue = a.WasteCarrierNoExpiry,
                         WasteCarrierNoExpiry = a.WasteCarrierNoExpiry.HasValue ? a.WasteCarrierNoExpiry.Value.ToShortDateString() : "",
                         PermitNo = a.PermitNo,
                         Website = a.Website,
                         Reference1 = a.InvoiceReference1,
                         Reference2 = a.InvoiceReference2,
                         Reference3 = a.InvoiceReference3,
                         Reference4 = a.InvoiceReference4,
                         WeighbridgeTicketBody = a.WeighbridgeTicketBody,
                         WeighbridgeTicketSubject = a.WeighbridgeTicketSubject
                     }).FirstOrDefault();
            }

            // Reached when no live company matched, or when both codes were empty.
            if (c == null)
            {
                // This query stays deferred. It runs separately for the duplicate check and again
                // for the dictionary below.
                var settings = (from s in dc.Settings where
                                        s.Key == "companyname" ||
                                        s.Key == "companyaddress1" || s.Key == "companyaddress2" ||
                                        s.Key == "companyaddress3" || s.Key == "companytown" ||
                                        s.Key == "companypostcode" || s.Key == "companyphone" ||
                                        s.Key == "companyalternativephone" || s.Key == "companyemail" || s.Key == "companyfax" || s.Key =="companyvatreg" || s.Key == "companyregistrationno" || s.Key == "companylicence" || s.Key == "companywastecarrierno" || s.Key == "companywastecarriernoexpiry" || s.Key == "companypermitno" || s.Key == "companywebsite" || s.Key == "companyreference1" || s.Key == "companyreference2" || s.Key == "companyreference3" || s.Key == "companyreference4" select new { s.Key, s.Value });

                // Now look up group terms keys in the database - if there are settings of the same key more than once this is wrong so we should log an error

                var keywithmorethanonerow = (from x in settings
                    group x by x.Key
                    into g
                    where g.Count() > 1
                    select g.Key).ToList();
                if (keywithmorethanonerow != null)
                {
                    if (keywithmorethanonerow.Count() > 0)
                    {
                        // remove duplicates
                        settings = settings.Distinct();
                        // Each key that appears more than once is logged once, however many copies
                        // it has.
                        foreach (var i in keywithmorethanonerow)
                        {
                            var err = string.Format("Setting '{0}' has more than one record in the database, please remove one", i);
                            LogHelper.LogErrorTo4Net(err);
                        }
                    }
                }

                // Distinct only drops rows whose key and value both match, so one key with two
                // different values survives it. Grouping by key before ToDictionary keeps
                // ToDictionary from throwing on that key. The first value the query returns wins,
                // and the query sets no order.
                var details = settings.AsEnumerable().GroupBy(s => s.Key).ToDictionary(g => g.Key, g => g.First().Value);

                // In the settings fallback, Prefix, Code and the weighbridge ticket fields are
                // never set. WasteCarrierNoExpiry keeps the raw setting text instead of a
                // formatted date. ImgTicketUrl starts as the website value and is replaced only if
                // a ticketimage icon exists.
                c = new CompanyInformation
                {
                    Name = details.GetValueForKey("companyname"),
                    Address1 = details.GetValueForKey("companyaddress1"),
                    Address2 = details.GetValueForKey("companyaddress2"),
                    Address3 = details.GetValueForKey("companyaddress3"),
                    Town = details.GetValueForKey("companytown"),
                    Postcode = details.GetValueForKey("companypostcode"),
                    Phone = details.GetValueForKey("companyphone"),
                    Telephone = details.GetValueForKey("companyphone"),
                    AlternativePhone = details.GetValueForKey("companyalternativephone"),
                    Email = details.GetValueForKey("companyemail"),
                    Fax = details.GetValueForKey("companyfax"),
                    VatNo = details.GetValueForKey("companyvatreg"),
                    RegistrationNo = details.GetValueForKey("companyregistrationno"),
                    LicenceNo = details.GetValueForKey("companylicence"),
                    WasteCarrierNo = details.GetValueForKey("companywastecarrierno"),
                    WasteCarrierNoExpiryValue = SettingsHelper.CastAsDateTime(details.GetValueForKey("companywastecarriernoexpiry")),
                    WasteCarrierNoExpiry = details.GetValueForKey("companywastecarriernoexpiry"),
                    PermitNo = details.GetValueForKey("companypermitno"),
                    Website = details.GetValueForKey("companywebsite"),
                    ImgTicketUrl = details.GetValueForKey("companywebsite"),
                    Reference1= details.GetValueForKey("companyreference1"),
                    Reference2 = details.GetValueForKey("companyreference2"),
                    Reference3 = details.GetValueForKey("companyreference3"),
                    Reference4 = details.GetValueForKey("companyreference4")
                };
            }

            // Image URLs and OLE objects come from the SiteStyleIcons table
            var baseurl = SettingsHelper.LoadSetting("syscontextdomain", dc);
            var baseprotocol = SettingsHelper.LoadSetting("sysdefaultprotocol", dc);

            // The protocol comes from the sysdefaultprotocol setting first, then the current
            // request's scheme, and finally "http".
            if (string.IsNullOrEmpty(baseprotocol))
            {
                if (HttpContext.Current != null)
                {
                    baseprotocol = HttpContext.Current.Request.Url.Scheme;
                }

                if (string.IsNullOrEmpty(baseprotocol))
                {
                    baseprotocol = "http";
                }
            }


            if (HttpContext.Current == null)
            {
                // not support for passing in http://
                if(string.IsNullOrEmpty(baseurl)) baseurl = SettingsHelper.LoadSetting("pdfimageurl", dc); else baseurl = baseprotocol + "://" + baseurl;

            }
            else
            {
                if (!string.IsNullOrEmpty(baseurl))
                {
                    baseurl = baseprotocol + "://" + baseurl;
                }
                else
                {
                    baseurl = baseprotocol + "://" + HttpContext.Current.Request.Url.Host;
                    if (HttpContext.Current.Request.Url.Port != 80)
                    {
                        baseurl += ":" + HttpContext.Current.Request.Url.Port;
                    }
                }
            }

            var imgs = dc.SiteStyleIcons;

            c.BaseUrl = baseurl;
            foreach (var e in imgs)
            {
                // Descriptions are matched case-insensitively. The URL only names the image, and
                // the handler serves it. A row only decides whether the property gets set.
                switch (e.Description.ToLower())
                {
                    case "invoiceheader":
                        c.ImgHeaderUrl = baseurl + "/Icons/SiteStyleIcon.ashx?image=InvoiceHeader";
                        break;
                    // Both invoicewatermark and invoicefooter write ImgFooterUrl, so when both
                    // rows exist, whichever row is enumerated last wins.
                    case "invoicewatermark":
                        c.ImgFooterUrl = baseurl + "/Icons/SiteStyleIcon.ashx?image=InvoiceWatermark";
                        break;
                    case "invoicefooter":
                        c.ImgFooterUrl = baseurl + "/Icons/SiteStyleIcon.ashx?image=InvoiceFooter";
                        break;
                    case "invoicesubfooterimage":
                        c.ImgSubFooterUrl = baseurl + "/Icons/SiteStyleIcon.ashx?image=InvoiceSubFooterImage";
                        break;
                    case "signature":
                        c.ImgSignatureUrl = baseurl + "/Icons/SiteStyleIcon.ashx?image=Signature";
                        break;
                    case "rollprinterheader":
                    // A compinfo row also produces the rollprinterheader image URL.
                    case "compinfo":
                        // transaction report header print style also checks for this
                        c.ImgRollPrinterHeaderUrl = baseurl + "/Icons/SiteStyleIcon.ashx?image=rollprinterheader";
                        break;
                    case "ticketimage":
                        c.ImgTicketUrl = baseurl + "/Icons/SiteStyleIcon.ashx?image=ticketimage";
                        break;
                    case "wastereportimage":
                        c.ImgWasteReportUrl = baseurl + "/Icons/SiteStyleIcon.ashx?image=wastereportimage";
                        break;
                    case "docheader":
                        c.ImgDoCHeader = baseurl + "/Icons/SiteStyleIcon.ashx?image=DocHeader";
                            break;
                }
            }

            return c;
        }

        public static CompanyInformation GetCompanyInfoFromOutletCode(string outletCode, ZalroniaDataContext dc)
        {
            // The empty company code means only the outlet code can match. Otherwise the settings
            // fallback applies.
            return GetCompanyDetails(outletCode, "", dc);
        }

        public static int? GetCompanyIdFromOutletId(int? outletId, ZalroniaDataContext dc)
        {
            if (outletId.HasValue)
            {
                // Both the outlet and its company must be live.
                Company c =
                    dc.Companies.FirstOrDefault(a => a.Deleted == false && a.Outlets.Any(i => i.Id == outletId && i.Deleted == false));
                if (c != null)
                {
                    return c.Id;
                }
            }
            return null;
        }

        public static string GetCompnayCodeFromOutletId(int? outletId, ZalroniaDataContext dc)
        {
            if (outletId.HasValue)
            {
                Company c =
                    dc.Companies.FirstOrDefault(a => a.Deleted == false && a.Outlets.Any(i => i.Id == outletId && i.Deleted == false));
                if (c != null)
                {
                    return c.CompanyCode;
                }
            }
            return "";
        }

        public static string GetCompnayCodeFromInvoiceId(long? invoiceId, ZalroniaDataContext dc)
        {
            if (invoiceId.HasValue)
            {
                // The company comes from the invoice's run tracker, not from its items. An empty
                // string means there is no live invoice, no tracker or no company.
                Zalronia.DataBase.Invoice c =
                    dc.Invoices.FirstOrDefault(a => a.Deleted == false && a.Id == invoiceId);
                if (c != null)
                {
                    if (c.InvoiceRunTracker != null)
                    {
                        if (c.InvoiceRunTracker.Company != null)
                        {
                            return c.InvoiceRunTracker.Company.CompanyCode;
                        }
                    }
                }
            }
            return "";
        }

        public static int? GetCompanyIdFromAccountId(long? accountId, ZalroniaDataContext dc)
        {
            if (accountId.HasValue)
            {
                // Deleted accounts are excluded, but the company's own Deleted flag is not
                // checked.
                Account c =
                    dc.Accounts.FirstOrDefault(a => a.Deleted == false && a.Id == accountId);
                if (c != null)
                {
                    return c.CompanyId;
                }
            }
            return null;
        }

        public static Company GetCompanyFromAccountId(long? accountId, ZalroniaDataContext dc)
        {
            if (accountId.HasValue)
            {
                Account c =
                    dc.Accounts.FirstOrDefault(a => a.Deleted == false && a.Id == accountId);
                if (c != null)
                {
                    return c.Company;
                }
            }
            return null;
        }

        public static int? GetCompanyIdFromAccountNo(string accountNo, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(accountNo))
            {
                return (from a in dc.Accounts
                        where a.Deleted == false && a.AccountNo == accountNo
                        select a.CompanyId).FirstOrDefault();
            }
            return null;
        }

        public static int? GetCompanyIdFromAddressId(long? addressId, ZalroniaDataContext dc)
        {
            if (addressId.HasValue)
            {
                // The address must be live. Its company comes from the account that AccountHelper
                // finds for it.
                Address address = dc.Addresses.FirstOrDefault(a => a.Deleted == false && a.Id == addressId);
                if (address != null)
                {
                    Account ac = AccountHelper.GetAccountFromAddressId(address.Id, dc);
                    if (ac != null)
                    {
                        return ac.CompanyId;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// If a prefix is provided then any codes passed in with that prefix will be stripped of it.
        /// </summary>
        /// <param name="data">The array of strings to modify</param>
        /// <param name="preFix">The prefix that can be optionally used to separate company codes for different companies in a multi company environment.</param>
        /// <returns>The edited array.</returns>
        public static string[] StripCompanyPreFix(string[] data, string preFix)
        {
            // The output keeps the input's length and order, and null or empty entries pass
            // through unchanged. The prefix is compared ordinally, case-sensitively, and stripped
            // once. With prefix "AB", "AB123" becomes "123", "ABAB1" becomes "AB1", and "ab123" is
            // unchanged.
            List<string> newdata = new List<string>();
            foreach (string d in data)
            {
                if (!string.IsNullOrEmpty(preFix) && !string.IsNullOrEmpty(d) && d.StartsWith(preFix, StringComparison.Ordinal))
                {
                    newdata.Add(d.Substring(preFix.Length));
                }
                else
                {
                    newdata.Add(d);
                }
            }
            return newdata.ToArray();
        }
        
        /// <summary>
        /// If a prefix is provided then any codes passed in with that prefix will be stripped of it.
        /// </summary>
        /// <param name="data">The string to modify</param>
        /// <param name="preFix">The prefix that can be optionally used to separate company codes for different companies in a multi company environment.</param>
        /// <returns>The edited string.</returns>
        public static string StripCompanyPreFix(string data, string preFix)
        {
            // An empty prefix or empty data returns the data as given, including null.
            if (!string.IsNullOrEmpty(preFix) && !string.IsNullOrEmpty(data) && data.StartsWith(preFix, StringComparison.Ordinal))
            {
                return data.Substring(preFix.Length);
            }
            else
            {
                return data;
            }
        }

        /// <summary>
        /// Retrieves the 3rd party Finance settings for either a specific company id or for the deployment.
        /// </summary>
        /// <param name="companyId">The company id to retrieve for.</param>
        /// <param name="dc">The datacontext.</param>
        /// <returns></returns>
        public static ThirdPartyFinanceSettings Get_ThirdPartyFinanceSettings(int? companyId, ZalroniaDataContext dc)
        {
            // With an id, the settings come from that company's row, deleted or not.
            // SingleOrDefault gives null when no row has the id.
            if (companyId.HasValue)
            {
                var tpf =
                    dc.Companies.Where(c => c.Id == companyId).Select(
                        c =>
                            new ThirdPartyFinanceSettings()
                            {
                                AllAccountsEnabled = c.ThirdPartyFinance_AllAccountsEnabled,
                                DefaultContractNo = c.ThirdPartyFinance_DefaultContractNo,
                                StartDate = c.ThirdPartyFinance_StartDate,
                                Type =
                                 (Invoice3rdPartyPostMethod?)c.ThirdPartyFinance_Type
                                ,
                                XmlPostingTemplateId = c.ThirdPartyFinance_XmlPostingTemplateId
                            })
                        .SingleOrDefault();

                return tpf;
            }
            else
            {
                // Without an id, deployment-wide settings are used. AllAccountsEnabled defaults to
                // false when the setting is missing or not a boolean.
                var tpf = new ThirdPartyFinanceSettings
                {
                    AllAccountsEnabled = SettingsHelper.LoadSetting("finance_thirdparty_allaccountsenabled", dc).ToDefaultedBoolean(false),
                    DefaultContractNo = SettingsHelper.LoadSetting("finance_thirdparty_defaultcontractno", dc),
                    StartDate = SettingsHelper.LoadSetting("finance_thirdparty_startdate", dc).ToNullDateTime()
                    ,
                    Type = (Invoice3rdPartyPostMethod?)SettingsHelper.LoadSetting("finance_thirdparty_type", dc).ToNullInt32()
                    ,
                    XmlPostingTemplateId = SettingsHelper.LoadSetting("finance_thirdparty_templateid", dc).ToNullInt32()
                };
                return tpf;
            }
        }

        /// <summary>
        /// The replacements run one after another on the growing result, so text inserted by an
        /// earlier tag is searched by the later ones. Matching is ordinal and case-sensitive, and a
        /// null value removes its tag.
        /// </summary>
        public static string ReplaceCompanyTags(string message, CompanyInformation companyDetails)
        {
            if (!string.IsNullOrEmpty(message))
            {
                message = message.Replace("@companyname", companyDetails.Name);
                message = message.Replace("@companyphone", companyDetails.Phone);
                message = message.Replace("@companyaddress1", companyDetails.Address1);
                message = message.Replace("@companyaddress2", companyDetails.Address2);
                message = message.Replace("@companyaddress3", companyDetails.Address3);
                message = message.Replace("@companyaddress4", companyDetails.Address4);
                message = message.Replace("@companypostcode", companyDetails.Postcode);
                message = message.Replace("@companypermitno", companyDetails.PermitNo);
                message = message.Replace("@companylicenceno", companyDetails.LicenceNo);
                message = message.Replace("@companyalternativephone", companyDetails.AlternativePhone);
                message = message.Replace("@companywebsite", companyDetails.Website);
                message = message.Replace("@companyemail", companyDetails.Email);
                message = message.Replace("@companyregno", companyDetails.RegistrationNo);
                message = message.Replace("@companyfax", companyDetails.Fax);
                message = message.Replace("@companyvatreg", companyDetails.VatNo);
                message = message.Replace("@companywastecarrierno", companyDetails.WasteCarrierNo);
            }
            return message;
        }
        #endregion


        /// <summary>
        /// Deleted companies do not count toward the limit. With a limit of 3, two live companies
        /// allow another and three do not.
        /// </summary>
        public static bool ShowAddNewCompany(ZalroniaDataContext dc)
        {
            // is there a limit set?
            int mcMax = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("multicompanyx", dc));
            // not set, or nx is 0 then this is unlimited

            if (mcMax == 0 || dc.Companies.Count(a => a.Deleted == false) < mcMax)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Soft deletes a company from the database setting the "Deleted" field to true. No other parts of the database should reference this company. It will also only delete if there are no transactions
        /// for this company in the database.
        /// </summary>
        /// <param name="companyId">The id of the company to delete.</param>
        /// <param name="user">The user doing the deleting.</param>
        /// <param name="dc">The datacontext.</param>
        /// <returns>A bool whether the delete was successful or not.</returns>
        public static bool DeleteCompany(int companyId, string user, ZalroniaDataContext dc)
        {
            // Already-deleted companies are found too, so deleting again succeeds and restamps
            // LastModified.
            var comp = dc.Companies.FirstOrDefault(a => a.Id == companyId);
            if (comp != null) // If the company exists
            {
                // Check there isn't an unposted invoice in the pipe
                bool exists =
                    dc.Invoices.Where(a=>a.Deleted == false && a.IsPosted==false && a.Account!=null && a.Account.NoPost==false && a.InvoiceItems.Any(t => t.CompanyId == comp.Id && t.Deleted==false)).Any();

                // check it has no tickets that are not invoiced - there is no point checking if that have been invoiced because the CompanyId is stored
                // on the invoice as well as the transaction
                bool stillincreditrun =
                    dc.TransactionItems.Where(
                        a =>
                            a.Deleted == false && a.CompanyId == comp.Id && a.Transaction.Deleted == false &&
                            a.InvoiceId.HasValue == false && a.TotalPrice != 0 && a.Transaction != null &&
                            a.Transaction.Account != null && a.Transaction.Account.NoPost == false &&
                            a.Transaction.Account.CreateInvoices == true).Any();

                // Deletion is blocked by either of two things. One is an unposted live invoice on
                // a posting account with a live item for this company. The other is an uninvoiced,
                // non-zero-priced live ticket line on an account that posts and creates invoices.
                // Zero-priced lines and NoPost accounts never block.
                if (!exists && !stillincreditrun)
                {
                    comp.Deleted = true;
                    comp.LastModified = DateTime.Now;
                    comp.LastModifiedBy = user;
                    // The deleted flag is saved before the portal is told. If SendCompany throws,
                    // the delete is already committed.
                    dc.SubmitChanges();

                    if (AppConfig.Value.WebPortalEnabled)
                    {
                        WebPortalHelper.SendCompany(comp.Id, user, dc);
                    }

                    return true;
                }
            }
            // False both when the company does not exist and when a check blocks the delete.
            return false;
        }

        /// <summary>
        /// Converts a comma-delimited string of company codes to a list of company Ids
        /// </summary>
        /// <param name="companyCodes">The codes of the companies to lookup.</param>
        /// <param name="dc">The datacontext to query.</param>
        /// <returns>A list containing the company Ids.</returns>
        public static List<int> GetCompanyIdsFromCommaString(string companyCodes, ZalroniaDataContext dc)
        {
            //Split the codes at the comma
            string[] destinations = companyCodes.Split(',');

            // Remove duplicates
            destinations = destinations.Distinct().ToArray();

            // Create a list in which to store the retrieved database ids.
            List<int> ids = new List<int>();

            //Loop through each destination.
            foreach (string destination in destinations)
            {
                // Convert the destination into its id (null protect the id.Trim())
                int? id = GetCompanyIdFromCode((destination ?? "").Trim(), dc);

                // If we got an id, add this to the list
                if (id.HasValue)
                {
                    // Codes that are unknown, deleted or blank give no id and are dropped
                    // silently. Duplicates are removed before trimming, so "A, A" splits into "A"
                    // and " A" and adds the same id twice.
                    ids.Add(id.Value);
                }
            }

            return ids;
        }

        /// <summary>
        /// Gets the companies for display in a checkboxlist.
        /// </summary>
        /// <param name="dc">The datacontext.</param>
        /// <returns>The <see cref="IEnumerable{T}"/> of ListItems for use in a checkboxlist</returns>
        public static List<ListItem> GetCompaniesForCheckboxList(ZalroniaDataContext dc)
        {
            // Sorted by the displayed "code - name" text. Only live companies are included.
            return dc.Companies
                .Where(x => x.Deleted == false)
                .Select(x => new ListItem { Value = x.Id.ToString(), Text = x.CompanyCode + " - " + x.CompanyName })
                .OrderBy(x => x.Text)
                .ToList();
        }

        /// <summary>
        /// Returns a string containing the company code of a single company if there are more than one in the database then empty string is returned
        /// </summary>
        /// <param name="dc">The datacontext.</param>
        /// <returns></returns>
        public static string GetCompanyDefault(ZalroniaDataContext dc)
        {
            // A code is returned only when exactly one live company exists. Zero or several give
            // an empty string.
            List<string> all = dc.Companies.Where(a => a.Deleted == false).Select(a => a.CompanyCode).ToList();
            if (all.Count() == 1)
            {
                return all.FirstOrDefault();
            }
            return "";
        }

        public static int? GetDefaultCompanyId(ZalroniaDataContext dc)
        {
            // Are we multicompany
            List<int> all = dc.Companies.Where(a => a.Deleted == false).Select(a => a.Id).ToList();
            // As with GetCompanyDefault, an id is returned only when exactly one live company
            // exists. Otherwise null.
            if (all.Count() == 1)
            {
                return all.FirstOrDefault();
            }
            return null;
        }

        public static int? GetCompanyExternalSystem(int companyId, ZalroniaDataContext dc)
        {
            // Deleted companies are included. Null means either no company or no system set.
            return dc.Companies.Where(c => c.Id == companyId).Select(c => c.CreditControlSystem).FirstOrDefault();
        }



        /// <summary>
        /// Determines whether [is single company].
        /// </summary>
        /// <param name="dc">The dc.</param>
        /// <returns>
        /// <c>true</c> if [is single company] [the specified dc]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSingleCompany(ZalroniaDataContext dc)
        {
            var companies = dc.Companies.Where(a => a.Deleted == false);
            if (companies != null)
            {
                return companies.Count() == 1;
            }
            return false;
        }

        /// <summary>
        /// Gets the single company identifier.
        /// </summary>
        /// <param name="dc">The dc.</param>
        /// <returns></returns>
        public static int? GetSingleCompanyId(ZalroniaDataContext dc)
        {
            var companies = dc.Companies.Where(a => a.Deleted == false);
            // This can send up to three queries for the live-company count and first row. Null
            // unless exactly one live company exists.
            if(companies != null && companies.Count() == 1 && companies.FirstOrDefault() != null)
            {
                return companies.FirstOrDefault().Id;
            }
            return null;
        }

        #region Functions related to company logos

        /// <summary>
        /// Gets the name to use for the logo image.
        /// </summary>
        /// <param name="companyId">The company Id (companyCode can be used instead - helps when attempting to access the code without additional database requests).</param>
        /// <param name="companyCode">The company code. (should be provided if known for efficiency - thus saving the database lookup of the code from the id. The code is also given preference over the Id if both are provided).</param>
        /// <param name="dc">The dc.</param>
        /// <returns>System.String.</returns>
        public static string GetCompanyLogoImageName(int? companyId, string companyCode, ZalroniaDataContext dc)
        {
            // A non-blank code takes precedence over the id, and the id is only looked up when the
            // code is blank. Code "XY" gives "CompanyLogo-XY". If neither yields a code, an empty
            // string is returned.
            if (string.IsNullOrWhiteSpace(companyCode))
            {
                if (companyId.HasValue)
                {
                    companyCode = CompanyHelper.GetCompanyCodeFromId(companyId, dc);
                }
            }

            if (!string.IsNullOrWhiteSpace(companyCode))
            {
                return string.Format("CompanyLogo-{0}", companyCode);
            }

            return "";
        }

        #endregion

        public static string[] GetCompanyCodes(ZalroniaDataContext dc)
        {
            // Live companies only, in whatever order the database returns them.
            return dc.Companies.Where(a => a.Deleted == false).Select(a => a.CompanyCode).ToArray();
        }

        public static BasicCompany[] GetCompanyIdsAndCodes(ZalroniaDataContext dc)
        {
            return dc.Companies.Where(a => a.Deleted == false).Select(a => new BasicCompany() { Id = a.Id, Code = a.CompanyCode }).ToArray();
        }

        public class BasicCompany
        {
            public int Id { get; set; }

            public string Code { get; set; }
        }
    }
}
