/*
 * Builds the items, prices and year labels for duty-of-care documents, and queues emails for those
 * still unsigned. GetRenewalDate is the shared core. It turns a configured or derived day/month
 * rollover into a renewal date, which GetStartPrice, GetLastDutyOfCareDate and GetYearIdentifier
 * all build on. CreateMailRunForAccAdd filters unsigned documents by module, account and address,
 * then creates one tracker plus one queue entry per document. These are submitted together only
 * after every document has found a recipient. SetDocumentItems links a saved document to the trade
 * contracts or skip orders found for its address and period.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Zalronia.Core;
using FenbeNia;
using DataBase = Zalronia.DataBase;

namespace FenbeNia.Modules.DutyOfCare
{
    public partial class DutyofCareHelper
    {
        /// <summary>
        /// Only Waste and Collection add items; any other module type leaves the document without
        /// items. doc.Id is copied into each item, so the document must already have its id. Each
        /// item is submitted on its own, so a failure partway keeps the items already saved.
        /// </summary>
        private static void SetDocumentItems(DataBase.DutyofCare doc, string username, OperationJobType ModuleType,  Zalronia.DataBase.ZalroniaDataContext dc)
        {
            List<int> contractIds = new List<int>();
            List<long> skiporderIds = new List<long>();
            

            switch (ModuleType)
            {
                case OperationJobType.Waste:
                    // Null dates become DateTime.MinValue for the trade contract lookup, whereas
                    // the skip order lookup below receives the nullable dates unchanged.
                    contractIds = GetDOCTradeContractIdsForAddress(doc.AddressId, doc.DateFrom ?? DateTime.MinValue, doc.DateTo ?? DateTime.MinValue, dc);

                    foreach (int con in contractIds)
                    {
                        var dcitem = new DataBase.DutyOfCareItem()
                            {
                                Created = DateTime.Now,
                                CreatedBy = username,
                                LastModified = DateTime.Now,
                                LastModifiedBy = username,
                                ContractId = con,
                                DOCId = doc.Id
                            };
                        // SubmitChanges inside the loop means one database round trip per contract
                        // rather than one for the whole set.
                        dc.DutyOfCareItems.InsertOnSubmit(dcitem);
                        dc.SubmitChanges();
                    }
                    break;

                case OperationJobType.Collection:
                    skiporderIds = GetDOCSkipOrderIdsForAddress(doc.AddressId, doc.DateFrom, doc.DateTo, dc);
                    
                    foreach (long con in skiporderIds)
                    {
                        var dcitem = new DataBase.DutyOfCareItem()
                            {
                                Created = DateTime.Now,
                                CreatedBy = username,
                                LastModified = DateTime.Now,
                                LastModifiedBy = username,
                                SkipOrderId = con,
                                DOCId = doc.Id
                            };
                        dc.DutyOfCareItems.InsertOnSubmit(dcitem);
                        dc.SubmitChanges();
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the id of a non-deleted document for the contract whose range covers the current
        /// moment, or null when none does. No ordering is applied, so which of several matches
        /// comes back is left to the database.
        /// </summary>
        public static int? HasContractGotDutyOfCareNow(int contractId, ZalroniaDataContext dc)
        {
            var doc = dc.DutyofCares.Where(d => d.Deleted == false && (d.DateFrom <= DateTime.Now && d.DateTo >= DateTime.Now) && d.ContractId == contractId).FirstOrDefault();
            return doc == null ? new int?() : doc.Id;
        }

        /// <summary>
        /// Unlike the method above, this needs only DateTo not to have passed, so a document
        /// starting in the future also counts. Among several matches, the highest Id wins.
        /// </summary>
        public static int? HasContractGotDutyOfCare(int contractId, ZalroniaDataContext dc)
        {
            var doc = dc.DutyofCares.Where(d => d.Deleted == false && d.DateTo >= DateTime.Now && d.ContractId == contractId).OrderByDescending(d => d.Id).FirstOrDefault();
            return doc == null ? new int?() : doc.Id;
        }

        /// <summary>
        /// The price covers the span from the start up to the renewal date, charged as a monthly
        /// share of the configured annual price. dateInfoString receives the month count as {0} and
        /// the renewal date as {1}.
        /// </summary>
        public static ReturnObject GetStartPrice(string startdate, string dateInfoString, ZalroniaDataContext dc)
        {
            ReturnObject ret = new ReturnObject();
            // Without a start date, pricing runs from the current time, and GetRenewalDate also
            // uses now.
            DateTime? dateFrom = DateTime.Now;
            if (!string.IsNullOrEmpty(startdate))
            {
                // Convert.ToDateTime parses with the current culture, and an unparseable start
                // string throws rather than falling back to now.
                dateFrom = Convert.ToDateTime(startdate + " 00:00:00");
            }

            DateTime renDate = GetRenewalDate(startdate, dc);


            TimeSpan dateDiff = renDate.Subtract(dateFrom.Value);
            // Whole days are divided into 31-day blocks and the result is rounded to the nearest
            // month. With 200 days, 200 / 31 gives about 6.45, so 6 months.
            decimal days = dateDiff.Days / 31m;
            int months = Convert.ToInt32(Math.Round(days, 0));
            // Decimal division keeps the monthly share unrounded until the end. An annual 100
            // gives 8.3333…, and 6 months of that rounds to 50.00 rather than the 49.98 an early
            // rounding would give.
            decimal docPerMonth = AppConfig.Value.Trade.DutyOfCarePrice / 12;
            decimal price = docPerMonth * months;
            ret.Value = Math.Round(price, 2).ToString();
            ret.DateInfo = string.Format(dateInfoString, months, renDate.ToShortDateString());
            return ret;
        }

        /// <summary>
        /// The last covered day is the day before renewal. With a rollover of 01/03, that is the
        /// last day of February in the renewal year.
        /// </summary>
        public static DateTime GetLastDutyOfCareDate(string startDate, ZalroniaDataContext dc)
        {
            DateTime renDate = GetRenewalDate(startDate, dc);
            return renDate.AddDays(-1);
        }

        /// <summary>
        /// Callers that give no module type get the trade contract (Waste) behaviour.
        /// </summary>
        public static string CreateMailRunForAccAdd(long? accountId, long? addressId, string username, ZalroniaDataContext dc)
        {
            return CreateMailRunForAccAdd(accountId, addressId, username, OperationJobType.Waste, dc);
        }

        /// <summary>
        /// Returns "" when no ids are given or no documents match. It returns an "e|" message with
        /// an HTML link when the template or a recipient is missing, and an "s|" message once the
        /// run is saved.
        /// </summary>
        public static string CreateMailRunForAccAdd(long? accountId, long? addressId, string username, OperationJobType moduleType, ZalroniaDataContext dc)
        {
            string results = "";
            if (accountId != null || addressId != null)
            {
                int? companyId = null;
                // The account wins over the address when both are given, but only for choosing the
                // company whose template is used.
                if (accountId != null)
                {
                    companyId = CompanyHelper.GetCompanyIdFromAccountId((long)accountId, dc);
                }
                else
                {
                    companyId = CompanyHelper.GetCompanyIdFromAddressId((long)addressId, dc);
                }

                // The template is looked up for that company. Without one, nothing is queued and
                // the template error is returned.
                MailTemplate mailTemp = MailRunTrackerHelper.GetMailTemplate(null, MailTrackerRunType.DutyOfCare, companyId, dc);

                if (mailTemp != null)
                {
                    IQueryable<DutyofCare> datasource = dc.DutyofCares.Where(d => !d.Deleted && !d.Signed);
                    // Waste keeps contract-linked documents and matches the ids through the trade
                    // contract, while Collection does the same through the skip order. Any other
                    // module type skips this and the block below, so every unsigned, non-deleted
                    // document qualifies.
                    if (moduleType == OperationJobType.Waste)
                    {
                        datasource = datasource.Where(d => d.ContractId != null);
                        if (accountId != null)
                        {
                            // When both ids are given, the account and address filters combine, so
                            // a document must match both.
                            datasource = datasource.Where(d => d.TradeContract.AccountId == accountId);
                        }
                        if (addressId != null)
                        {
                            datasource = datasource.Where(d => d.TradeContract.AddressId == addressId);
                        }
                    }
                    else if (moduleType == OperationJobType.Collection)
                    {
                        datasource = datasource.Where(d => d.SkipOrderId != null);
                        if (accountId != null)
                        {
                            datasource = datasource.Where(d => d.SkipOrder.AccountId == accountId);
                        }
                        if (addressId != null)
                        {
                            datasource = datasource.Where(d => d.SkipOrder.AddressId == addressId);
                        }
                    }

                    if (moduleType == OperationJobType.Waste || moduleType == OperationJobType.Collection)
                    {
                        if (accountId != null)
                        {
                            // The condition parses as (address run with an address) ? check :
                            // true. Address-run documents pass only while their address has an
                            // open-ended account link to this account; all other documents pass
                            // untouched.
                            datasource = datasource.Where(d => d.RunType == (int)DutyOfCareType.Address && d.AddressId != null ? d.Address.AccountAddresses.Any(a => a.EndDate == null && a.AccountId == accountId) == true : true);
                        }
                        if (addressId != null)
                        {
                            // The same grouping applies here: only address-run documents with an
                            // address are compared with addressId.
                            datasource = datasource.Where(d => d.RunType == (int)DutyOfCareType.Address && d.AddressId != null ? d.AddressId == addressId : true);
                        }
                    }
                    
                    if (datasource != null)
                    {
                        // Any() runs its own query. With no matching documents, nothing is created
                        // and the result stays empty.
                        if (datasource.Any())
                        {
                            var tracker = new DataBase.MailRunTracker();
                            tracker = new DataBase.MailRunTracker();
                            tracker.Created = DateTime.Now;
                            tracker.CreatedBy = username;
                            tracker.MailTemplate = mailTemp;
                            tracker.RunType = (int)MailTrackerRunType.DutyOfCare;
                            // One tracker is shared by every queue entry in this run and is saved
                            // with them by the single SubmitChanges below.
                            dc.MailRunTrackers.InsertOnSubmit(tracker);

                            foreach (var doc in datasource)
                            {
                                var mailQue = new DataBase.MailQue();
                                mailQue.Status = (int)MailStatus.Active;
                                mailQue.Created = DateTime.Now;
                                mailQue.CreatedBy = username;
                                mailQue.MailRunTracker = tracker;
                                // The setting is read once per document, with false passed as the
                                // fallback. For document 42, true gives
                                // /Modules/ViewDutyOfCarePrint.ashx?docid=42, and false inserts
                                // Trade/Contracts/ before the handler name.
                                bool newpage = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("docusenewpage", dc), false);
                                mailQue.AttachmentUrl = "/Modules/" + (newpage ? "" : "Trade/Contracts/") + "ViewDutyOfCarePrint.ashx?docid=" + doc.Id;
                                mailQue.DutyOfCareId = doc.Id;
                                // The recipient source is chosen in order: trade contract, then
                                // skip order, then the document's own address. Within each source
                                // the address contact is assigned last, so it overrides the
                                // account contact.
                                if (doc.TradeContract != null)
                                {
                                    mailQue.Account = doc.TradeContract.Account;
                                    mailQue.Address = doc.TradeContract.Address;
                                    if (doc.TradeContract.Account != null)
                                    {
                                        // The first contact that is not deleted, is flagged for
                                        // emailed documents and has a non-empty email becomes To,
                                        // and its CC address goes along with it.
                                        var contact = doc.TradeContract.Account.Contacts.Where(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "").FirstOrDefault();
                                        if (contact != null)
                                        {
                                            mailQue.To = contact.Email;
                                            mailQue.Cc = contact.EmailCC;
                                        }
                                    }
                                    if (doc.TradeContract.Address != null)
                                    {
                                        var contact = doc.TradeContract.Address.Contacts.Where(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "").FirstOrDefault();
                                        if (contact != null)
                                        {
                                            mailQue.To = contact.Email;
                                            mailQue.Cc = contact.EmailCC;
                                        }
                                    }
                                    // A single document without a recipient stops the whole run.
                                    // Returning here skips SubmitChanges, so no tracker or queue
                                    // entry from this call is saved. The message names the DOCRef
                                    // and links to the account and address where they exist.
                                    if (string.IsNullOrEmpty(mailQue.To))
                                    {
                                        results = string.Format("e|Run stopped: A valid contact was not found on the {1} or {2} for DoC {0}. A contact must have 'Receive Email Invoices' ticked and have an email address to be valid",
                                        doc.DOCRef, (mailQue.Account != null ? "<a href=\"/Customers/Accounts/AccountDetails.aspx?accountId=" + mailQue.Account.Id + "\" target=\"_blank\">account</a>" : "account"),
                                        (mailQue.Address != null ? "<a href=\"/Customers/Addresses/AddressDetails.aspx?addressId=" + mailQue.Address.Id + "\" target=\"_blank\">address</a>" : "address"));
                                        return results;
                                    }
                                }
                                else if (doc.SkipOrder != null)
                                {
                                    mailQue.Account = doc.SkipOrder.Account;
                                    mailQue.Address = doc.SkipOrder.Address;
                                    if (doc.SkipOrder.Account != null)
                                    {
                                        var contact = doc.SkipOrder.Account.Contacts.Where(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "").FirstOrDefault();
                                        if (contact != null)
                                        {
                                            mailQue.To = contact.Email;
                                            mailQue.Cc = contact.EmailCC;
                                        }
                                    }
                                    if (doc.SkipOrder.Address != null)
                                    {
                                        var contact = doc.SkipOrder.Address.Contacts.Where(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "").FirstOrDefault();
                                        if (contact != null)
                                        {
                                            mailQue.To = contact.Email;
                                            mailQue.Cc = contact.EmailCC;
                                        }
                                    }
                                    // The skip order branch applies the same stop rule, with the
                                    // same skip of SubmitChanges, as the trade contract branch.
                                    if (string.IsNullOrEmpty(mailQue.To))
                                    {
                                        results = string.Format("e|Run stopped: A valid contact was not found on the {1} or {2} for DoC {0}. A contact must have 'Recieve Email Invoices' ticked and have an email address to be valid",
                                        doc.DOCRef, (mailQue.Account != null ? "<a href=\"/Customers/Accounts/AccountDetails.aspx?accountId=" + mailQue.Account.Id + "\" target=\"_blank\">account</a>" : "account"),
                                        (mailQue.Address != null ? "<a href=\"/Customers/Addresses/AddressDetails.aspx?addressId=" + mailQue.Address.Id + "\" target=\"_blank\">address</a>" : "address"));
                                        return results;
                                    }
                                }
                                else if(doc.Address != null)
                                {
                                    
                                    // The account comes from the first open-ended account link of
                                    // the address. With no such link, the account stays null and
                                    // only the address contacts are tried.
                                    mailQue.Account = doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null) != null ? doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account : null;
                                    mailQue.Address = doc.Address;

                                    if (doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null) != null)
                                    {
                                        var contact = doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account != null ? doc.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account.Contacts.Where(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "").FirstOrDefault() : null;
                                        if (contact != null)
                                        {
                                            mailQue.To = contact.Email;
                                            mailQue.Cc = contact.EmailCC;
                                        }
                                    }
                                    {

                                        var contact = doc.Address.Contacts.Where(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "").FirstOrDefault();
                                        if (contact != null)
                                        {
                                            mailQue.To = contact.Email;
                                            mailQue.Cc = contact.EmailCC;
                                        }


                                    }
                                    if (string.IsNullOrEmpty(mailQue.To))
                                    {
                                        results = string.Format("e|Run stopped: A valid contact was not found on the {1} or {2} for DoC {0}. A contact must have 'Receive Email Invoices' ticked and have an email address to be valid",
                                        doc.DOCRef, (mailQue.Account != null ? "<a href=\"/Customers/Accounts/AccountDetails.aspx?accountId=" + mailQue.Account.Id + "\" target=\"_blank\">account</a>" : "account"),
                                        (mailQue.Address != null ? "<a href=\"/Customers/Addresses/AddressDetails.aspx?addressId=" + mailQue.Address.Id + "\" target=\"_blank\">address</a>" : "address"));
                                        return results;
                                    }
                                }
                                // Entries are only queued here. They reach the database in one
                                // batch after the loop, which is why an early return leaves none
                                // saved.
                                dc.MailQues.InsertOnSubmit(mailQue);
                            }

                            dc.SubmitChanges();
                            // The success message is set only when at least one document was
                            // queued, and it links to the page where the run is scheduled.
                            results = "s|New mail run tracker has been created, you can now <a href=\"/Finance/Invoicing/Email/MailRunTracker.aspx\" target=\"_blank\">schedule the run</a>";
                        }
                    }
                }
                else
                {
                    results = "e|Duty of Care Mail Template not found, go to <a href=\"/Finance/Invoicing/Email/MailTemplates.aspx\" target=\"_blank\">Mail Templates</a> to create one";
                }
            }
            return results;
        }

        /// <summary>
        /// Produces a two-digit year pair for the year that runs up to the renewal date. A start
        /// before a renewal in year 25 gives "2425", and a start on or after it gives "2526". The
        /// time of day is dropped, because the start is passed on as a short date string.
        /// </summary>
        public static string GetYearIdentifier(DateTime startDate, ZalroniaDataContext dc)
        {
            DateTime renDate = GetRenewalDate(startDate.ToShortDateString(), dc);
            if(startDate >= renDate)
            {
                return renDate.ToString("yy") + renDate.AddYears(1).ToString("yy");
            }
            else
            {
                return renDate.AddYears(-1).ToString("yy") + renDate.ToString("yy");
            }
        }

        /// <summary>
        /// The rollover comes from the configured DutyOfCareDate when set. Otherwise, in
        /// rolling-year mode with a start, the start's own day/month is used, moved one year on,
        /// which turns 29 February into 28 February. Failing both, the default is 01/03. The string
        /// is built day first and parsed with Convert.ToDateTime, so its meaning follows the
        /// current culture's date order.
        /// </summary>
        private static DateTime GetRenewalDate(string startDate, ZalroniaDataContext dc)
        {
            string rollOverDate = AppConfig.Value.Trade.DutyOfCareDate;
            if (string.IsNullOrEmpty(rollOverDate))
            {
                if (AppConfig.Value.Trade.RollingYear && !string.IsNullOrEmpty(startDate))
                {
                    
                    DateTime dateFrom = Convert.ToDateTime(startDate + " 00:00:00");
                    var end = dateFrom.AddYears(1);
                    rollOverDate = string.Format("{0}/{1}", end.Day, end.Month);
                }
                else
                {
                    rollOverDate = "01/03";
                }
                
            }

            DateTime renDate = DateTime.Now;
            DateTime st = DateTime.Now;
            if (!string.IsNullOrEmpty(startDate))
            {
                st = Convert.ToDateTime(startDate + " 00:00:00");
            }

            // The year always comes from the current clock, not the start. With 01/03, a start on
            // or after this year's 1 March renews next year, and an earlier start renews this
            // year. In rolling mode, a start dated this year therefore renews exactly one year
            // later.
            if (st >= Convert.ToDateTime(rollOverDate + "/" + DateTime.Now.Year.ToString() + " 00:00:00"))
            {
                // A start several years ahead still gets next year's rollover, so the renewal can
                // fall before the start.
                renDate = Convert.ToDateTime(rollOverDate + "/" + DateTime.Now.AddYears(1).Year.ToString() + " 00:00:00");
            }
            else
            {
                renDate = Convert.ToDateTime(rollOverDate + "/" + DateTime.Now.Year.ToString() + " 00:00:00");
            }

            return renDate;
        }
    }
}
