/*
 * Creates and updates quote records from form-style inputs, and looks up the ids and codes those
 * records use. The main CreateOrUpdateQuote either loads a quote by id or builds a new one with
 * the next quote number. It turns codes into foreign keys through the lookup helpers, upper-cases
 * names and addresses, and keeps the Lead flag in step with other active quotes for the same
 * delivery address name. It then saves everything in one SubmitChanges, and only after that raises
 * the optional CRM event and writes the activity log. The shorter overloads fill in defaults and
 * call the fuller versions. The compiled queries and the lookup methods read the same context that
 * is passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using FenbeNia.CRM.Events;
using FenbeNia.Customers;
using FenbeNia.Invoice;
using FenbeNia.Lookups;
using FenbeNia.Lookups.Customers.Address;
using FenbeNia.Quotes;
using Zalronia.Core;
using Zalronia.Core.CRM;
using Zalronia.DataBase;
using DataBase = Zalronia.DataBase;
using Case = Zalronia.Core.CRM.Case;

namespace FenbeNia.Quotes
{
    public partial class QuoteHelper
    {
        /// <summary>
        /// Holds the INVOICED and CHARGED codes from QuoteStatusHelper.QuoteStatusCode as a shared
        /// static array.
        /// </summary>
        public static string[] UndeletableQuoteStatuses = new string[] { QuoteStatusHelper.QuoteStatusCode.INVOICED, QuoteStatusHelper.QuoteStatusCode.CHARGED };

        #region Complied  Queries
        /// <summary>
        /// CompiledQuery.Compile translates the LINQ expression once and caches it, so each call
        /// only binds the context and the Ref1 value. FirstOrDefault returns null when no quote has
        /// that Ref1. When several match, one is returned with no defined order.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, Quote>
                cq_GetQuote_ByImportReference =
                    CompiledQuery.Compile((ZalroniaDataContext dc, string externalRef1) =>
                            (from item in dc.Quotes
                             where item.Ref1 == externalRef1
                             select item
                            ).FirstOrDefault()
                    );
        /// <summary>
        /// Follows the same pattern as the quote lookup but reads the QuoteItems table. It returns
        /// null when no item carries the given Ref1.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, QuoteItem>
               cq_GetQuoteItem_ByImportReference =
                   CompiledQuery.Compile((ZalroniaDataContext dc, string externalRef1) =>
                           (from item in dc.QuoteItems
                            where item.Ref1 == externalRef1
                            select item
                           ).FirstOrDefault()
                   );
        /// <summary>
        /// The projection is cast to int? so that FirstOrDefault gives null, not 0, when no row
        /// matches. Callers can then tell a missing quote from an id value.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?>
                cq_GetQuoteId_ByImportReference =
                    CompiledQuery.Compile((ZalroniaDataContext dc, string externalRef1) =>
                            (from item in dc.Quotes
                             where item.Ref1 == externalRef1
                             select (int?)item.Id
                           ).FirstOrDefault()
                   );
        /// <summary>
        /// Returns the item id as int? for the same reason, so a missing Ref1 comes back as null.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?>
                cq_GetQuoteItemId_ByImportReference =
                    CompiledQuery.Compile((ZalroniaDataContext dc, string externalRef1) =>
                             (from item in dc.QuoteItems
                              where item.Ref1 == externalRef1
                              select (int?)item.Id
                           ).FirstOrDefault()
                   );
        #endregion

        #region "Insert and Update"
        public static Quote CreateOrUpdateQuote(int? quoteId, string userName, string status, string expiryDate,
            string defaultLoadSize, bool quoteContactReceiveMail,
            bool quoteContactReceiveSMS, string quoteContactName, string quoteContactSurname, string quoteContactTel, string quoteContactType, string quoteContactEmail,
            bool siteContactReceiveEmail,
             bool siteContactReceiveSMS, string siteContactName, string siteContactSurname, string siteContactTel, string siteContactType, string siteContactEmail,
            string addressCode, string addressName, string address1, string address2, string address3, string address4, string addressPostcode, string addressType,
            string areaCode, string zoneCode,
             DateTime startDate, bool cashQuote, string quoteType, string quoteSource, string salesRepCode, string accountCode, string accountAddressname,
             string accountAddressLine1, string accountAddressline2, string accountAddressline3, string accountAddressTown, string accountAddressPostcode,
             string notes, string privateNotes, string headerContent, string bodyContent, string footerContent,
               string reminderEmail, DateTime? reminderDate, bool isPortalRequest, string lostReason,
              string jobStartDate, string jobEndDate, string roundStartDate, string roundEndDate, string invoiceFrom, string invoiceTo,
                string invoiceTypeId, string cycle, string competitor, string name, bool? lead, string sicCode, string extRef1, string extRef2, string extRef3, string buyersName, ResourceManager loggingResources, string internalNotes, ZalroniaDataContext dc, int? copiedFromQuoteId = null)
        { 
        
            return CreateOrUpdateQuote(quoteId, userName, status, expiryDate, defaultLoadSize, quoteContactReceiveMail, quoteContactReceiveSMS, quoteContactName, quoteContactSurname, quoteContactTel, quoteContactType, quoteContactEmail, siteContactReceiveEmail, siteContactReceiveSMS, siteContactName, siteContactSurname, siteContactTel, siteContactType, siteContactEmail, addressCode, addressName, address1, address2, address3, address4, addressPostcode, addressType, areaCode, zoneCode, startDate, cashQuote, quoteType, quoteSource, salesRepCode, accountCode, accountAddressname, accountAddressLine1, accountAddressline2, accountAddressline3, accountAddressTown, accountAddressPostcode, notes, privateNotes, headerContent, bodyContent, footerContent, reminderEmail, reminderDate, isPortalRequest, false, lostReason, jobStartDate, jobEndDate, roundStartDate, roundEndDate, invoiceFrom, invoiceTo, invoiceTypeId, cycle, competitor, name, lead, sicCode, extRef1, extRef2, extRef3, buyersName, loggingResources, internalNotes, dc, copiedFromQuoteId);
            
        
        }
        /// <summary>
        /// When quoteId is null, a new quote is built and inserted. When quoteId is given, it must
        /// match an existing quote, otherwise quote stays null and the property writes below fail.
        /// Most fields are overwritten on every call, but some keep their old value when the input
        /// is empty: ExpiryDate, the contact type ids, Cycle, and CompetitorId when the status is
        /// not LOST.
        /// </summary>
        public static Quote CreateOrUpdateQuote(int? quoteId, string userName, string status, string expiryDate,
            string defaultLoadSize, bool quoteContactReceiveMail,
            bool quoteContactReceiveSMS, string quoteContactName, string quoteContactSurname, string quoteContactTel, string quoteContactType, string quoteContactEmail,
            bool siteContactReceiveEmail,
             bool siteContactReceiveSMS, string siteContactName, string siteContactSurname, string siteContactTel, string siteContactType, string siteContactEmail,
            string addressCode, string addressName, string address1, string address2, string address3, string address4, string addressPostcode, string addressType,
            string areaCode, string zoneCode,
             DateTime startDate, bool cashQuote, string quoteType, string quoteSource, string salesRepCode, string accountCode, string accountAddressname,
             string accountAddressLine1, string accountAddressline2, string accountAddressline3, string accountAddressTown, string accountAddressPostcode,
             string notes, string privateNotes, string headerContent, string bodyContent, string footerContent,
               string reminderEmail, DateTime? reminderDate, bool isPortalRequest, bool isQuickQuote, string lostReason,
              string jobStartDate, string jobEndDate, string roundStartDate, string roundEndDate, string invoiceFrom, string invoiceTo,
                string invoiceTypeId, string cycle, string competitor, string name, bool? lead, string sicCode, string extRef1, string extRef2, string extRef3, string buyersName, ResourceManager loggingResources, string internalNotes, ZalroniaDataContext dc, int? copiedFromQuoteId = null)
        {

            Quote quote = null;
            // SingleOrDefault throws if more than one row has the id. It returns null when no row
            // does.
            if (quoteId != null) quote = dc.Quotes.SingleOrDefault(q => q.Id == quoteId);
            else
            {
                quote = new Quote();
                quote.Created = DateTime.Now;
                quote.CreatedBy = userName;
                // The quote number, creation time and creator are set only at creation, so later
                // updates keep the original number.
                quote.QuoteNumber = SettingsHelper.GetNextQuoteNumber(dc, true);
                quote.CopiedFromQuoteId = copiedFromQuoteId;
            }
            quote.IsPortalRequest = isPortalRequest;


            // A null, empty, unknown or deleted status code resolves to null, which leaves the
            // quote with no status.
            quote.QuoteStatus = GetStatusObjectFromCode(status, dc);
            quote.LoadSize = defaultLoadSize.ToNullInt32();
            // An empty expiry keeps the stored date instead of clearing it. Convert.ToDateTime
            // parses with the current culture and throws FormatException on text it cannot read.
            if (!string.IsNullOrEmpty(expiryDate)) quote.ExpiryDate = Convert.ToDateTime(expiryDate);

            quote.QuoteContactReceiveEmail = quoteContactReceiveMail;
            quote.QuoteContactReceiveSMS = quoteContactReceiveSMS;
            // A null or empty contact name is stored as an empty string. Any other name is
            // upper-cased.
            quote.QuoteContactName = !String.IsNullOrEmpty(quoteContactName) ? quoteContactName.ToUpper() : "";
            quote.QuoteContactSurname = !string.IsNullOrEmpty(quoteContactSurname) ? quoteContactSurname.ToUpper() : ""; ;
            quote.QuoteContactTel = quoteContactTel;
            quote.QuoteContactEmail = quoteContactEmail;


            quote.SiteContactReceiveEmail = siteContactReceiveEmail;
            quote.SiteContactReceiveSMS = siteContactReceiveSMS;
            // Unlike the quote contact fields, siteContactName and siteContactEmail have no empty
            // check here. Both must be non-null.
            quote.SiteContactName = siteContactName.ToUpper();
            quote.SiteContactSurname = !string.IsNullOrEmpty(siteContactSurname) ? siteContactSurname.ToUpper() : ""; ;
            quote.SiteContactTel = siteContactTel;
            quote.SiteContactEmail = siteContactEmail.ToUpper();


            // The address code is turned into a delivery address id. The free-text address fields
            // below are still stored alongside that id.
            quote.DeliveryAddressId = AddressHelper.GetAddressIdFromAddressNo(addressCode, dc);


            // Every delivery address input must be non-null, because each is trimmed and
            // upper-cased with no guard.
            quote.DeliveryAddressName = addressName.Trim().ToUpper();
            quote.DeliveryAddressLine1 = address1.Trim().ToUpper();
            quote.DeliveryAddressLine2 = address2.Trim().ToUpper();
            quote.DeliveryAddressLine3 = address3.Trim().ToUpper();
            quote.DeliveryAddressTown = address4.Trim().ToUpper();
            quote.DeliveryAddressPostcode = addressPostcode.Trim().ToUpper();
            quote.DeliveryAddressTypeId = AddressTypeHelper.GetIdFromCode(addressType, dc);

            quote.AreaCodeId = AreaHelper.GetAreaIdFromCode(areaCode, dc);
            quote.ZoneId = ZoneHelper.GetZoneIdFromCodeExclDeleted(zoneCode, dc);
            quote.SicCode = sicCode;


            quote.StartDate = startDate;
            quote.CashQuote = cashQuote;
            quote.QuoteType = quoteType;
            quote.QuoteSource = quoteSource;
            quote.SalesRepId = SalesRepHelper.GetSalesRepIdFromCode(salesRepCode, dc);
            quote.AccountId = AccountHelper.GetAccountIdFromAccountNo(accountCode, dc);
            quote.AccountNo = accountCode;



            // AccountName and AccountAddressName both come from accountAddressname, so they always
            // hold the same text.
            quote.AccountName = accountAddressname.Trim().ToUpper();
            quote.AccountAddressName = accountAddressname.Trim().ToUpper();
            quote.AccountAddressLine1 = accountAddressLine1.Trim().ToUpper();
            quote.AccountAddressLine2 = accountAddressline2.Trim().ToUpper();
            quote.AccountAddressLine3 = accountAddressline3.Trim().ToUpper();
            quote.AccountAddressTown = accountAddressTown.Trim().ToUpper();
            quote.AccountAddressPostcode = accountAddressPostcode.Trim().ToUpper();
            // A fallback applies when no account id was found for the code and every account name
            // and address field is empty after trimming. The delivery address is then copied in.
            // For example, accountCode "" with blank account lines and a delivery address of "UNIT
            // 4" in "LEEDS" leaves AccountName "UNIT 4" and AccountAddressTown "LEEDS".
            if (!quote.AccountId.HasValue && (string.IsNullOrEmpty(quote.AccountName) && string.IsNullOrEmpty(quote.AccountAddressName)
                    && string.IsNullOrEmpty(quote.AccountAddressLine1) && string.IsNullOrEmpty(quote.AccountAddressLine2) && string.IsNullOrEmpty(quote.AccountAddressLine3)
                    && string.IsNullOrEmpty(quote.AccountAddressTown) && string.IsNullOrEmpty(quote.AccountAddressPostcode)))
            {
                quote.AccountName = quote.DeliveryAddressName;
                quote.AccountAddressName = quote.DeliveryAddressName;
                quote.AccountAddressLine1 = quote.DeliveryAddressLine1;
                quote.AccountAddressLine2 = quote.DeliveryAddressLine2;
                quote.AccountAddressLine3 = quote.DeliveryAddressLine3;
                quote.AccountAddressTown = quote.DeliveryAddressTown;
                quote.AccountAddressPostcode = quote.DeliveryAddressPostcode;
            }
            // An empty code, an unknown code or a deleted reason all clear LostReasonId to null.
            quote.LostReasonId = GetLostReasonIdFromCode(lostReason, dc);

            quote.Ref1 = extRef1;
            quote.Ref2 = extRef2;
            quote.Ref3 = extRef3;
            quote.BuyersName = buyersName;
            quote.Notes = notes;
            quote.NotesPrivate = privateNotes;
            quote.ReminderDate = reminderDate;
            quote.ReminderEmail = reminderEmail;
            quote.HeaderContent = headerContent;
            quote.BodyContent = bodyContent;
            quote.FooterContent = footerContent;
            // This line can only set the flag to true, so a quote already marked quick is never
            // unmarked here.
            if (isQuickQuote) quote.IsQuickQuote = isQuickQuote;
            // Unlike ExpiryDate, the job, round and invoice dates are cleared to null when their
            // input is empty.
            if (!string.IsNullOrEmpty(jobStartDate)) quote.JobStartDate = Convert.ToDateTime(jobStartDate); else quote.JobStartDate = null;
            if (!string.IsNullOrEmpty(jobEndDate)) quote.JobEndDate = Convert.ToDateTime(jobEndDate); else quote.JobEndDate = null;
            if (!string.IsNullOrEmpty(roundStartDate)) quote.RoundStartDate = Convert.ToDateTime(roundStartDate); else quote.RoundStartDate = null;
            if (!string.IsNullOrEmpty(roundEndDate)) quote.RoundEndDate = Convert.ToDateTime(roundEndDate); else quote.RoundEndDate = null;
            if (!string.IsNullOrEmpty(invoiceFrom)) quote.InvoiceFrom = Convert.ToDateTime(invoiceFrom); else quote.InvoiceFrom = null;
            if (!string.IsNullOrEmpty(invoiceTo)) quote.InvoiceTo = Convert.ToDateTime(invoiceTo); else quote.InvoiceTo = null;
            // Null internal notes are stored as an empty string.
            quote.InternalNotes = internalNotes ?? "";
            // invoiceTypeId must be numeric text or Convert.ToInt32 throws. Cycle is written only
            // for a quarterly frequency, so a non-quarterly type keeps whatever Cycle was stored
            // before.
            if (!string.IsNullOrEmpty(invoiceTypeId))
            {
                quote.InvoiceTypeId = Convert.ToInt32(invoiceTypeId);
                if (InvoiceHelper.IsQuarterlyInvoiceFrequency(invoiceTypeId, dc)) quote.Cycle = cycle;
            }
            else
            {
                quote.InvoiceTypeId = null;
                quote.Cycle = null;
            }

            // The check is case-sensitive: only the exact code "LOST" updates CompetitorId. With
            // that status, an empty competitor clears the field.
            if (status == "LOST")
            {
                if (!string.IsNullOrEmpty(competitor))
                {
                    quote.CompetitorId = CompetitorHelper.GetIdFromName(competitor, dc);
                }
                else
                {
                    quote.CompetitorId = null;
                }

            }

            // The contact type ids change only when a code is supplied. An empty code leaves the
            // stored id unchanged.
            if (!String.IsNullOrEmpty(siteContactType))
            {
                quote.SiteContactTypeId = ContactTypeHelper.GetContactTypeIdFromCode(siteContactType, dc);
            }

            if (!String.IsNullOrEmpty(quoteContactType))
            {
                quote.QuoteContactTypeId = ContactTypeHelper.GetContactTypeIdFromCode(quoteContactType, dc);
            }
            // An empty name is stored as null rather than as an empty string.
            if (!string.IsNullOrEmpty(name))
            {
                quote.Name = name;
            }
            else
            {
                quote.Name = null;
            }
            // When lead is true, one other active lead for the same delivery address name is found
            // and its Lead is set to false. That change is tracked by the context and saved by the
            // SubmitChanges below. When lead is null or false on a new quote, the quote becomes
            // the lead if no other active lead exists. For example, the first new quote for "ACME
            // DEPOT" ends with Lead true.
            quote.Lead = lead;
            if (lead.HasValue && lead.Value)
            {
                Quote leadQuote = FindExistingLead(quote, dc);

                if (leadQuote != null)
                {
                    //set this lead to false as there is an existing other lead
                    leadQuote.Lead = false;
                }


            }
            else if (!lead.GetValueOrDefault() && !quoteId.HasValue)
            {
                // On a new quote, Id is still 0 before insert, so the self-exclusion in
                // FindExistingLead does not rule out any stored row.
                Quote lead1 = FindExistingLead(quote, dc);
                if (lead1 == null) quote.Lead = true;
            }


            // On an update, LogAllTableChanges runs before SubmitChanges, while the context still
            // holds the pending changes to this quote.
            if (quoteId == null)
            {
                dc.Quotes.InsertOnSubmit(quote);
            }
            else
            {
                LogHelper.LogAllTableChanges(quote.Id, LogTableType.Quote, loggingResources, dc);
                quote.LastModified = DateTime.Now;
                quote.LastModifiedBy = userName;

            }
            // A single SubmitChanges saves the quote and any demoted lead together. For a new
            // quote it also fills in quote.Id, which the event link and log entry below use.
            dc.SubmitChanges();

            // A missing setting counts as disabled. A value that is not "true" or "false" makes
            // Convert.ToBoolean throw, but only after the quote has already been saved.
            string crmEnabled = SettingsHelper.LoadSetting("enablecrmevents", dc);
            var enabled = crmEnabled != null ? Convert.ToBoolean(crmEnabled) : false;
            if (quoteId == null)
            {
                // The CRM event depends on the setting, but the LoggedDataHelper entry is written
                // for every create and update.
                if (enabled) EventHelper.CreateUpdateEvent(quote.AccountId, quote.DeliveryAddressId, Case.Types.Quote, quote.Id, "Quote Created No: " + quote.QuoteNumber, "<a href='/Quotes/QuoteInputScreen0.aspx?quoteId=" + quote.Id + "'>View Quote</a>", siteContactName, siteContactEmail, siteContactTel, userName, dc);
                LoggedDataHelper.Log(LogAction.QuoteCreated, "Quote Created No: " + quote.QuoteNumber, quote.AccountId, quote.DeliveryAddressId, quote.Id.ToString(), LogType.Quote, dc);
            }
            else
            {
                if (enabled) EventHelper.CreateUpdateEvent(quote.AccountId, quote.DeliveryAddressId, Case.Types.Quote, quote.Id, "Quote Updated No: " + quote.QuoteNumber, "<a href='/Quotes/QuoteInputScreen0.aspx?quoteId=" + quote.Id + "'>View Quote</a>", siteContactName, siteContactEmail, siteContactTel, userName, dc);
                LoggedDataHelper.Log(LogAction.QuoteUpdated, "Quote Updated No: " + quote.QuoteNumber, quote.AccountId, quote.DeliveryAddressId, quote.Id.ToString(), LogType.Quote, dc);
            }
            return quote;
        }
        /// <summary>
        /// Loads the quote by id, then applies the same lead search. An unknown or null id gives
        /// null.
        /// </summary>
        public static Quote FindExistingLead(int? quoteId, ZalroniaDataContext dc)
        {
            Quote quote = dc.Quotes.Where(x => x.Id == quoteId).FirstOrDefault();
            return FindExistingLead(quote, dc);

        }

        /// <summary>
        /// Looks for another quote marked Lead with the exact same DeliveryAddressName that is not
        /// deleted and has a non-null status code. Statuses lost, on hold and abandoned are
        /// excluded, compared in lower case. A null quote returns null.
        /// </summary>
        public static Quote FindExistingLead(Quote quote, ZalroniaDataContext dc)
        {
            if (quote != null)
            {
                return dc.Quotes.Where(x => x.Id != quote.Id && x.Deleted == false && x.DeliveryAddressName == quote.DeliveryAddressName && x.StatusId != null && x.QuoteStatus.Code != null && x.QuoteStatus.Code.ToLower() != "lost" && x.QuoteStatus.Code.ToLower() != "on hold" && x.QuoteStatus.Code.ToLower() != "abandoned" && x.Lead == true).FirstOrDefault();
            }
            return null;
        }
        /// <summary>
        /// Unlike the overload above, this one requires the status code to equal "live" in lower
        /// case. It also excludes no quote id, so the quote for that address can match itself.
        /// </summary>
        public static Quote FindExistingLead(string addressName, ZalroniaDataContext dc)
        {
            return dc.Quotes.Where(x => x.Deleted == false && x.DeliveryAddressName == addressName && x.StatusId != null && x.QuoteStatus.Code != null && x.QuoteStatus.Code.ToLower() == "live" && x.QuoteStatus.Code.ToLower() != "lost" && x.QuoteStatus.Code.ToLower() != "on hold" && x.QuoteStatus.Code.ToLower() != "abandoned" && x.Lead == true).FirstOrDefault();
        }

        /// <summary>
        /// Returns the id of a non-deleted lost reason whose code matches exactly. An empty code or
        /// no match returns null.
        /// </summary>
        public static int? GetLostReasonIdFromCode(string code, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(code))
            {
                QuoteLostReason lostReason = dc.QuoteLostReasons.FirstOrDefault(lr => lr.Code == code && !lr.Deleted);
                if (lostReason != null)
                {
                    return lostReason.Id;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the quote number as text, or an empty string when no quote has the id.
        /// </summary>
        public static string GetQuoteNoFromId(int id, ZalroniaDataContext dc)
        {
            var ex = dc.Quotes.FirstOrDefault(a => a.Id == id);
            if (ex != null)
            {
                return ex.QuoteNumber.ToString();
            }
            return "";
        }
        /// <summary>
        /// Returns the id of the first non-deleted status with the exact code. An empty code or no
        /// match returns null.
        /// </summary>
        public static int? GetStatusIdFromCode(string code, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(code))
            {
                QuoteStatus quoteStatus = dc.QuoteStatus.FirstOrDefault(lr => lr.Code == code && !lr.Deleted);
                if (quoteStatus != null)
                {
                    return quoteStatus.Id;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Uses the same lookup as GetStatusIdFromCode but returns the status entity.
        /// CreateOrUpdateQuote uses this so it can assign the navigation property directly.
        /// </summary>
        public static QuoteStatus GetStatusObjectFromCode(string code, DataBase.ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(code))
            {
                QuoteStatus quoteStatus = dc.QuoteStatus.FirstOrDefault(lr => lr.Code == code && !lr.Deleted);
                if (quoteStatus != null)
                {
                    return quoteStatus;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up the status by id without checking Deleted. It returns an empty string, not
        /// null, when no status matches.
        /// </summary>
        public static string Get_QuoteStatusCode_ById(int id, ZalroniaDataContext dc)
        {
            var ch = dc.QuoteStatus.FirstOrDefault(q => q.Id == id);
            if (ch != null)
            {
                return ch.Code;
            }
            return "";
        }



        /// <summary>
        /// Forwards every argument to the longer overload and passes null for the two parameters
        /// that follow tonnageOverTNS there.
        /// </summary>
        public static QuoteItem CreateOrUpdateQuoteItem(int? itemId, int? quoteId, string userName,
        string productCode, string unitCode, string outletCode, string tipOutlet, decimal Quantity,
        string haulierCode, decimal productPrice, decimal? productPriceCH, decimal? unitPriceCH, decimal haulageBuy, decimal haulageSell, string haulageBuyUnit, string haulageSellUnit, int? parentQuoteItemId,
        DateTime? itemStartDate, string customerRef, string wasteTypeCode, string ewcCode, bool tonnageCharge,
        decimal? tonnageChargeValue, decimal? tonnageOverTNS, decimal? tonnageChargeValueCH, decimal? tonnageOverTNSCH, string tonnageCustOrderNo, string quoteItemNotes,
        string taxCode, string vatCode, string PermitId, int? penId, string vehicleType, bool live, string priceUpdateType, string priceUpdateFixedDateTime,
        string frequency, string liftsPerWeek, bool? createBinsForAddress,
        bool? selfContainedCharge, string selfChargeUpToDate, string tableName, string ref1, string ref2, string ref3, string productPriceBuySell, string quoteType, int? loadSize, ResourceManager loggingResources, int? orderingNumber, decimal? minPrice, decimal? maxPrice, ZalroniaDataContext dc)
        {
            return CreateOrUpdateQuoteItem(itemId, quoteId, userName, productCode, unitCode, outletCode, tipOutlet, Quantity, haulierCode, productPrice, productPriceCH, unitPriceCH, haulageBuy, haulageSell, haulageBuyUnit, haulageSellUnit, parentQuoteItemId, itemStartDate, customerRef, wasteTypeCode, ewcCode, tonnageCharge, tonnageChargeValue, tonnageOverTNS, null, null, tonnageChargeValueCH, tonnageOverTNSCH, tonnageCustOrderNo, quoteItemNotes, taxCode, vatCode, PermitId, penId, vehicleType, live, priceUpdateType, priceUpdateFixedDateTime, frequency, liftsPerWeek, createBinsForAddress, selfContainedCharge, selfChargeUpToDate, tableName, ref1, ref2, ref3, productPriceBuySell, quoteType, loadSize, loggingResources, orderingNumber, minPrice, maxPrice, dc);
        }
        #endregion
    }
}
