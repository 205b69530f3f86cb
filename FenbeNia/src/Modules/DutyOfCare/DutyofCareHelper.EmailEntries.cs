/*
 * Queues duty-of-care documents from an unsigned run for emailing, and builds HTML table rows that
 * describe trade contracts and skip orders. The email method first resolves the run's company and
 * mail template. It then makes two passes over the run's unsigned entries: the first picks entries
 * whose account takes emailed documents and has a contact who can receive them, and the second
 * picks entries whose site address has such a contact. Both passes share one mail run tracker,
 * which is created only when a pass finds a match, and each pass checks the mail queue before
 * adding an item. The HTML helpers append rows to the caller's StringBuilder and return the same
 * builder.
 */
using LumenWorks.Framework.IO.Csv;
using Microsoft.Reporting.WebForms;
using PagedList;
using Zalronia.DataBase;
using Zalronia.Core;
using System;
using System.Data.Linq;
using System.Data.SqlTypes;
using System.Linq;
using System.Web;
using System.Text;

namespace FenbeNia.Modules.DutyOfCare
{
    public partial class DutyofCareHelper
    {
        /// <summary>
        /// Returns "N emails scheduled, ", where N is the number of non-deleted queue rows on the
        /// tracker. It returns an empty string when no template is found, and in that case nothing
        /// is queued or flagged.
        /// </summary>
        public static string GenerateDutyOfCareEntriesForEmailForUnsignedRun(int docRunTrackerId, string username, ZalroniaDataContext dc)
        {
            // companyId stays null when the run tracker is missing or deleted, and the template
            // lookup then gets a null company.
            int? companyId = null;
            var tr = dc.DocRunTrackers.FirstOrDefault(a => a.Deleted == false && a.Id == docRunTrackerId);
            if (tr != null)
                companyId = CompanyHelper.GetCompanyIdFromOutletId(tr.OutletId, dc);

            // The template is looked up before any query runs, because its Id is stored on the run
            // tracker if one is created.
            var template = MailRunTrackerHelper.GetMailTemplate(null, MailTrackerRunType.DutyOfCare, companyId, dc);
            var str = "";
            if (template != null)
            {
                var templateId = template.Id;
                // One tracker id is shared by both levels, so items from the account pass and the
                // address pass end up on the same run.
                long? mailRunTrackerId = null;

                //LEVEL 1 - ACCOUNT FIRST, FALLBACK TO ADDRESS
                var docqueAccount = (from doc in dc.DutyofCareUnsigneds
                                     where doc.DocRunTrackerId == docRunTrackerId &&
                                     doc.Deleted == false &&
                                     (
                                        doc.DutyofCare.ContractId.HasValue ?
                                            (doc.DutyofCare.TradeContract.Account != null && doc.DutyofCare.TradeContract.Account.EmailInvoices
                                                && doc.DutyofCare.TradeContract.Account.Contacts.Any(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "")
                                            ) :
                                        doc.DutyofCare.SkipOrderId.HasValue ?
                                            (doc.DutyofCare.SkipOrder.Account != null && doc.DutyofCare.SkipOrder.Account.EmailInvoices
                                                && doc.DutyofCare.SkipOrder.Account.Contacts.Any(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "")
                                            ) :
                                        doc.DutyofCare.AddressId.HasValue ?
                                            (doc.DutyofCare.Address != null
                                            && doc.DutyofCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null) != null
                                            && doc.DutyofCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account != null
                                            && doc.DutyofCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account.EmailInvoices
                                            && doc.DutyofCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account.Contacts.Any(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "")
                                            ) : false
                                    )
                                    select new DoCEmailDataItem
                                    {
                                        // The account comes from the contract if there is one,
                                        // otherwise from the skip order, otherwise from the
                                        // address's current account link, which is the first one
                                        // with no EndDate. Entries without a current link get a
                                        // null AccountId.
                                        AccountId = doc.DutyofCare.ContractId.HasValue ? doc.DutyofCare.TradeContract.AccountId : doc.DutyofCare.SkipOrderId.HasValue ? doc.DutyofCare.SkipOrder.AccountId :
                                                    (doc.DutyofCare.Address != null & doc.DutyofCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null) != null
                                                    ? (int?)doc.DutyofCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account.Id : (int?)null),
                                        AddressId = doc.DutyofCare.AddressId,
                                        DutyOfCareId = doc.DutyofCareId.Value,
                                        DocUnassignedItem = doc,
                                        Contact = doc.DutyofCare.ContractId.HasValue ? doc.DutyofCare.TradeContract.Account.Contacts.FirstOrDefault(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "") :
                                                  doc.DutyofCare.SkipOrderId.HasValue ? doc.DutyofCare.SkipOrder.Account.Contacts.FirstOrDefault(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "") :
                                                  doc.DutyofCare.AddressId.HasValue && doc.DutyofCare.Address != null && doc.DutyofCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null) != null
                                                    && doc.DutyofCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account != null ? doc.DutyofCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account.Contacts.FirstOrDefault(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "") : null
                                    }).Distinct();
                // Count() and the foreach below each run the query against the database, so the
                // rows counted here are fetched again when looping.
                if (docqueAccount.Count() > 0)
                {
                    // In this first pass the id is still null here, so a tracker is created as
                    // soon as at least one account-level entry qualifies.
                    if (!mailRunTrackerId.HasValue)
                        mailRunTrackerId = MailRunTrackerHelper.CreateRunTracker(null, docRunTrackerId, templateId, username, MailTrackerRunType.DutyOfCare, dc);

                    foreach (var doc in docqueAccount)
                    {
                        // Skips an entry already queued on this tracker for the same duty-of-care
                        // record and account. For example, two unsigned rows that point to duty of
                        // care 42 and account 7 produce only one mail item.
                        var dcCount = dc.MailQues.Where(mq => mq.MailRunTrackerId == mailRunTrackerId && mq.DutyOfCareId == doc.DutyOfCareId && mq.AccountId == doc.AccountId && mq.Deleted == false).Count();
                        if (dcCount == 0)
                        {
                            // The unsigned entry is flagged, and the flag is saved with
                            // SubmitChanges, before its mail item is added, so each queued entry
                            // is saved one at a time.
                            doc.DocUnassignedItem.IsSetForEmail = true;
                            dc.SubmitChanges();

                            // Level 1 items carry the account but a null address. The attachment
                            // path points at the print handler with the duty-of-care id, e.g.
                            // docid=42.
                            MailRunTrackerHelper.AddMailItem(mailRunTrackerId.Value, null, doc.AccountId, null, null, doc.DutyOfCareId, null
                                , doc.Email, doc.EmailCc, "", "/Modules/ViewDutyOfCarePrint.ashx?docid=" + doc.DutyOfCareId, dc);
                        }
                    }
                }

                //LEVEL 2 - ADDRESS WITH NO ACCOUNT SETUP OR ACCOUNT WITHOUT CONTACTS, SEND TO ADDRESS OWNERS
                var docqueAddress = (from doc in dc.DutyofCareUnsigneds
                                     where doc.DocRunTrackerId == docRunTrackerId &&
                                     doc.Deleted == false &&
                                     (
                                        doc.DutyofCare.ContractId.HasValue && doc.DutyofCare.TradeContract.Address != null ?
                                            doc.DutyofCare.TradeContract.Address.Contacts.Any(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "") :
                                        doc.DutyofCare.SkipOrderId.HasValue ?
                                            doc.DutyofCare.SkipOrder.Address.Contacts.Any(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "") :
                                        doc.DutyofCare.AddressId.HasValue ?
                                            (doc.DutyofCare.Address != null
                                            && doc.DutyofCare.Address.Contacts.Any(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "")
                                            ) : false
                                    )
                                     select new DoCEmailDataItem
                                     {
                                         // Unlike level 1, the address fallback here also checks
                                         // that the linked account exists before taking its Id.
                                         // AddressId comes from the contract, then the skip order,
                                         // then the record's own address.
                                         AccountId = doc.DutyofCare.ContractId.HasValue ? doc.DutyofCare.TradeContract.AccountId : doc.DutyofCare.SkipOrderId.HasValue ? doc.DutyofCare.SkipOrder.AccountId :
                                                    (doc.DutyofCare.Address != null & doc.DutyofCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null) != null
                                                       && doc.DutyofCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account != null ? (int?)doc.DutyofCare.Address.AccountAddresses.FirstOrDefault(a => a.EndDate == null).Account.Id : (int?)null),
                                         AddressId = doc.DutyofCare.ContractId.HasValue ? doc.DutyofCare.TradeContract.AddressId : doc.DutyofCare.SkipOrderId.HasValue ? doc.DutyofCare.SkipOrder.AddressId
                                            : doc.DutyofCare.AddressId,
                                         DutyOfCareId = doc.DutyofCareId.Value,
                                         DocUnassignedItem = doc,
                                         Contact = doc.DutyofCare.ContractId.HasValue && doc.DutyofCare.TradeContract.Address != null ? doc.DutyofCare.TradeContract.Address.Contacts.FirstOrDefault(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "") :
                                                  doc.DutyofCare.SkipOrderId.HasValue ? doc.DutyofCare.SkipOrder.Address.Contacts.FirstOrDefault(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "") :
                                                    doc.DutyofCare.AddressId.HasValue ? doc.DutyofCare.Address.Contacts.FirstOrDefault(c => !c.Deleted && c.ReceiveEmailDocs && c.Email != "") : null
                                     }).Distinct();
                // This pass runs whether or not level 1 queued anything, and the qualifying rows
                // can overlap with level 1's.
                if (docqueAddress.Count() > 0)
                {
                    // If level 1 found nothing, the tracker is created here instead, so there is
                    // at most one tracker per call.
                    if (!mailRunTrackerId.HasValue)
                        mailRunTrackerId = MailRunTrackerHelper.CreateRunTracker(null, docRunTrackerId, templateId, username, MailTrackerRunType.DutyOfCare, dc);

                    foreach (var doc in docqueAddress)
                    {
                        // A match on either the address or the account counts as already queued.
                        // So an entry that level 1 queued for account 7 is skipped here even
                        // though it now has an address, and two records at the same address on one
                        // duty-of-care id queue only once.
                        var dcCount = dc.MailQues.Where(mq => mq.MailRunTrackerId == mailRunTrackerId && mq.DutyOfCareId == doc.DutyOfCareId && (mq.AddressId == doc.AddressId || mq.AccountId == doc.AccountId) && mq.Deleted == false).Count();
                        if (dcCount == 0)
                        {
                            doc.DocUnassignedItem.IsSetForEmail = true;
                            dc.SubmitChanges();

                            // Level 2 items pass both the account and the address, unlike level 1,
                            // which passes only the account.
                            MailRunTrackerHelper.AddMailItem(mailRunTrackerId.Value, null, doc.AccountId, doc.AddressId, null, doc.DutyOfCareId, null
                                , doc.Email, doc.EmailCc, "", "/Modules/ViewDutyOfCarePrint.ashx?docid=" + doc.DutyOfCareId, dc);
                        }
                    }
                }

                // Counts every non-deleted queue row on the tracker, which covers both levels
                // together. It does not count only the rows added in this call's loops.
                var templateCount = dc.MailQues.Where(a => a.MailRunTrackerId == mailRunTrackerId && a.Deleted == false).Count();
                str = templateCount + " emails scheduled, ";
            }
            return str;
        }

        /// <summary>
        /// Appends label/value rows for a contract using the caller's label texts. Values are
        /// HTML-encoded; labels are inserted as given. With bySite and showAddress, the account and
        /// address rows come first; without bySite, they come last; with bySite but not
        /// showAddress, they are left out.
        /// </summary>
        private static StringBuilder SetContractDetails(StringBuilder sb, TradeContract tc, string contractNumber, string customerOrderRef, string startDate, string endDate, string account, string address, string supplier, bool showAddress = true, bool bySite = false)
        {
            if (tc != null)
            {
                // This is the only place the account and address block goes before the contract
                // fields.
                if (bySite && showAddress)
                    DisplayAccountAndAddress(sb, tc, null, account, address, supplier);

                // The contract number links to the contract page by Id, and only the displayed
                // number is encoded.
                if (!string.IsNullOrEmpty(tc.ContractNo))
                    sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td>{1}</td></tr>", contractNumber, string.Format("<a target='_blank' href='/Modules/Trade/Contracts/Contract.aspx?id={0}'>{1}</a>", tc.Id, HttpUtility.HtmlEncode(tc.ContractNo))));

                if (!string.IsNullOrEmpty(tc.CustomerOrderRef))
                    sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td>{1}</td></tr>", customerOrderRef, HttpUtility.HtmlEncode(tc.CustomerOrderRef)));

                // Spacer row that separates the reference rows from the date rows. It is written
                // even when both reference rows were skipped.
                sb.AppendLine("<tr><td colspan='2'>&nbsp;</td></tr>");

                // Dates use the server's short date format; a missing date leaves out the whole
                // row rather than showing an empty value.
                if (tc.StartDate.HasValue)
                    sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td>{1}</td></tr>", startDate, tc.StartDate.HasValue ? tc.StartDate.Value.ToShortDateString() : ""));

                if (tc.EndDate.HasValue)
                    sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td>{1}</td></tr>", endDate, tc.EndDate.HasValue ? tc.EndDate.Value.ToShortDateString() : ""));

                // A second spacer, written before the account block in the non-site layout.
                sb.AppendLine("<tr><td colspan='2'>&nbsp;</td></tr>");

                if (!bySite)
                    DisplayAccountAndAddress(sb, tc, null, account, address, supplier);
            }
            return sb;
        }

        /// <summary>
        /// The account is taken from the contract when one is passed, otherwise from the skip
        /// order. The address and supplier rows are only written for contracts, so a skip order
        /// produces at most the two account rows.
        /// </summary>
        private static void DisplayAccountAndAddress(StringBuilder sb, TradeContract tc, SkipOrder so, string account, string address, string supplier)
        {
            var ac = tc != null ? tc.Account : so?.Account;
            if (ac != null)
            {
                sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td>{1}</td></tr>", account, HttpUtility.HtmlEncode(ac.AccountNo)));
                // The second account row has an empty label, so the linked account name sits under
                // the account number.
                sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td>{1}</td></tr>", "", string.Format("<a target='_blank' href='/Customers/Accounts/AccountDetails.aspx?AccountId={0}'>{1}</a>", ac.Id, HttpUtility.HtmlEncode(ac.Name))));
            }
            if (tc != null && tc.Address != null)
            {
                sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td>{1}</td></tr>", address, string.Format("<a target='_blank' href='/Customers/Addresses/AddressDetails.aspx?AddressId={0}'>{1}</a>", tc.AddressId, HttpUtility.HtmlEncode(tc.Address.AddressNo))));
                // The address text comes from AddressHelper joined with <br/> line breaks and is
                // inserted without encoding here.
                sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td>{1}</td></tr>", "", AddressHelper.GetAddressAsString(tc.Address, "<br/>")));
            }

            // Any exception while reading the supplier is caught and ignored. Rows already
            // appended stay in the builder, and the supplier rows are simply left out.
            try
            {
                if (tc != null && tc.Supplier != null)
                {
                    sb.AppendLine("<tr><td colspan='2'>&nbsp;</td></tr>");
                    sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td>{1}</td></tr>", supplier, HttpUtility.HtmlEncode(tc.Supplier.Name)));
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes one table row of four cells for a contract: linked number, customer reference,
        /// start date, end date. An empty cell stands in for each missing value, so the columns
        /// stay aligned across rows.
        /// </summary>
        private static StringBuilder SetContractDetailsBySite(StringBuilder sb, TradeContract tc)
        {
            if (tc != null)
            {
                sb.AppendLine("<tr>");
                // The link targets the contract page by Id, the same as in the label/value layout.
                if (!string.IsNullOrEmpty(tc.ContractNo))
                    sb.AppendLine(string.Format("<td>{0}</td>", string.Format("<a target='_blank' href='/Modules/Trade/Contracts/Contract.aspx?id={0}'>{1}</a>", tc.Id, HttpUtility.HtmlEncode(tc.ContractNo))));
                else
                    sb.AppendLine("<td></td>");

                if (!string.IsNullOrEmpty(tc.CustomerOrderRef))
                    sb.AppendLine(string.Format("<td>{0}</td>", HttpUtility.HtmlEncode(tc.CustomerOrderRef)));
                else
                    sb.AppendLine("<td></td>");

                if (tc.StartDate.HasValue)
                    sb.AppendLine(string.Format("<td>{0}</td>", tc.StartDate.HasValue ? tc.StartDate.Value.ToShortDateString() : ""));
                else
                    sb.AppendLine("<td></td>");

                // The end date is the last cell; a null end date still gives an empty cell, so
                // every row has four cells.
                if (tc.EndDate.HasValue)
                    sb.AppendLine(string.Format("<td>{0}</td>", tc.EndDate.HasValue ? tc.EndDate.Value.ToShortDateString() : ""));
                else
                    sb.AppendLine("<td></td>");

                // Nothing is written for a null contract, so the caller's row count matches only
                // the non-null records.
                sb.AppendLine("</tr>");
            }
            return sb;
        }

        /// <summary>
        /// Writes one row of three cells for a skip order: linked order number, customer order
        /// number, and date. Empty cells fill missing values, and a null order writes nothing.
        /// </summary>
        private static StringBuilder SetSkipOrderDetailsBySite(StringBuilder sb, SkipOrder so)
        {
            if (so != null)
            {
                sb.AppendLine("<tr>");
                // The order number links to the skip input screen by order Id; only the shown text
                // is encoded.
                if (!string.IsNullOrEmpty(so.OrderNo))
                    sb.AppendLine(string.Format("<td>{0}</td>", string.Format("<a target='_blank' href='/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderId={0}'>{1}</a>", so.Id, HttpUtility.HtmlEncode(so.OrderNo))));
                else
                    sb.AppendLine("<td></td>");

                if (!string.IsNullOrEmpty(so.CustOrderNo))
                    sb.AppendLine(string.Format("<td>{0}</td>", HttpUtility.HtmlEncode(so.CustOrderNo)));
                else
                    sb.AppendLine("<td></td>");

                // The skip order has a single date, so this layout has one column fewer than the
                // contract layout.
                if (so.Date.HasValue)
                    sb.AppendLine(string.Format("<td>{0}</td>", so.Date.HasValue ? so.Date.Value.ToShortDateString() : ""));
                else
                    sb.AppendLine("<td></td>");

                sb.AppendLine("</tr>");
            }
            return sb;
        }

        /// <summary>
        /// Skip-order version of the contract details: the same ordering rules for the account
        /// block and the same spacer rows, but with a single date row. Because no contract is
        /// passed on, only the account rows appear in that block.
        /// </summary>
        private static StringBuilder SetSkipOrderDetails(StringBuilder sb, SkipOrder so, string orderNo, string customerOrderRef, string date, string account, string address, string supplier, bool showAddress = true, bool bySite = false)
        {
            if (so != null)
            {
                if (bySite && showAddress)
                    DisplayAccountAndAddress(sb, null, so, account, address, supplier);

                // The order number links to the skip input screen, and the customer order number
                // is shown as encoded text.
                if (!string.IsNullOrEmpty(so.OrderNo))
                    sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td>{1}</td></tr>", orderNo, string.Format("<a target='_blank' href='/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderId={0}'>{1}</a>", so.Id, HttpUtility.HtmlEncode(so.OrderNo))));

                if (!string.IsNullOrEmpty(so.CustOrderNo))
                    sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td>{1}</td></tr>", customerOrderRef, HttpUtility.HtmlEncode(so.CustOrderNo)));

                sb.AppendLine("<tr><td colspan='2'>&nbsp;</td></tr>");

                if (so.Date.HasValue)
                    sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td>{1}</td></tr>", date, so.Date.HasValue ? so.Date.Value.ToShortDateString() : ""));

                sb.AppendLine("<tr><td colspan='2'>&nbsp;</td></tr>");

                // In the non-site layout the account block goes after the order fields, as in the
                // contract version.
                if (!bySite)
                    DisplayAccountAndAddress(sb, null, so, account, address, supplier);
            }
            return sb;
        }
    }
}
