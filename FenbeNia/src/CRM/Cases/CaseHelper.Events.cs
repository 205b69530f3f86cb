/*
 * Saves case events and keeps their case in step with them, and reads events back as CaseEvent
 * models. CreateUpdateEvent is the central path. It creates the case if needed, then writes the
 * Event row, syncs its assignees, emails anyone newly assigned, marks the case complete when its
 * events are done, raises a notification and logs. CreateFlowEvents and CreateNotificationCase
 * build CaseEvent models and pass each one through CreateUpdateEvent. Every method shares the
 * caller's ZalroniaDataContext. CreateUpdateEvent calls SubmitChanges three times in order, so the
 * event has its database Id before assignee rows, notifications and log entries refer to it. The
 * read methods turn Event queries into CaseEvent lists, nesting child events recursively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using Zalronia.Core;
using System.Web;
using System.Web.Security;
using Zalronia.DataBase;
using FenbeNia.CRM.Events;
using ZalroniaStoreDatabase;

namespace FenbeNia.CRM.Cases
{
    public partial class CaseHelper
    {
        /// <summary>
        /// Returns the same caseEvent instance with CaseId and Id filled in. It creates the case
        /// first when CaseId is 0 and inserts a new Event when Id is 0 or names no undeleted row.
        /// Any exception is caught and logged rather than rethrown, so the caller still gets the
        /// model back. In that case Id may still be 0, and steps already submitted stay saved.
        /// </summary>
        public static CaseEvent CreateUpdateEvent(CaseEvent caseEvent, string user, ZalroniaDataContext dc)
        {
            // Failures are only logged in the catch block, so changes from an earlier
            // SubmitChanges are not undone.
            try
            {
                bool bolCreated = false;

                //IF CASE HAS NOT BEEN CREATED - CREATE IT
                if (caseEvent.CaseId == 0)
                {
                    // The new case takes its fields from caseEvent.Case, so that object must be
                    // set even when CaseId is 0. The event's Status becomes the case status and
                    // its Subject becomes the case description.
                    CaseData caseData = new CaseData
                    {
                        Type = caseEvent.Case.Type,
                        TypeLookupId = caseEvent.Case.TypeLookupId,
                        TypeLookupCode = caseEvent.Case.TypeLookupCode,
                        AccountNo = caseEvent.Case.AccountNo,
                        AddressNo = caseEvent.Case.AddressNo,
                        Category = caseEvent.Case.Category,
                        Supplier = caseEvent.Case.Supplier,
                        StatusCode = caseEvent.Status,
                        Description = caseEvent.Subject,                        
                    };

                    // The saved case replaces caseEvent.Case, and its Id is copied to
                    // caseEvent.CaseId further down.
                    caseEvent.Case = CreateUpdateCase(caseData, null, user, dc);
                    bolCreated = false;

                }
                else
                {
                    //HANDLE CASE STATUS
                    int? parentEventId = null;
                    // Only when no parent is given does this find the lowest-Id undeleted event on
                    // the case that is neither completed nor cancelled. FirstOrDefault gives 0
                    // when there is none, for example when every event is COM or CAN. When a
                    // parent is given, parentEventId stays null.
                    if (caseEvent.ParentId == null || caseEvent.ParentId == 0)
                    {
                        // These are the completed and cancelled status codes, excluded when
                        // looking for the case's first open event.
                        var excludestatus = new[] { "COM", "CAN" };
                        parentEventId = dc.Events
                                          .Where(x => x.Deleted == false && x.CaseId == caseEvent.CaseId && !excludestatus.Contains(x.EventStatus.Code))
                                          .OrderBy(x => x.Id)
                                          .Select(x => x.Id).FirstOrDefault();
                    }

                    // Set whenever caseEvent.Case is changed below, so the case is saved once at
                    // most.
                    bool bolUpdatedCase = false;
                    //CHECK IF ALL OTHER EVENTS ON THIS CASE ARE COMPLETE
                    if (caseEvent.Status == "COM")
                    {
                        // The event being saved is excluded by Id because its stored status may
                        // still be the old one. Cancelled events count as not complete here,
                        // unlike the check on Event.Case further down, which ignores them.
                        if (!dc.Events.Any(x => x.Deleted == false && x.CaseId == caseEvent.CaseId && x.Id != caseEvent.Id && x.EventStatus.Code != "COM"))
                        {
                            // caseEvent.Case is the caller's case model, so it must already be
                            // loaded for an existing case.
                            caseEvent.Case.StatusCode = caseEvent.Status;
                            bolUpdatedCase = true;

                            //LOG
                            LoggedDataHelper.Log(LogAction.Edit, "Case marked as Complete", null, null, caseEvent.CaseId.ToString(), LogType.Cases, dc);
                        }
                    }

                    //IF THIS IS THE FIRST EVENT THEN SET THE CASE TO INHERIT
                    if (parentEventId == 0 ||
                                (caseEvent.ParentId == null && parentEventId == caseEvent.Id))
                    {
                        // The case description follows this subject when the case has no open
                        // event (parentEventId 0), or when this parentless event is itself the
                        // earliest open one. Example: with open events 10 and 12, saving event 10
                        // with no parent gives parentEventId 10, which equals Id, so the
                        // description is updated.
                        caseEvent.Case.Description = caseEvent.Subject;
                        bolUpdatedCase = true;
                    }

                    //UPDATE CASE
                    if (bolUpdatedCase)
                    {
                        // Saves the changed status or description through the same method used to
                        // create cases.
                        CreateUpdateCase(caseEvent.Case, null, user, dc);
                    }
                }

                // For a new case this is the Id just assigned; for an existing case it is
                // unchanged.
                caseEvent.CaseId = caseEvent.Case.Id;

                //IF EVENT HAS NOT BEEN CREATED - CREATE IT
                bool bolTreeViewEventCancelUpdated = false;
                Event Event = null;
                // A non-zero Id that matches no undeleted row leaves Event null, so a fresh row is
                // inserted below.
                if (caseEvent.Id != 0)
                    Event = dc.Events.Where(x => x.Deleted == false && x.Id == caseEvent.Id).FirstOrDefault();

                if (Event == null)
                {
                    // Creation audit fields, CaseId and ParentId are set only here, so saving an
                    // existing event never moves it to another case or parent.
                    Event = new Event
                    {
                        CaseId = caseEvent.Case.Id,
                        Created = DateTime.Now,
                        CreatedBy = user,
                        LastModified = DateTime.Now,
                        LastModifiedBy = user,
                        Assignee = "",
                    };

                    if (caseEvent.ParentId != null && caseEvent.ParentId != 0)
                    {
                        Event.ParentId = caseEvent.ParentId;
                    }

                    // The row is only queued here; it gets its identity at the SubmitChanges that
                    // follows.
                    dc.Events.InsertOnSubmit(Event);
                    // Marks a newly inserted event. That lets the removal of unselected assignees
                    // be skipped, since a new event has none.
                    bolTreeViewEventCancelUpdated = true;
                }

                Event.Subject = caseEvent.Subject;

                // An unknown or empty code, such as the empty code flow items get when their type
                // description matches nothing, falls back to any valid action type so the column
                // always gets a value.
                EventActionType actionType = EventActionTypeHelper.GetActionTypeByCode(caseEvent.ActionType, dc);
                if (actionType != null)
                {
                    Event.ActionTypeId = actionType.Id;
                }
                else
                {
                    Event.ActionTypeId = EventActionTypeHelper.GetAnyValidActionType(dc);
                }

                Event.ActionDate = caseEvent.ActionDateVal;

                // The status code on the model is turned into the status row id stored on the
                // event.
                Event.StatusId = EventHelper.GetEventStatusIdFromCode(caseEvent.Status, dc);

                Event.Subject = caseEvent.Subject;

                Event.Priority = caseEvent.Priority;


                Event.ContactName = caseEvent.ContactName;
                Event.ContactNumber = caseEvent.ContactTel;
                Event.ContactEmail = caseEvent.ContactEmail;

                Event.Notes = caseEvent.Notes;

                Event.Comments = caseEvent.Comments;

                // The Assignee column is always blank; assignees live in EventAssignees rows
                // instead.
                Event.Assignee = "";
                Event.LastModified = DateTime.Now;
                Event.LastModifiedBy = user;

                // This first submit writes the event, so Event.Id exists before assignee rows,
                // notifications and logs use it.
                dc.SubmitChanges();
                caseEvent.Id = Event.Id;

                //CREATE NEW EVENT ASSIGNEES
                string[] assignees = caseEvent.Assignees.Select(a => a.Username).ToArray<string>();
                // Collects only usernames added in this call; they are the ones emailed and passed
                // to the notification.
                List<string> notifyAssignees = new List<string>();

                //REMOVE ALL ASSIGNEES NOT SELECTED
                if (!bolTreeViewEventCancelUpdated)
                {
                    // Soft-deletes assignees that are no longer selected. Example: stored {ann,
                    // bob} with selected {bob, cy} deletes ann, adds cy, and notifies only cy.
                    Event.EventAssignees.Where(x => !x.Deleted && !assignees.Contains(x.Username)).ToList().ForEach(x => { x.Deleted = true; x.LastModifiedBy = user; });
                }

                // Read after the removal. A user whose earlier row was soft-deleted and who is
                // selected again gets a new row rather than an undeleted one.
                string[] currentAssignees = Event.EventAssignees.Where(x => !x.Deleted).Select(x => x.Username).ToArray<string>();

                //ADD NEW ASSIGNEE IF NOT THERE
                foreach (string username in assignees)
                {
                    // Empty usernames, such as those left by an empty entry in a split comma list,
                    // are skipped.
                    if (!string.IsNullOrEmpty(username) && !currentAssignees.Contains(username))
                    {
                        //ADD
                        Event.EventAssignees.Add(new Zalronia.DataBase.EventAssignee { Username = username, Created = DateTime.Now, CreatedBy = user, LastModified = DateTime.Now, LastModifiedBy = user });

                        notifyAssignees.Add(username);
                    }
                }

                // This second submit saves the assignee rows before any email is sent.
                dc.SubmitChanges();


                //NOTIFY ASSIGNEES
                if (notifyAssignees.Count() > 0)
                    EmailAssignees(caseEvent.CaseId, notifyAssignees.ToArray(), caseEvent.Subject, caseEvent.Notes, user, dc);

                //CHECK IF CASE BECAME ALL EVENTS COMPLETED
                int? CompletedStatusId = GetCompletedStatusId(dc);
                // Cancelled events are ignored in the completion check below.
                int? CancelledStatusId = EventStatusHelper.GetStatusIdByCode("CAN", dc);

                // The case completes when every undeleted, non-cancelled event has the completed
                // status id. If every event is deleted or cancelled, the filtered set is empty,
                // All returns true, and the case is marked complete.
                if (Event.Case != null &&
                    Event.Case.Events.Count() > 0 &&
                    Event.Case.Events.Where(x => !x.Deleted && x.StatusId != CancelledStatusId).All(x => x.StatusId == CompletedStatusId))
                {
                    // The change is recorded as made by "system", and the case creator is emailed
                    // the case id and description.
                    Event.Case.StatusId = CompletedStatusId;
                    Event.Case.LastModifiedBy = "system";
                    Event.Case.LastModified = DateTime.Now;

                    EmailCaseCreator(Event.Case.CreatedBy, "Case Completion", string.Format("Case {0} {1} is now complete.", Event.Case.Id, Event.Case.Description), user, dc);
                }

                // This third submit saves the case completion.
                dc.SubmitChanges();

                //RAISE NOTIFICATION
                if (caseEvent.CreateNotification && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), false) &&
                    EventActionTypeHelper.IsActionNotificationEnabled(Event.ActionTypeId, dc))
                {
                    // Reads the action type's RaiseNotification flag directly from its row. Flow
                    // and notification-case events set CreateNotification to false, so they never
                    // reach this block.
                    bool notificationEnabled = dc.EventActionTypes.Where(x => x.Id == Event.ActionTypeId)
                                       .Select(x => x.RaiseNotification).FirstOrDefault();

                    if (notificationEnabled)
                    {
                        // Only the assignees added in this call are passed, so an edit that adds
                        // nobody passes an empty list.
                        NotificationHelper.Add(NotificationType.CRMEvent,
                                                caseEvent.Id.ToString(),
                                                Event.Created,
                                                caseEvent.Subject,
                                                caseEvent.Notes,
                                                notifyAssignees, user, dc);
                    }
                }

                //LOG
                if (bolCreated)
                {
                    LoggedDataHelper.Log(LogAction.Create, string.Format("Event {0} created by {1}", Event.Id, user), Event.Case.AccountId, Event.Case.AddressId, Event.CaseId.ToString(), LogType.Cases, dc);
                }
                else
                {
                    // Each save writes an entry to the case log with the event id, the user and
                    // the case's account and address ids.
                    LoggedDataHelper.Log(LogAction.Edit, string.Format("Event {0} updated by {1}", Event.Id, user), Event.Case.AccountId, Event.Case.AddressId, Event.CaseId.ToString(), LogType.Cases, dc);
                }
            }
            catch (Exception ex)
            {
                // The message carries the event Id and stack trace. It goes to both the
                // LogEventTo4Net log and the case log, using the CaseId the model held when the
                // failure happened.
                string excMessage = string.Format("CaseHelper.CreateUpdateEvent() Id {0}, Error Message {1}, Error {2}", caseEvent.Id, ex.Message, ex.StackTrace);

                LogHelper.LogEventTo4Net(excMessage);
                LoggedDataHelper.Log(LogAction.Edit, excMessage, null, null, caseEvent.CaseId.ToString(), LogType.Cases, dc);


            }

            return caseEvent;
        }

        /// <summary>
        /// Does nothing when no undeleted flow matches exceptionId and locationId. Otherwise it
        /// creates one event per undeleted flow item in Order sequence, then copies the flow's
        /// documents onto the case.
        /// </summary>
        public static void CreateFlowEvents(CaseData caseData, int exceptionId, int? locationId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            //FIND CASE TYPE AND LOCATION FOR A FLOW
            CaseFlow caseFlow = dc.CaseFlows.FirstOrDefault(a => a.ExceptionId == exceptionId && a.LocationId == locationId && a.Deleted == false);
            // Read once before the loop, so events created by the flow never become parents
            // themselves. When the case already has an event, every flow event becomes its child;
            // when it has none, they are top-level. The query has no ordering and no Deleted
            // filter.
            Event parentEvent = dc.Events.FirstOrDefault(a => a.CaseId == caseData.Id);

            //CREATE EVENTS FROM ITEMS
            if (caseFlow != null)
            {
                foreach (CaseFlowItem item in caseFlow.CaseFlowItems.Where(a => a.Deleted == false).OrderBy(a => a.Order))
                {
                    // Flow items name their action type by description. If none matches, the code
                    // is left empty and CreateUpdateEvent substitutes a valid type.
                    EventActionType actionType = EventActionTypeHelper.GetActionTypeByDescription(item.Type, dc);

                    // The action date is the case's Created date plus the item's ActionDate days,
                    // so a case created on the 1st with ActionDate 3 gives the 4th. If either
                    // value is null, the date is today.
                    CaseEvent e = new CaseEvent
                    {
                        CaseId = caseData.Id,
                        Case = caseData,
                        ActionDateVal = caseData.Created != null && item.ActionDate != null ? ((DateTime)caseData.Created).AddDays((int)item.ActionDate) : DateTime.Today,
                        Subject = item.Subject,
                        ActionType = actionType != null ? actionType.Code : "",
                        ActionTypeDescription = item.Type,
                        Priority = item.Priority,
                        Status = "NEW",
                        Notes = item.Notes,
                        CreateNotification = false,
                    };

                    //ADD ASSIGNEE
                    if (!string.IsNullOrEmpty(item.Assignee))
                    {
                        // Each comma-separated entry becomes an assignee exactly as split; empty
                        // entries are dropped later by CreateUpdateEvent.
                        string[] assignees = item.Assignee.Split(',');
                        foreach (string assignee in assignees)
                        {
                            e.Assignees.Add(new EventAssignee { Username = assignee });
                        }
                    }

                    //CHECK IF THE EVENT IS A CHILD
                    if (parentEvent != null)
                    {
                        e.ParentId = parentEvent.Id;
                    }

                    // Each event is fully saved, including its own submits and assignee emails,
                    // before the next item is processed.
                    e = CreateUpdateEvent(e, user, dc);
                }


                //COPY DOCUMENTS FROM CASE FLOW TO CASE
                List<DocumentHelper.DocumentItem> documents = DocumentHelper.GetDocumentsNotGroupedExcludesGlobal(caseFlow.Id.ToString(), StoreType.CaseFlow, dcStore);
                foreach (DocumentHelper.DocumentItem doc in documents)
                {
                    // Each document from the flow's store is copied into the case's store, keyed
                    // by the case id.
                    DocumentHelper.CopyDocument(doc.Id, caseData.Id.ToString(), StoreType.Case, "", false, false, user, dc, dcStore);
                }
            }

        }

        /// <summary>
        /// Raises a case for a notice: the case is opened against the record the notice is about
        /// (a trade collection for the collection notices), with one action holding the notice's
        /// title and html, assigned to the users of the comma list. The users are already told by
        /// the notice itself, so the action raises no notification of its own.
        /// </summary>
        public static CaseData CreateNotificationCase(NotificationType type, string lookupId, DateTime date, string title, string html, string users, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            Zalronia.Core.CRM.Case.Types caseType;
            // Notification types tied to a collection open a TradeCollection case; every other
            // type opens a General case.
            switch (type)
            {
                case NotificationType.AdditionalCollection:
                case NotificationType.PedalBowserAlert:
                    caseType = Zalronia.Core.CRM.Case.Types.TradeCollection;
                    break;
                default:
                    caseType = Zalronia.Core.CRM.Case.Types.General;
                    break;
            }

            int typeLookupId;
            // A non-numeric lookupId leaves TypeLookupId at 0, while the raw string is still kept
            // as TypeLookupCode.
            int.TryParse(lookupId, out typeLookupId);
            // Type info supplies account, address and priority; every use below checks for null.
            CaseTypeData typeData = GetCaseTypeInfo(caseType, lookupId, dc);

            CaseData caseData = new CaseData
            {
                Type = caseType,
                TypeLookupId = typeLookupId,
                TypeLookupCode = lookupId,
                AccountNo = typeData != null ? typeData.AccountNo : null,
                AddressNo = typeData != null ? typeData.AddressNo : null,
                StatusCode = "NEW",
                Description = title,
                Created = date,
                CreatedBy = user,
            };
            caseData = CreateUpdateCase(caseData, typeData, user, dc);
            if (caseData.Id == 0)
            {
                // An Id of 0 after saving means no case was stored, so no event is added.
                return caseData;
            }

            // Priority falls back to 1 when no type info was found.
            CaseEvent e = new CaseEvent
            {
                CaseId = caseData.Id,
                Case = caseData,
                ActionDateVal = date,
                Subject = title,
                Notes = html,
                Status = "NEW",
                Priority = typeData != null ? typeData.Priority : 1,
                CreateNotification = false,
            };
            if (!string.IsNullOrEmpty(users))
            {
                foreach (string assignee in users.Split(','))
                {
                    e.Assignees.Add(new EventAssignee { Username = assignee });
                }
            }
            // The returned model is not used; any failure inside is logged by CreateUpdateEvent
            // itself.
            CreateUpdateEvent(e, user, dc);

            return caseData;
        }

        /// <summary>
        /// Sends one email to every assignee found in the membership store, linking to the case
        /// page. Usernames without a membership record are skipped.
        /// </summary>
        public static void EmailAssignees(long caseId, string[] assignees, string title, string notes, string user, ZalroniaDataContext dc)
        {
            string toAddress = "";
            MailHelper.EmailSettings mailSettings = MailHelper.GetEmailSettings(dc);

            string subjectText = string.Format("The following event has been assigned to you: \"{0}\"", title);
            // The link is built from HttpContext.Current, so this must run during a web request.
            string link = "http://" + HttpContext.Current.Request.Url.Authority + "/CRM/case/?caseNo=" + caseId.ToString();
            // The title and notes are HTML-encoded before going into the HTML body, and newlines
            // in the notes become line breaks.
            string body = "Case " + caseId.ToString() + " - <a href='" + HttpUtility.HtmlAttributeEncode(link) + "'>" + HttpUtility.HtmlEncode(title) + "</a> ";

            if (!string.IsNullOrWhiteSpace(notes))
            {
                body += "<br />";
                body += HttpUtility.HtmlEncode(notes).Replace("\n", "<br />");
            }

            foreach (string assignee in assignees)
            {
                MembershipUser membershipUser = Membership.GetUser(assignee);

                if (membershipUser != null)
                {
                    // The addresses are joined into one comma-separated recipient string.
                    if (toAddress == "")
                        toAddress = membershipUser.Email;
                    else
                        toAddress = toAddress + "," + membershipUser.Email;
                }

            }

            // No mail is sent and nothing is logged when no assignee resolves to a membership
            // user.
            if (toAddress != "")
            {
                MailHelper.EmailParameters eParameters = new MailHelper.EmailParameters
                {
                    MailMessage = new MailMessage()
                    {
                        Subject = subjectText,
                        Body = body,
                        Priority = MailPriority.Normal,
                    },
                    SendAsync = true,
                    Type = EmailType.CaseNotification,
                    ToAddressString = toAddress,
                    User = user,
                    LogMailSend = true,
                    
                };


                // Sent with SendAsync set. The case log then records the recipient list.
                MailHelper.SendMail(eParameters, mailSettings, dc);

                LoggedDataHelper.Log(LogAction.Email, string.Format("Users {0} emailed about case {1}", toAddress, caseId), null, null, caseId.ToString(), LogType.Cases, dc);


            }
        }

        /// <summary>
        /// Emails only a creator who has a membership record with a non-empty email. The notes are
        /// HTML-encoded, with newlines turned into line breaks.
        /// </summary>
        public static void EmailCaseCreator(string creator, string subject, string notes, string user, ZalroniaDataContext dc)
        {
            MailHelper.EmailSettings mailSettings = MailHelper.GetEmailSettings(dc);

            if (!string.IsNullOrEmpty(notes))
            {
                notes = HttpUtility.HtmlEncode(notes).Replace("\n", "<br />");
            }

            MembershipUser membershipUser = Membership.GetUser(creator);

            if (membershipUser != null && !string.IsNullOrEmpty(membershipUser.Email))
            {

                MailHelper.EmailParameters eParameters = new MailHelper.EmailParameters
                {
                    MailMessage = new MailMessage()
                    {
                        Subject = subject,
                        Body = notes,
                        Priority = MailPriority.Normal,
                    },
                    SendAsync = true,
                    Type = EmailType.CaseNotification,
                    ToAddressString = membershipUser.Email,
                    User = user,
                    LogMailSend = true,
                };
                
                MailHelper.SendMail(eParameters, mailSettings, dc);
            }


        }

        /// <summary>
        /// Gives a flat list of every undeleted event on the case, newest first, using the full
        /// mapping that also loads case data.
        /// </summary>
        public static List<CaseEvent> GetAllEventsByCase(Case _case, string user, ZalroniaDataContext dc)
        {
            return GetAllEventsList(dc.Events.Where(x => x.CaseId == _case.Id && x.Deleted == false), user, dc);
        }

        /// <summary>
        /// Gives a flat list of every undeleted event on the case, with no nesting of child events.
        /// </summary>
        public static List<CaseEvent> GetEventsByCase(Case _case, string user, ZalroniaDataContext dc)
        {
            return GetEventsList(dc.Events.Where(x => x.CaseId == _case.Id && x.Deleted == false), user, dc);
        }

        /// <summary>
        /// Returns null rather than an empty list when there are no children, so leaf events end up
        /// with Events set to null. showDeleted selects deleted children instead of undeleted ones,
        /// and the recursive calls use the default false.
        /// </summary>
        public static List<CaseEvent> GetChildEvents(int eventId, string user, ZalroniaDataContext dc, bool showDeleted = false)
        {
            List<CaseEvent> events = GetEventsList(dc.Events.Where(x => x.ParentId == eventId && x.Deleted == showDeleted), user, dc);

            if (events.Count() > 0)
            {

                foreach (CaseEvent e in events)
                {
                    e.Events = GetChildEvents(e.Id, user, dc);
                }

                return events;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Lists only top-level events (ParentId null) and attaches each one's child tree. It
        /// returns an empty list, not null, when there are none.
        /// </summary>
        public static List<CaseEvent> GetEventsByCaseId(int id, string user, ZalroniaDataContext dc, bool showDeleted = false)
        {
            List<CaseEvent> events = GetEventsList(dc.Events.Where(x => x.CaseId == id && x.ParentId == null && x.Deleted == showDeleted), user, dc);


            foreach (CaseEvent e in events)
            {
                e.Events = GetChildEvents(e.Id, user, dc);
            }

            return events;

        }

        /// <summary>
        /// Returns only the direct undeleted children, without recursion.
        /// </summary>
        public static List<CaseEvent> GetEventsByParentEventId(int eventParentId, string user, ZalroniaDataContext dc)
        {
            return GetEventsList(dc.Events.Where(x => x.ParentId == eventParentId && x.Deleted == false), user, dc);
        }

        /// <summary>
        /// Filters are comma lists from the model, and an empty filter is ignored. An event passes
        /// the assignee filter if any undeleted assignee matches, and the status filter if its
        /// status code is listed.
        /// </summary>
        public static List<CaseEvent> GetEventsByEventModel(CaseEvent caseEvent, string user, ZalroniaDataContext dc)
        {
            string[] assignees = null;
            if (!string.IsNullOrEmpty(caseEvent.EventsAssigneeFilter)) assignees = caseEvent.EventsAssigneeFilter.Split(',');

            string[] statuses = null;
            if (!string.IsNullOrEmpty(caseEvent.EventsStatusFilter)) statuses = caseEvent.EventsStatusFilter.Split(',');

            IQueryable<Event> events = dc.Events.Where(x => x.CaseId == caseEvent.CaseId && x.Deleted == false);

            if ( assignees != null && assignees.Count() > 0)
            {
              events = events.Where(
                x => x.EventAssignees.
                Any(y => y.Deleted == false && assignees.Contains(y.Username))
              );
            }

            if ( statuses != null && statuses.Count() > 0)
            {
              events = events.Where(x => statuses.Contains(x.EventStatus.Code));
            }

            return GetEventsList(events, user, dc);
        }

        #region PRIVATE METHODS

        /// <summary>
        /// The setting EnableStopNotesFromBeingEdited drives StopEditNotes, HideEditNotes and
        /// DisplayEditNotes. DisplayEditNotes is "none" only when the setting is on and the notes
        /// are empty; otherwise it is "block". Both edit flags are always false.
        /// </summary>
        private static List<CaseEvent> GetAllEventsList(IEnumerable<Event> events, string user, ZalroniaDataContext dc)
        {
            bool EnableStopNotesFromBeingEdited = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("EnableStopNotesFromBeingEdited", dc), false);

            // Sorted newest first. Each row triggers a case-data load, a status-code lookup and
            // one email lookup per assignee.
            List<CaseEvent> newEvents = events.OrderByDescending(x => x.Created).Select(x => new CaseEvent
            {
                Case = GetCaseData(x.Case, user, dc, null),
                Id = x.Id,
                ParentId = x.ParentId,
                ActionTypeId = x.ActionTypeId,
                ActionType = x.EventActionType.Code,
                ActionTypeColour = x.EventActionType.MapColour,
                Subject = x.Subject,
                Notes = x.Notes,
                Comments = x.Comments,
                ContactId = x.ContactId,
                ContactName = x.ContactName,
                ContactEmail = x.ContactEmail,
                ContactTel = x.ContactNumber,
                Priority = x.Priority,
                StatusId = x.StatusId,
                Status = EventHelper.GetEventStatusCodeFromId(x.StatusId, dc),
                ActionDateVal = x.ActionDate,
                DateClosed = x.EndDate,
                Assignees = x.EventAssignees.OrderBy(y => y.Username).Where(y => !y.Deleted)
                                             .Select(y => new EventAssignee
                                             {
                                                 Id = y.Id,
                                                 EventId = y.EventId ?? 0,
                                                 Username = y.Username,
                                                 Email = MembershipHelper.GetUserEmail(y.Username)
                                             }).ToList(),
                Created = x.Created,
                CreatedBy = x.CreatedBy,
                LastModifiedBy = x.LastModifiedBy,
                CanEditEvent = false,
                CanEditStatus = false,
                StopEditNotes = EnableStopNotesFromBeingEdited,
                HideEditNotes = EnableStopNotesFromBeingEdited,
                DisplayEditNotes = EnableStopNotesFromBeingEdited ? string.IsNullOrEmpty(x.Notes) ? "none" : "block" : "block"
            }).ToList();

            return newEvents;
        }

        #endregion

    }
}
