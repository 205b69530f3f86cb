/*
 * Static CRM case helpers that find a case's reference, build a paged list of a record's cases,
 * soft-delete cases, events and assignees, and email a case with its event history. Every method
 * works through the ZalroniaDataContext it is given. The delete methods set Deleted, LastModified
 * and LastModifiedBy on related rows and then call SubmitChanges once, so those rows change
 * together, and they log through LoggedDataHelper only after the submit. EmailCase fills
 * placeholder tags in a body and in row templates taken from settings, and relies on
 * ReplaceEmailTag to drop a tag's surrounding span when the tag's value is empty. No method here
 * removes a row; deleted data is only flagged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using FenbeNia.Finance;
using FenbeNia.CRM.Events;
using System.Linq.Expressions;
using Zalronia.Core.CRM;
using Zalronia.Core;
using System.Net.Mail;
using ZalroniaStoreDatabase;
using System.IO;
using LumenWorks.Framework.IO.Csv;
using System.Data;
using Case = Zalronia.Core.CRM.Case;

namespace FenbeNia.CRM.Cases
{
    public partial class CaseHelper
    {
        /// <summary>
        /// Maps a case type and its lookup id to the readable number of the linked record by
        /// reading one column of the matching table. The result is null when no row has that id or
        /// when the type has no case below. For General the id itself is the reference, so 42 gives
        /// "42".
        /// </summary>
        public static string GetCaseTypeRef(Case.Types type, int typeLookupId, ZalroniaDataContext dc)
        {
            string caseRef = null;

            switch (type)
            {
                case Case.Types.Account:
                    caseRef = dc.Accounts.Where(x => x.Id == typeLookupId).Select(x => x.AccountNo).FirstOrDefault();

                    break;

                case Case.Types.Address:
                    caseRef = dc.Addresses.Where(x => x.Id == typeLookupId).Select(x => x.AddressNo).FirstOrDefault();
                    break;

                case Case.Types.MaterialOrder:
                    caseRef = dc.MaterialOrders.Where(x => x.Id == typeLookupId).Select(x => x.OrderNo.ToString()).FirstOrDefault();
                    break;

                case Case.Types.MaterialJob:
                    caseRef = dc.MaterialJobs.Where(x => x.Id == typeLookupId).Select(x => x.TicketNo).FirstOrDefault();
                    break;

                case Case.Types.SkipOrder:
                    caseRef = dc.SkipOrders.Where(x => x.Id == typeLookupId).Select(x => x.OrderNo).FirstOrDefault();
                    break;

                case Case.Types.SkipJob:
                    caseRef = dc.SkipJobs.Where(x => x.Id == typeLookupId).Select(x => x.TicketNo).FirstOrDefault();
                    break;

                case Case.Types.Transaction:
                    caseRef = dc.Transactions.Where(x => x.Id == typeLookupId).Select(x => x.TicketNo).FirstOrDefault();
                    break;

                case Case.Types.Invoice:
                    caseRef = dc.Invoices.Where(x => x.Id == typeLookupId).Select(x => x.DocumentId.ToString()).FirstOrDefault();
                    break;

                case Case.Types.General:
                    caseRef = typeLookupId.ToString();
                    break;
            }

            return caseRef;

        }


        /// <summary>
        /// Both helpers pass a fixed status code to EventStatusHelper.GetStatusIdByCode and return
        /// its int? result as it is.
        /// </summary>
        public static int? GetCompletedStatusId(ZalroniaDataContext dc)
        {
            return EventStatusHelper.GetStatusIdByCode("COM", dc);
        }

        public static int? GetAssignedStatusId(ZalroniaDataContext dc)
        {
            return EventStatusHelper.GetStatusIdByCode("ASS", dc);
        }

        /// <summary>
        /// Builds an event for the case that is not yet saved, with an empty assignee list ready to
        /// fill; nothing is added to the data context.
        /// </summary>
        public static CaseEvent InitNewEvent(int caseId)
        {
            return new CaseEvent()
            {
                CaseId = caseId,
                Assignees = new List<EventAssignee>(),
                Priority = 1//Default Normal
            };
        }

        /// <summary>
        /// The filter GetSummary's query reads: the case type and lookup id, the statuses and the
        /// user. Id is a field, so it can be filled by int.TryParse.
        /// </summary>
        private class CaseSummaryFilter
        {
            public string type;
            public int[] statuses;
            public string user;
            public int Id;
            public bool isAccount;
            public bool isAddress;
        }

        /// <summary>
        /// Returns the total count of matching undeleted cases and one page of their summaries,
        /// newest first. type must be the exact name of a Case.Types value, because Enum.Parse
        /// throws on anything else.
        /// </summary>
        public static CaseSummaryData GetSummary(string typeLookupId, string type, int[] statuses, int? currentPage, int? itemsPerPage, string user, ZalroniaDataContext dc)
        {
            CaseSummaryFilter d = new CaseSummaryFilter();
            d.type = type;
            d.statuses = statuses;
            d.user = user;

            CaseSummaryData csd = new CaseSummaryData();


            d.Id = 0;
            // TryParse writes 0 when it fails, so a non-numeric typeLookupId such as "abc" matches
            // lookup id 0.
            int.TryParse(typeLookupId, out d.Id);
            // For the Account and Address types the query also takes cases of any type whose
            // AccountId or AddressId equals the id, not only cases raised directly against that
            // record.
            d.isAccount = ((Case.Types)Enum.Parse(typeof(Case.Types), d.type)) == Case.Types.Account;
            d.isAddress = ((Case.Types)Enum.Parse(typeof(Case.Types), d.type)) == Case.Types.Address;

            var q = dc.Cases.Where(x => x.Deleted == false &&
                ((x.TypeId == (int)((Case.Types)Enum.Parse(typeof(Case.Types), d.type)) && x.TypeLookupId == d.Id)
                || (d.isAccount && x.AccountId == d.Id)
                || (d.isAddress && x.AddressId == d.Id)
                ));

            if (d.statuses != null && d.statuses.Count() > 0)
            {
                // A null StatusId is compared as 0, so including 0 among the statuses also returns
                // cases that have no status.
                q = q.Where(x => d.statuses.Contains((x.StatusId == null ? 0 : x.StatusId.Value)));
            }

            // The count is taken before ordering and paging, so Count is the full total and not
            // the size of the page.
            csd.Count = q.Count();            
            q = q.OrderByDescending(x => x.Created);

            if (currentPage != null && itemsPerPage != null)
                q = q.Skip(currentPage.Value * itemsPerPage.Value).Take(itemsPerPage.Value);

            csd.Summaries = q.Select(x => new CaseSummary
            {
                Id = x.Id,
                CategoryId = x.CategoryId,
                Category = x.CaseCategory.Code,
                StatusId = x.StatusId,
                StatusCode = x.StatusId == null ? "" : x.Status.Code,
                Description = x.Description,
                Created = x.Created,
                CanEdit = x.CreatedBy.ToLower() == d.user.ToLower() || x.CreatedBy.ToLower() == "welrobex" || x.CreatedBy.ToLower() == "zalronia"
            }).ToList();

            return csd;
        }

        /// <summary>
        /// Soft-deletes an undeleted case and each of its undeleted events in one SubmitChanges,
        /// then logs the deletion. The id passed in is returned whether or not a case was found,
        /// and nothing is logged when none was.
        /// </summary>
        public static int? DeleteCase(int? caseId, string user, ZalroniaDataContext dc)
        {
            Zalronia.DataBase.Case c = null;
            if (caseId != null)
                c = dc.Cases.Where(x => x.Deleted == false && x.Id == caseId).FirstOrDefault();

            if (c != null)
            {
                c.LastModified = DateTime.Now;
                c.LastModifiedBy = user;
                c.Deleted = true;

                foreach (Event ce in c.Events.Where(x => !x.Deleted))
                {
                    ce.LastModified = DateTime.Now;
                    ce.LastModifiedBy = user;
                    ce.Deleted = true;
                }

                // A single submit writes the case and its events together, and the log line is
                // reached only if the submit does not throw.
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.SelectEdit, string.Format("Case {0} deleted by {1}", c.Id, user), c.AccountId, c.AddressId, c.Id.ToString(), LogType.CRM, dc, true);
            }

            return caseId;

        }

        /// <summary>
        /// Soft-deletes an event, its undeleted assignees and its direct child events, and also the
        /// parent case when no other live event remains. Children of those child events are not
        /// visited.
        /// </summary>
        public static void DeleteEvent(int? eventId, string user, ZalroniaDataContext dc)
        {
            Event ce = null;
            if (eventId != null)
                ce = dc.Events.Where(x => x.Deleted == false && x.Id == eventId).FirstOrDefault();

            if (ce != null)
            {
                ce.LastModified = DateTime.Now;
                ce.LastModifiedBy = user;
                ce.Deleted = true;

                foreach (Zalronia.DataBase.EventAssignee ca in ce.EventAssignees.Where(x => !x.Deleted))
                {
                    ca.LastModified = DateTime.Now;
                    ca.LastModifiedBy = user;
                    ca.Deleted = true;
                }

                foreach (Event cce in ce.Events.Where(x => !x.Deleted))
                {
                    cce.LastModified = DateTime.Now;
                    cce.LastModifiedBy = user;
                    cce.Deleted = true;
                }
                
                // Example: a case has events 5 and 6, and 5 is already deleted. Deleting 6 finds
                // no other live event, so the case is flagged as deleted too.
                if (!ce.Case.Events.Where(x => !x.Deleted && x.Id != eventId).Any())
                {
                    ce.Case.LastModified = DateTime.Now;
                    ce.Case.LastModifiedBy = user;
                    ce.Case.Deleted = true;
                }

                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.SelectEdit, string.Format("Event {0} deleted by {1}", ce.Id, user), ce.Case.AccountId, ce.Case.AddressId, ce.CaseId.ToString(), LogType.CRM, dc, true);
            }

        }

        /// <summary>
        /// Emails a case. It fills case placeholders in the body and appends an HTML table of the
        /// case's events, or only of the one in Eventid, newest action date first. It attaches
        /// documents and images on request and sends through MailHelper. success stays false when
        /// the case is missing, when the to field is empty or when sending fails; in the last two
        /// cases text says why.
        /// </summary>
        public static EmailCaseResponse EmailCase(EmailCaseData data, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {

            EmailCaseResponse result = new EmailCaseResponse();
            result.success = false;

            Zalronia.DataBase.Case c = dc.Cases.FirstOrDefault(a => a.Id == data.CaseId);
            if (c != null)
            {
                result.CaseId = c.Id;

                string notes = data.body;

                // Plain Replace is used for these tags, so any surrounding markup stays in place.
                // A null description or status becomes an empty string.
                notes = notes.Replace("@createdby", c.CreatedBy);
                notes = notes.Replace("@createddate", c.Created.ToString("dd-MMM-yyyy"));
                notes = notes.Replace("@createdtime", c.Created.ToString("HH:mm:ss"));
                notes = notes.Replace("@caseno", c.Id.ToString());
                notes = notes.Replace("@casereference", c.Description == null ? "" : c.Description);
                notes = notes.Replace("@casestatus", c.Status == null ? "" : c.Status.Description.ToString());

                bool searchEventItem = data.Eventid != null ? true : false;
                // The head and row templates come from settings and fall back to the class's
                // default HTML. The head is written once and the row template once for each event.
                string tableNote = SettingsHelper.LoadSettingWithDefault("CRMEventEmailHead", EmailDefaultEventHeadHtml, dc);
                string tableRows = SettingsHelper.LoadSettingWithDefault("CRMEventEmailBody", EmailDefaultEventBodyHtml, dc);

                string tableResult = tableNote;
                var events = c.Events.Where(a => !a.Deleted && (searchEventItem ? a.Id == data.Eventid.Value : true)).OrderByDescending(a => a.ActionDate);
                foreach (var item in events)
                {
                    string reminderNotes = string.IsNullOrEmpty(item.Notes) ? "" : item.Notes.Trim();

                    // When the notes hold a link row that starts with this marker, the text from
                    // its first occurrence up to the next "</tr>" is cut from the untrimmed notes.
                    // The link is left out of the email, but the "</tr>" itself stays.
                    if (reminderNotes.Contains("<tr><td colspan='2'><a href='") && reminderNotes.IndexOf("</tr>", reminderNotes.IndexOf("<tr><td colspan='2'><a href='")) != -1)
                    {
                        reminderNotes = item.Notes.Replace(reminderNotes.Substring(reminderNotes.IndexOf("<tr><td colspan='2'><a href='"), reminderNotes.IndexOf("</tr>", reminderNotes.IndexOf("<tr><td colspan='2'><a href='")) - reminderNotes.IndexOf("<tr><td colspan='2'><a href='")), "");
                    }

                    string rowData = tableRows;
                    // @subject and @notes use plain Replace. The other tags go through
                    // ReplaceEmailTag, so an empty value removes its whole span instead of leaving
                    // an empty label.
                    rowData = rowData.Replace("@subject", item.Subject);
                    // @createdby is handled before @created, because replacing @created first
                    // would also match the start of "@createdby".
                    rowData = ReplaceEmailTag("@createdby", rowData, item.CreatedBy);
                    rowData = ReplaceEmailTag("@created", rowData, item.Created.ToShortDateString());
                    rowData = ReplaceEmailTag("@created", rowData, item.Created.ToString());
                    rowData = ReplaceEmailTag("@actiondate", rowData, item.ActionDate.HasValue ? item.ActionDate.Value.ToShortDateString() : "");
                    rowData = ReplaceEmailTag("@actiontype", rowData, item.EventActionType != null ? item.EventActionType.Description : "");
                    rowData = ReplaceEmailTag("@status", rowData, item.EventStatus != null ? item.EventStatus.Description : "");
                    rowData = ReplaceEmailTag("@fullstatuscode", rowData, item.EventStatus != null ? item.EventStatus.Description : "");
                    rowData = ReplaceEmailTag("@contactname", rowData, item.ContactName);
                    rowData = ReplaceEmailTag("@contactemail", rowData, item.ContactEmail);
                    rowData = ReplaceEmailTag("@contactnumber", rowData, item.ContactNumber);
                    // Newlines become <br/>, so notes on several lines keep their breaks in the
                    // HTML body.
                    rowData = rowData.Replace("@notes", string.IsNullOrEmpty(reminderNotes) ? "" : reminderNotes.Replace("\n", "<br/>"));
                    tableResult += rowData;
                }

                // The closing tag is added only when the head template opens a table, so a head
                // without one gets no stray </table>.
                if (tableNote.Contains("<table"))
                {
                    tableResult += "</table>";
                }

                notes += tableResult.Trim();

                // This check runs after the body is built, so result.CaseId is already set when
                // the message is returned.
                if (string.IsNullOrEmpty(data.to))
                {
                    result.text = "The to field has not been filled in";
                    return result;
                }

                MailHelper.EmailParameters mp = new MailHelper.EmailParameters
                {
                    Type = EmailType.CRM,
                    ToAddressString = string.IsNullOrEmpty(data.to) ? "" : data.to.Trim(),
                    CCAddressString = string.IsNullOrEmpty(data.cc) ? "" : data.cc.Trim(),
                    SendAsync = true,
                    LogMailSend = true,
                    LookupId = data.CaseId.ToString(),
                    MailMessage = new MailMessage
                    {
                        Subject = data.subject,
                        Body = notes,
                        Priority = MailPriority.Normal
                    }
                };


                // Each document stored against the case is attached from its data stream under its
                // filename.
                if (data.attachDocuments)
                {
                    var docs = DocumentHelper.GetDocumentsForEmail(data.CaseId.ToString(), StoreType.Case, user, dc, dcImage);
                    foreach (var doc in docs)
                    {
                        mp.MailMessage.Attachments.Add(new Attachment(doc.DataStream, doc.Filename));
                    }
                }

                // Each id is looked up in the image store; an id with no image found is skipped
                // and the rest are still attached.
                if (data.arrayImageIds.Any())
                {
                    foreach (var ImageId in data.arrayImageIds)
                    {
                        var x = ImageHelper.GetImageById(Convert.ToInt64(ImageId), dcImage);
                        if (x != null)
                        {
                            mp.MailMessage.Attachments.Add(new Attachment(new MemoryStream(x.Data), x.Name));
                        }
                    }
                }
                // Either outcome is logged against the case id with no account or address id.
                var results = MailHelper.SendMail(mp, MailHelper.GetEmailSettings(dc), dc);
                if (results.Sent)
                {
                    result.success = true;
                    LoggedDataHelper.Log(LogAction.Email, string.Format("Case event emailed to '{0}', cc '{1}'", data.to, data.cc), default(int?), default(int?), data.CaseId.ToString(), LogType.CRM, dc, true);

                }
                else
                {
                    result.text = results.FailedMessage;

                    LoggedDataHelper.Log(LogAction.EmailError, string.Format("Case event failed to email to '{0}', error {1}", data.to, results.FailedMessage), default(int?), default(int?), data.CaseId.ToString(), LogType.CRM, dc, true);
                }
            }
            return result;
        }

        /// <summary>
        /// Fills one tag in an HTML template. With a non-empty text every occurrence of the tag is
        /// replaced. With a null or empty text, the first occurrence's enclosing
        /// &lt;span&gt;...&lt;/span&gt; is cut out instead. A missing tag, or any exception,
        /// returns the template unchanged.
        /// </summary>
        private static string ReplaceEmailTag(string tag, string notes, string text)
        {
            try
            {
                int indexOfTag = notes.IndexOf(tag);
                if (indexOfTag == -1)
                {
                    //tag not found. error safeguard
                    return notes;
                }

                if (!string.IsNullOrEmpty(text))
                {
                    return notes.Replace(tag, text);
                }

                var endOfSpan = notes.IndexOf("</span>", indexOfTag);

                int lastElem = 0;
                // Scans back from the tag for the opening "<span". Example: "Created
                // by&nbsp;<span>@createdby</span>" with empty text finds "<span" at 16, steps back
                // over "&nbsp;" to 10 and returns "Created by". The loop stops before index 0, so
                // a span at the very start is not found and the tag stays.
                for (int i = indexOfTag; i > 0; --i)
                {
                    if (notes.Substring(i, 5) == "<span")
                    {
                        lastElem = i;
                        // A "&nbsp;" separator right before the span goes with it.
                        if (lastElem >= 6 && notes.Substring(lastElem - 6, 6) == "&nbsp;")
                        {
                            lastElem -= 6;
                        }
                        // Adding 7 skips the seven characters of "</span>".
                        return notes.Substring(0, lastElem) + notes.Substring(endOfSpan + 7);
                    }


                }
            }
            catch
            {
                return notes;
            }
            return notes;
        }

        /// <summary>
        /// Soft-deletes one assignee unless that would leave its event with no other live assignee.
        /// Returns "" on success and a message otherwise, so callers treat any non-empty string as
        /// a refusal.
        /// </summary>
        public static string RemoveAssignee(int eventAssigneeId, string user, ZalroniaDataContext dc)
        {
            var assignee = dc.EventAssignees.Where(x => x.Id == eventAssigneeId).FirstOrDefault();
            if (assignee != null)
            {
                if (assignee.Event.EventAssignees.Where(x => !x.Deleted && x.Id != eventAssigneeId).Count() == 0)
                {
                    return "Cannot delete the remaining assignee.";
                }
                else
                {
                    assignee.Deleted = true;
                    assignee.LastModifiedBy = user;
                    assignee.LastModified = DateTime.Now;
                    dc.SubmitChanges();
                    return "";
                }
            }
            else
            {
                return "Assignee cannot be unassigned";
            }
        }

        /// <summary>
        /// Sorts the usernames with the default string ordering and wraps each as unselected. When
        /// asked, the first name equal to user, ignoring case, is pre-selected; a null or empty
        /// user changes nothing.
        /// </summary>
        public static List<SelectedUser> GetUsers(List<string> users, bool preTickUser, string user)
        {
            List<SelectedUser> selUsers = users.OrderBy(a => a).Select(a => new SelectedUser { Username = a }).ToList();

            if (preTickUser && !string.IsNullOrEmpty(user))
            {
                var userInList = selUsers.FirstOrDefault(a => a.Username.ToLower() == user.ToLower());
                if (userInList != null)
                {
                    userInList.Selected = true;
                }
            }

            return selUsers;
        }

        /// <summary>
        /// Colours a row by its SLA time. No SLA gives "". An overdue SLA gives the background
        /// colour plus an optional ";color:" part, so red and white give "red;color:white". An SLA
        /// still to come gives "transparent".
        /// </summary>
        internal static string CalculateRowColour(DateTime? slaTime, string bkColour, string forColour, DateTime CaseCreated)
        {
            if (slaTime == null)
                return "";

            if (slaTime < DateTime.Now)
                return bkColour + ((forColour != "" && forColour != null) ? (";color:" + forColour) : "");

            return "transparent";
        }
    }
}
