/*
 * Creates, updates, soft-deletes and reports on CRM events held in the ZalroniaDataContext, and
 * defines small row classes for displaying them. The two short CreateUpdateEvent overloads return
 * early unless the "enablecrmevents" setting is "true". Otherwise they fill in defaults: the owner
 * email, the "NOT" action type, the "ASS" status, normal priority and the current time. They then
 * hand off to the full overload. That overload inserts or loads the event, passes it to
 * EventUpdateHistoryHelper, saves it, and may then replace the CRM notification for the assignee.
 * The reporting methods group events by assignee, and the lookup methods resolve event status
 * codes, ids and descriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using System.Web.Security;
using System.Data.Linq.SqlClient;
using Zalronia.Core;

namespace FenbeNia.CRM.Events
{
    public class EventHelper
    {
        /// <summary>
        /// Builds a new event from a Contact object; it passes a null id, so it never updates an
        /// existing event, and it returns nothing, logging ex.Message on any failure.
        /// </summary>
        public static void CreateUpdateEvent(int? accountId, int? addressId, Zalronia.Core.CRM.Case.Types module, long? moduleId, string subject, string notes, Contact contact, string currentUser, ZalroniaDataContext dc)
        {
            try
            {
                var enable = SettingsHelper.LoadSetting("enablecrmevents", dc);

                // The comparison ignores case, so "True" also enables events; a missing or empty
                // setting, or any other value, skips the event without logging.
                if (string.IsNullOrEmpty(enable) || enable.ToLower() != "true") { return; }

                var owner = "";
                // The owner becomes the event's Assignee; it is the user's email, or "SYSTEM" when
                // currentUser has no membership record.
                MembershipUser u = Membership.GetUser(currentUser);
                if (u != null) owner = u.Email; else owner = "SYSTEM";

                int customerActionId = 0; //Not Indicated
                // If no action type has code "NOT", the id stays 0 and is stored as is.
                var customerAction = dc.EventActionTypes.FirstOrDefault(x => x.Code == "NOT");
                if (customerAction != null) customerActionId = customerAction.Id;

                int assignedId = 0;
                // Likewise, a missing "ASS" status leaves the status id at 0.
                var status = dc.EventStatus.FirstOrDefault(x => x.Code == "ASS");
                if (status != null) assignedId = status.Id;

                int? contactId = null;
                string contactName = null;
                string contactEmail = null;
                string contactMobile = null;
                // With a null contact, all four contact fields are stored as null.
                if (contact != null)
                {
                    contactId = contact.Id;
                    contactName = contact.DisplayName;
                    contactEmail = contact.Email;
                    contactMobile = contact.MobileTel;
                }

                // A null moduleId reaches Convert.ToInt32 as a null object and becomes 0, so
                // lookupId is 0 rather than null; a value outside the int range throws
                // OverflowException, which the catch below logs.
                CreateUpdateEvent(
                null,
                customerActionId,
                accountId,
                addressId,
                Convert.ToInt32(moduleId),
                subject,
                notes,
                owner,
                contactId,
                contactName,
                contactEmail,
                contactMobile,
                Convert.ToInt16(Priorities.NORMAL),
                assignedId,
                DateTime.Now,
                DateTime.Now,
                currentUser,
                currentUser,
                module,
                dc
                );
            }
            catch (Exception ex) { LogHelper.Log(LogAction.ERROR, ex.Message, accountId, addressId, "", LogType.CRM, dc); }
        }

        /// <summary>
        /// Same as the Contact overload, but takes the contact details as plain strings, and
        /// contactNo is stored as the contact number.
        /// </summary>
        public static void CreateUpdateEvent(int? accountId, int? addressId, Zalronia.Core.CRM.Case.Types module, long? moduleId, string subject, string notes, string contactName, string contactEmail, string contactNo,  string currentUser, ZalroniaDataContext dc)
        {
            try
            {
                // Unlike the Contact overload, this one turns an account or address id of 0 into
                // null before saving or logging.
                if (accountId == 0) accountId = null;
                if (addressId == 0) addressId = null;

                var enable = SettingsHelper.LoadSetting("enablecrmevents", dc);

                if (string.IsNullOrEmpty(enable) || enable.ToLower() != "true") { return; }

                var owner = "";
                MembershipUser u = Membership.GetUser(currentUser);
                if (u != null) owner = u.Email; else owner = "SYSTEM";

                int customerActionId = 0; //Not Indicated
                var customerAction = dc.EventActionTypes.FirstOrDefault(x => x.Code == "NOT");
                if (customerAction != null) customerActionId = customerAction.Id;

                int assignedId = 0;
                var status = dc.EventStatus.FirstOrDefault(x => x.Code == "ASS");
                if (status != null) assignedId = status.Id;

                // No contact record is linked here; only the name, email and number strings are
                // stored.
                int? contactId = null;

                CreateUpdateEvent(
                null,
                customerActionId,
                accountId,
                addressId,
                Convert.ToInt32(moduleId),
                subject,
                notes,
                owner,
                contactId,
                contactName,
                contactEmail,
                contactNo,
                Convert.ToInt16(Priorities.NORMAL),
                assignedId,
                DateTime.Now,
                DateTime.Now,
                currentUser,
                currentUser,
                module,
                dc
                );
            }
            catch (Exception ex) { LogHelper.Log(LogAction.ERROR, ex.Message, accountId, addressId, "", LogType.CRM, dc); }
        }

        /// <summary>
        /// Add New or Update Event
        /// </summary>
        public static Event CreateUpdateEvent(int? id, int actionTypeId, int? accountId, int? addressId, int? lookupId, string subject, string notes, string assignee,
                        Nullable<int> contactId, string contactName, string contactEmail, string contactNumber, int priority, int statusId,
                        DateTime actionDate, DateTime? endDate, string lastModifiedBy, string createdBy, Zalronia.Core.CRM.Case.Types module, ZalroniaDataContext dc)
        {
            // An id of null or 0 means insert; any other id loads that event, and if it isn't
            // found rt_val stays null, nothing is saved and null is returned.
            try
            {
                Event rt_val = null;

                if (id.HasValue && id.Value != 0)
                    rt_val = dc.Events.FirstOrDefault(x => x.Id == id);
                else
                    rt_val = new Event();

                if (rt_val != null)
                {
                    // The history helper is called before the assignments below, so it receives
                    // the event with its previous values still in place.
                    EventUpdateHistoryHelper.HistoriseEventUpdate(rt_val, id, actionTypeId, accountId, addressId, subject, notes, assignee, contactId,
                        contactName, contactEmail, contactNumber, priority, statusId, actionDate, lastModifiedBy, dc);

                    rt_val.ActionTypeId = actionTypeId;
                    rt_val.AccountId = accountId;
                    rt_val.AddressId = addressId;
                    rt_val.LookupId = lookupId;
                    rt_val.Subject = subject;
                    rt_val.Notes = notes;
                    rt_val.Assignee = assignee;
                    rt_val.ContactId = contactId;
                    rt_val.ContactName = contactName;
                    rt_val.ContactEmail = contactEmail;
                    rt_val.ContactNumber = contactNumber;
                    rt_val.Priority = priority;
                    rt_val.StatusId = statusId;
                    rt_val.ActionDate = actionDate;
                    rt_val.EndDate = endDate;
                    rt_val.LastModified = DateTime.Now;
                    rt_val.LastModifiedBy = lastModifiedBy;

                    // Created and CreatedBy are set only on insert, so updates keep the original
                    // creator.
                    if (!id.HasValue || (id.HasValue && id.Value == 0))
                    {
                        rt_val.Created = DateTime.Now;
                        rt_val.CreatedBy = createdBy;
                    }

                    // Only a new entity needs InsertOnSubmit; a loaded one is already tracked by
                    // dc.
                    if (!id.HasValue || id.Value == 0)
                        dc.Events.InsertOnSubmit(rt_val);

                    // Changes are saved before the notification step, so a new event's generated
                    // Id is available to key the notification.
                    dc.SubmitChanges();

                    // Two gates must both pass: the global "nottificationsenabled" setting (false
                    // is passed as the fallback) and the per-action-type flag.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), false) && EventActionTypeHelper.IsActionNotificationEnabled(actionTypeId, dc))
                    {
                        // Events from the Email and Chat modules, and events with no assignee, get
                        // no notification.
                        if (module != Zalronia.Core.CRM.Case.Types.Email && module != Zalronia.Core.CRM.Case.Types.Chat && !string.IsNullOrEmpty(rt_val.Assignee))
                        {

                            // On update, the notification keyed by this event id is deleted first,
                            // so the one added below replaces it.
                            if (id.HasValue && id.Value != 0)
                            {
                                //Remove existing nottification
                                NotificationHelper.Delete(NotificationType.CRM, id.ToString(), createdBy, dc);
                            }

                            // For example, an action type described as "Call" with subject "Follow
                            // up" gives the title "CRM - Call, Follow up"; a missing action type
                            // leaves the description empty.
                            string title = string.Format("CRM - {0}, {1}", rt_val.EventActionType != null ? rt_val.EventActionType.Description : "", rt_val.Subject);
                            string notification = string.Format("Contact Name: {0}<br/>Contact Number: {1}<br/><br/>{2}", rt_val.ContactName, rt_val.ContactNumber, rt_val.Notes);
                            // Assignee holds an email, and the notification needs the matching
                            // username.
                            string assignedTo = Membership.GetUserNameByEmail(rt_val.Assignee);

                            NotificationHelper.Add(NotificationType.CRM, rt_val.Id.ToString(), rt_val.ActionDate, title, notification, assignedTo, createdBy, dc);
                        }
                    }
                }

                return rt_val;
            }
            catch (Exception ex)
            {
                // A failure returns null, the same result as an unknown id, so callers can't tell
                // the two apart.
                LogHelper.Log(LogAction.ERROR, ex.Message, accountId, addressId, "", LogType.CRM, dc);
                return null;
            }
        }

        /// <summary>
        /// Get list of assignees as well as the total number of events for each
        /// </summary>
        public static List<EventItemTotal> ListAssigneeEventCnt(List<string> assignees, string accountNo, int? addressId, string fromDate, string toDate,List<int> ActionTypes, List<int> StatusTypes,  ZalroniaDataContext dc)
        {
            // fromDate gets " 00:00:00" and toDate gets " 23:59:59" appended, so both end days are
            // included whole; a string Convert.ToDateTime can't parse throws, since this method
            // has no catch. An empty accountNo, ActionTypes or StatusTypes removes that filter,
            // but an empty assignees list matches nothing. The inner join to Accounts drops events
            // with no matching account.
            return (from e in dc.Events
                    join a in dc.Accounts on e.AccountId equals a.Id
                    where e.ActionDate >= Convert.ToDateTime(fromDate + " 00:00:00") && e.ActionDate <= Convert.ToDateTime(toDate + " 23:59:59")
                    && (addressId != null ? e.AddressId == addressId : true)
                    && ((accountNo != "") ? a.AccountNo == accountNo : true)
                    && ((ActionTypes.Count > 0) ? ActionTypes.Contains(e.ActionTypeId) : true)
                    && ((StatusTypes.Count > 0) ? StatusTypes.Contains(e.StatusId) : true)
                    && assignees.Contains(e.Assignee) && e.Deleted != true
                    orderby e.Assignee
                    group e by new { e.Assignee } into grp
                    select new EventItemTotal()
                    {
                        // There is one row per assignee, holding that assignee's event count;
                        // assignees with no matching events are absent rather than listed with 0.
                        Item = grp.Key.Assignee,
                        Total = grp.Count()
                    }).ToList();
        }

        /// <summary>
        /// Reports, for each assignee, the average number of days that cancelled ("CAN") or
        /// completed ("COM") events took from ActionDate to LastModified, using SQL day-boundary
        /// differences.
        /// </summary>
        public static List<EventItemTotal> ListAssigneeAverageDuration(List<string> assignees, string accountNo, int? addressId, string fromDate, string toDate,List<int> ActionTypes, ZalroniaDataContext dc)
        {
            // Unlike ListAssigneeEventCnt, an empty ActionTypes list here matches no completed or
            // cancelled events rather than all of them.
            var filtered = (from e in dc.Events
                    join a in dc.Accounts on e.AccountId equals a.Id
                    where ((e.EventStatus.Code == "CAN" || e.EventStatus.Code == "COM") && (e.ActionDate >= Convert.ToDateTime(fromDate + " 00:00:00") && e.ActionDate <= Convert.ToDateTime(toDate + " 23:59:59")
                    && (addressId != null ? e.AddressId == addressId : true)
                    && ((accountNo != "") ? a.AccountNo == accountNo : true)
                    && assignees.Contains(e.Assignee) 
                    && ActionTypes.Contains(e.ActionTypeId)
                    && e.Deleted != true))
                    orderby e.Assignee
                    select new { Assignee = e.Assignee, Duration = SqlMethods.DateDiffDay(e.ActionDate, e.LastModified) });
                    
            // Sum and Count are both integers, so the average truncates: durations of 1, 2 and 2
            // days give 5 / 3 = 1, which is then stored in the decimal Total.
            return (from t in filtered
                       group t by new { t.Assignee } into grp
                       select new EventItemTotal()
                       {
                           Item = grp.Key.Assignee,
                           Total = (grp.Sum(z => z.Duration) / grp.Count())
                       }).ToList();
        }
        /// <summary>
        /// List of assignee linked to the current user as well as the current user
        /// </summary>
        public static List<Assigner> ListAssigners(ZalroniaDataContext dc)
        {
            // Lists the creators of events assigned to the current user or to anyone linked to
            // them. It needs a logged-in membership user, because MemUser.Email is read without a
            // null check.
            string[] CurUserWhosMe;
            string[] WhosWithMe;
            MembershipUser MemUser = Membership.GetUser();
            // Rows whose Assigned is the current user's email supply the linked Assignee emails.
            CurUserWhosMe = (from a in dc.EventAssigneeAsignees where a.Assigned == MemUser.Email select a.Assignee).ToArray();
            // The array is one slot longer so the user's own email goes last; for example, two
            // linked assignees give a length of 3 with the user at index 2.
            WhosWithMe = new string[CurUserWhosMe.Length + 1];

            CurUserWhosMe.CopyTo(WhosWithMe, 0);
            WhosWithMe[WhosWithMe.Length - 1] = MemUser.Email;

            // This selects CreatedBy, not Assignee, so the result is the distinct set of people
            // who created those events.
            var assignees = (from a in dc.Events where a.Deleted != true && WhosWithMe.Contains(a.Assignee) select a.CreatedBy).Distinct();

            List<Assigner> rt_val = new List<Assigner>();
            foreach (string assignee in assignees)
            {
                Assigner ag = new Assigner();
                ag.Username = assignee;
                // MemUser is reused for each creator; creators without a membership record are
                // left out of the result.
                MemUser = Membership.GetUser(assignee);
                if (MemUser != null)
                {
                    ag.Email = MemUser.Email;
                    rt_val.Add(ag);
                }
            }
            return rt_val;
        }
        /// <summary>
        /// Updates the Status of an Event
        /// </summary>
        public static bool UpdateStatus(int? id, int statusId, string lastModifiedBy, ZalroniaDataContext dc)
        {
            // Changes only the status; every other history argument is null, so only statusId and
            // lastModifiedBy are passed as new values.
            try
            {
                Event rt_val = dc.Events.FirstOrDefault(x => x.Id == id);
                if (rt_val != null)
                {
                    EventUpdateHistoryHelper.HistoriseEventUpdate(rt_val, id, null, null, null, null, null, null, null, null, null, null, null, statusId, null, lastModifiedBy, dc);

                    rt_val.LastModifiedBy = lastModifiedBy;
                    rt_val.LastModified = DateTime.Now;
                    rt_val.StatusId = statusId;

                    dc.SubmitChanges();
                }

                // True is returned even when no event has that id; false means only that an
                // exception was logged.
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Log(LogAction.ERROR, ex.Message, null, null, "", LogType.CRM, dc);
                return false;
            }
        }
        /// <summary>
        /// Flags a crm event as deleted
        /// </summary>
        public static bool DeleteEvent(int? Id, string lastModifiedBy, ZalroniaDataContext dc)
        {
            // Soft delete: the row stays, flagged Deleted, and the reporting queries above skip
            // it; there is no catch, so database errors reach the caller.
            Event rt_val = dc.Events.FirstOrDefault(x => x.Id == Id);
            if (rt_val != null)
            {
                rt_val.Deleted = true;
                rt_val.LastModifiedBy = lastModifiedBy;
                rt_val.LastModified = DateTime.Now;
                dc.SubmitChanges();

                // Unlike the create path, this checks only the global setting, not the action
                // type's notification flag, before removing the event's notification.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), false))
                {
                    NotificationHelper.Delete(NotificationType.CRM, rt_val.Id.ToString(), lastModifiedBy, dc);
                }

                return true;
            }
            else return false;
        }

        public static bool EmailEvent(int? Id, string lastModifiedBy, ZalroniaDataContext dc)
        {
            return false;
        }
        /// <summary>
        /// Pull a crm event by id
        /// </summary>
        public static Event GetEventById(int? Id, ZalroniaDataContext dc)
        {
            // Returns null when no event has that id.
            return dc.Events.FirstOrDefault(x => x.Id == Id);
        }
        /// <summary>
        /// Returns an event status id from code
        /// </summary>
        public static int GetEventStatusIdFromCode(string value, ZalroniaDataContext dc)
        {
            // Deleted statuses are skipped, and 0 is returned when no active status has the code;
            // the "ASS" lookup in CreateUpdateEvent doesn't skip deleted rows.
            int rt_val = 0;
            var item = dc.EventStatus.FirstOrDefault(x => x.Code == value && x.Deleted == false);
            if (item != null) rt_val = item.Id;
            return rt_val;
        }
        /// <summary>
        /// Returns an event status from code
        /// </summary>
        public static EventStatus GetEventStatusFromCode(string value, ZalroniaDataContext dc)
        {
            return dc.EventStatus.FirstOrDefault(x => x.Code == value && x.Deleted == false);
        }
        /// <summary>
        /// Returning an event status code by id
        /// </summary>
        public static string GetEventStatusCodeFromId(int id, ZalroniaDataContext dc)
        {
            // This has no Deleted filter, and it returns null for an unknown id.
            var Status = dc.EventStatus
                .Where(x => x.Id == id)
                .Select(x => x.Code).FirstOrDefault();
            return Status;
        }
        /// <summary>
        /// Returning an event status description by id
        /// </summary>
        public static string GetEventStatusDescriptionFromId(int id, ZalroniaDataContext dc)
        {
            // Same lookup as the code version, returning the description; null for an unknown id.
            var Status = dc.EventStatus
                .Where(x => x.Id == id)
                .Select(x => x.Description).FirstOrDefault();
            return Status;
        }

        /// <summary>
        /// One creator from ListAssigners: the membership username and its email.
        /// </summary>
        public class Assigner
        {
            public string Username { get; set; }
            public string Email { get; set; }
        }

        /// <summary>
        /// One report row: Item is the assignee, and Total is either an event count or a truncated
        /// average of days.
        /// </summary>
        public class EventItemTotal
        {
            public string Item { get; set; }
            public decimal? Total { get; set; }
        }

        /// <summary>
        /// A display row for an event, with dates and account or address details already formatted
        /// as text.
        /// </summary>
        public class EventItem
        {
            /// <summary>
            /// Stays empty until Priority is assigned.
            /// </summary>
            string _priority = "";

            public int? AddressId { get; set; }
            public int? AccountId { get; set; }
            /// <summary>
            /// Note Type
            /// </summary>
            public string ActionType { get; set; }
            /// <summary>
            /// Note Color
            /// </summary>
            public string ActionColor { get; set; }
            /// <summary>
            /// Pass as yyyy/mm/dd
            /// </summary>
            public string ActionDate { get; set; }
            /// <summary>
            /// Staff Responsible
            /// </summary>
            public string Assignee { get; set; }
            /// <summary>
            /// Account number and name eg. A4000 - ABC Limited
            /// </summary>
            public string Account { get; set; }
            /// <summary>
            /// Address line 1, Address line 2 +e.g delivery point
            /// </summary>
            public string Address { get; set; }
            /// <summary>
            /// Event Title
            /// </summary>
            public string Subject { get; set; }
            /// <summary>
            /// Low, High or normal
            /// </summary>
            public string Priority
            {
                get
                {
                    return _priority;
                }
                set
                {

                    // Only the numeric codes map: "0" becomes LOW and "2" becomes HIGH, while "1",
                    // null and any other text, including "HIGH" itself, become NORMAL, so
                    // assigning a value read back from this property doesn't keep LOW or HIGH.
                    if (value == "0")
                        _priority = "LOW";
                    else if (value == "2")
                        _priority = "HIGH";
                    else
                        _priority = "NORMAL";
                }
            }

            public string Status { get; set; }
        }

        /// <summary>
        /// A shorter display row than EventItem, carrying the event Id and a non-nullable
        /// AccountId.
        /// </summary>
        public class EventSummary
        {
            public int Id { get; set; }
            public string Assignee { get; set; }
            public string ActionType { get; set; }
            public string ActionColor { get; set; }
            public string ActionDate { get; set; }
            public int AccountId { get; set; }
            public string Account { get; set; }
            public string Subject { get; set; }
            public string Status { get; set; }
        }

        /// <summary>
        /// Account number, name, first address line and postcode for showing an account and address
        /// together; AccountID is nullable.
        /// </summary>
        public class AccountAddressDisplay
        {
            public int? AccountID { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressLine1 { get; set; }
            public string Postcode { get; set; }

        }
    }
}
