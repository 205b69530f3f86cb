/*
 * Resolves case-related records for the CRM case helper. It builds display-ready event lists with
 * per-user edit rights, fills event count summaries on a CaseData, and maps a case type plus a
 * reference or id onto the owning account and address. Every method reads through the
 * ZalroniaDataContext passed in, and the event methods also take the current username.
 * GetEventsList calls GetCaseData for each event's case. GetCaseTypeInfo looks up by the
 * user-facing number and returns null on a miss, while GetCaseTypeInfoById looks up by database
 * id, also fills Reference and a default Priority, and returns an empty object instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using System.Net.Http;
using Newtonsoft.Json;
using FenbeNia.Reporting;
using FenbeNia;
using Zalronia.Core;
using FenbeNia.CRM.Events;
using Types = Zalronia.Core.CRM.Case.Types;

namespace FenbeNia.CRM.Cases
{
    public partial class CaseHelper
    {
        /// <summary>
        /// Builds one CaseEvent per input event, ordered newest Created first, carrying display
        /// fields, the current user's edit rights and note-visibility flags. Each event's case is
        /// rebuilt through GetCaseData, so a list of n events makes n such calls. The result is a
        /// fully built List rather than a deferred query.
        /// </summary>
        private static List<CaseEvent> GetEventsList(IEnumerable<Event> events, string user, ZalroniaDataContext dc)
        {
            // Read once per call rather than once per event, with false passed to CastAsBool as
            // the fallback. When true, StopEditNotes and HideEditNotes are true and
            // DisplayEditNotes is "none" for events whose notes are null or empty and "block"
            // otherwise. When false, every event gets "block".
            bool EnableStopNotesFromBeingEdited = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("EnableStopNotesFromBeingEdited", dc), false);
            // For events on a case whose status code is either of these, CanEditEvent and
            // CanEditStatus are both false, whatever the user.
            string[] ExcludeStatus = new string[] { "COM", "CAN" };

            // CanEditEvent needs a case StatusId and a case status code outside ExcludeStatus. The
            // user must also have created the case or the event, or the case creator must be
            // "welrobex" or "zalronia". Names are lowercased on both sides, so "Amy" matches
            // "amy". CanEditStatus also accepts a non-deleted assignee with the user's name, and
            // those two names as the event creator. Example: user "amy", case status "OPN" created
            // by "bob", event created by "bob", amy assigned: CanEditEvent is false, CanEditStatus
            // is true.
            var eventList = events
                            .OrderByDescending(x => x.Created)
                            .Select(x => new
                            CaseEvent
                            {
                                Case = GetCaseData(x.Case, user, dc, null),
                                CaseId = x.CaseId.Value,
                                Id = x.Id,
                                ParentId = x.ParentId,
                                ActionTypeId = x.ActionTypeId,
                                ActionType = x.EventActionType.Code,
                                ActionTypeColour = x.EventActionType.MapColour,
                                ActionTypeDescription = x.EventActionType.Description,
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
                                StatusDescription = EventHelper.GetEventStatusDescriptionFromId(x.StatusId, dc),
                                ActionDateVal = x.ActionDate,
                                DateClosed = x.EndDate,
                                Assignees = x.EventAssignees.OrderBy(y => y.Username).Where(y=>!y.Deleted).Select(y => new EventAssignee { Id = y.Id, EventId = y.EventId ?? 0, Username = y.Username, Email = MembershipHelper.GetUserEmail(y.Username) }).ToList(),
                                Created = x.Created,
                                CreatedBy = x.CreatedBy,
                                LastModifiedBy = x.LastModifiedBy,

                                CurrentUser = user,
                                Visible = true,

                                CanEditEvent = (x.Case.StatusId.HasValue && (!ExcludeStatus.Contains(x.Case.Status.Code)) && ((x.Case.CreatedBy.ToLower() == user.ToLower() || x.CreatedBy.ToLower() == user.ToLower()) ||
                                                (x.Case.CreatedBy.ToLower() == "welrobex" || x.Case.CreatedBy.ToLower() == "zalronia"))),
                                CanEditStatus = (x.Case.StatusId.HasValue && (!ExcludeStatus.Contains(x.Case.Status.Code)) && ((x.EventAssignees.Any(y => !y.Deleted && y.Username.ToLower() == user.ToLower()) || x.Case.CreatedBy.ToLower() == user.ToLower() || x.CreatedBy.ToLower() == user.ToLower()) || (x.Case.CreatedBy.ToLower() == "welrobex" || x.Case.CreatedBy.ToLower() == "zalronia" || x.CreatedBy.ToLower() == "welrobex" || x.CreatedBy.ToLower() == "zalronia"))),

                                StopEditNotes = EnableStopNotesFromBeingEdited,
                                HideEditNotes = EnableStopNotesFromBeingEdited,
                                DisplayEditNotes = EnableStopNotesFromBeingEdited ? (string.IsNullOrEmpty(x.Notes) ? "none" : "block") : "block"

                            }).ToList();

            // Assignees was built above from non-deleted assignee rows ordered by username, each
            // with an email from MembershipHelper. The CSV therefore holds those names in the same
            // order, e.g. "amy,bob", and an event with no live assignees gets an empty string.
            eventList.ForEach(x => x.AssigneesCSV = string.Join(",", x.Assignees.Select(a => a.Username).ToList()));

            return eventList;

        }
        /// <summary>
        /// Fills six counters on caseData, each from its own Count query over the case's
        /// non-deleted events; nothing is returned, and caseData.Id must already be set. Open means
        /// a status code other than "COM" and complete means exactly "COM". The "Your" counters add
        /// the condition that the event has a non-deleted assignee row whose Username equals user.
        /// </summary>
        private static void GetEventSummaryData(CaseData caseData, string user, ZalroniaDataContext dc)
        {
            // Counts every non-deleted event on the case, whatever its status.
            caseData.TotalSubActions = dc.Events.Where(a => a.Deleted == false && a.CaseId == caseData.Id).Count();
            caseData.TotalSubActionsOpen = dc.Events.Where(a => a.Deleted == false && a.CaseId == caseData.Id && a.EventStatus.Code != "COM").Count();
            caseData.TotalSubActionsComplete = dc.Events.Where(a => a.Deleted == false && a.CaseId == caseData.Id && a.EventStatus.Code == "COM").Count();

            // Same three filters as above, each narrowed to events assigned to user through a live
            // assignee row.
            caseData.TotalYourSubActions = dc.Events.Where(a => a.Deleted == false && a.CaseId == caseData.Id && a.EventAssignees.Any(b => b.Deleted == false && b.Username == user)).Count();
            caseData.TotalYourSubActionsOpen = dc.Events.Where(a => a.Deleted == false && a.CaseId == caseData.Id && a.EventStatus.Code != "COM" && a.EventAssignees.Any(b => b.Deleted == false && b.Username == user)).Count();
            caseData.TotalYourSubActionsComplete = dc.Events.Where(a => a.Deleted == false && a.CaseId == caseData.Id && a.EventStatus.Code == "COM" && a.EventAssignees.Any(b => b.Deleted == false && b.Username == user)).Count();
        }

        /// <summary>
        /// Resolves a user-facing reference for the given case type to the owning account and
        /// address. The reference is read as a different field per type: account number, address
        /// number, order number, ticket number, document id, payment id or collection id. When
        /// several rows match, only the first is used. LookupId holds the matched row's Id as a
        /// string.
        /// </summary>
        public static CaseTypeData GetCaseTypeInfo(Types type, string reference, ZalroniaDataContext dc)
        {
            // Stays null for any type without a branch below and for any reference with no match,
            // so callers must check for null.
            CaseTypeData caseInfo = null;

            switch (type)
            {
                // An account reference carries no address, so AddressNo is null and AddressId is
                // not set.
                case Types.Account:
                    caseInfo = dc.Accounts.Where(x => x.AccountNo == reference && x.Deleted == false)
                        .Select(x => new CaseTypeData()
                        {
                            AccountId = x.Id,
                            AccountNo = x.AccountNo,
                            AddressNo = null,
                            LookupId = x.Id.ToString()
                        }).FirstOrDefault();
                    break;
                // The account comes from the first AccountAddress link with no EndDate. If the
                // address has no such link, AccountId and AccountNo take their type defaults.
                case Types.Address:
                    caseInfo = dc.Addresses.Where(x => x.AddressNo == reference && x.Deleted == false)
                         .Select(x => new CaseTypeData()
                         {
                             AccountId = x.AccountAddresses.Where(z => z.EndDate == null).Select(y => y.AccountId).FirstOrDefault(),
                             AccountNo = x.AccountAddresses.Where(z => z.EndDate == null).Select(y => y.Account.AccountNo).FirstOrDefault(),
                             AddressNo = x.AddressNo,
                             AddressId = x.Id,
                             LookupId = x.Id.ToString()
                         }).FirstOrDefault();
                    break;
                // A reference that is not a number leaves orderNo at 0, so the query looks for
                // OrderNo 0 rather than failing. For example, "A12" gives 0 and "1045" gives 1045.
                case Types.MaterialOrder:
                    long orderNo = 0;
                    long.TryParse(reference, out orderNo);
                    caseInfo = dc.MaterialOrders.Where(x => x.OrderNo == orderNo && x.Deleted == false)
                         .Select(x => new CaseTypeData()
                         {
                             AccountId = x.AccountId,
                             AccountNo = x.Account.AccountNo,
                             AddressNo = x.Address.AddressNo,
                             AddressId = x.AddressId,
                             LookupId = x.Id.ToString()
                         }).FirstOrDefault();
                    break;
                // Matches the job by TicketNo, then takes account and address from the parent
                // material order.
                case Types.MaterialJob:
                    caseInfo = dc.MaterialJobs.Where(x => x.TicketNo == reference && x.Deleted == false)
                           .Select(x => new CaseTypeData()
                           {
                               AccountId = x.MaterialOrder.AccountId,
                               AccountNo = x.MaterialOrder.Account.AccountNo,
                               AddressNo = x.MaterialOrder.Address.AddressNo,
                               AddressId = x.MaterialOrder.AddressId,
                               LookupId = x.Id.ToString()
                           }).FirstOrDefault();

                    break;
                // Skip order numbers are compared as strings, so unlike the material order branch
                // no parsing happens here.
                case Types.SkipOrder:
                    caseInfo = dc.SkipOrders.Where(x => x.OrderNo == reference && x.Deleted == false)
                          .Select(x => new CaseTypeData()
                          {
                              AccountId = x.AccountId,
                              AccountNo = x.Account.AccountNo,
                              AddressNo = x.Address.AddressNo,
                              AddressId = x.AddressId,
                              LookupId = x.Id.ToString()
                          }).FirstOrDefault();
                    break;
                case Types.SkipJob:
                    // Like the material job branch, the reference here is matched against the
                    // ticket number.
                    caseInfo = dc.SkipJobs.Where(x => x.TicketNo == reference && x.Deleted == false)
                         .Select(x => new CaseTypeData()
                         {
                             AccountId = x.SkipOrder.AccountId,
                             AccountNo = x.SkipOrder.Account.AccountNo,
                             AddressNo = x.SkipOrder.Address.AddressNo,
                             AddressId = x.SkipOrder.AddressId,
                             LookupId = x.Id.ToString()
                         }).FirstOrDefault();
                    break;
                // The account code and collection address number are read straight from columns on
                // the transaction row rather than through the Account and Address navigations.
                case Types.Transaction:
                    caseInfo = dc.Transactions.Where(x => x.TicketNo == reference && x.Deleted == false)
                       .Select(x => new CaseTypeData()
                       {
                           AccountId = x.AccountId,
                           AccountNo = x.AccountCode,
                           AddressNo = x.CollectionAddressNo,
                           AddressId = x.AddressId,
                           LookupId = x.Id.ToString()
                       }).FirstOrDefault();
                    break;
                // The same parse-to-zero rule as for material orders applies to the document id.
                // Invoices carry no address here, so both address fields are null.
                case Types.Invoice:
                    long docId = 0;
                    long.TryParse(reference, out docId);
                    caseInfo = dc.Invoices.Where(x => x.DocumentId == docId && x.Deleted == false)
                       .Select(x => new CaseTypeData()
                       {
                           AccountId = x.AccountId,
                           AccountNo = x.Account.AccountNo,
                           AddressNo = null,
                           AddressId = null,
                           LookupId = x.Id.ToString()
                       }).FirstOrDefault();
                    break;
                // The reference is the payment's own Id, and non-numeric input becomes 0.
                case Types.Payment:
                    long payId = 0;
                    long.TryParse(reference, out payId);
                    caseInfo = dc.Payments.Where(x => x.Id == payId)
                      .Select(x => new CaseTypeData()
                      {
                          AccountId = x.AccountId,
                          AccountNo = x.Account.AccountNo,
                          AddressNo = null,
                          LookupId = x.Id.ToString()
                      }).FirstOrDefault();
                    break;
                // The reference is the collection Id. A missing Account or Address gives an empty
                // string for its number rather than null, while AccountId and AddressId are copied
                // as stored.
                case Types.TradeCollection:
                    caseInfo = dc.Collections.Where(x => x.Id == Convert.ToInt64(reference) && x.Deleted == false)
                       .Select(x => new CaseTypeData()
                       {
                           AccountId = x.AccountId,
                           AccountNo = x.Account != null ? x.Account.AccountNo : "",
                           AddressId = x.AddressId,
                           AddressNo = x.Address != null ? x.Address.AddressNo : "",
                           LookupId = x.Id.ToString()
                       }).FirstOrDefault();
                    break;
            }

            return caseInfo;
        }

        /// <summary>
        /// Like GetCaseTypeInfo, but keyed by database Id. It also sets Reference to the
        /// user-facing number for the type and Priority to the owning account's
        /// CasePriorityDefaultId, or 0 when that is unset. The method always returns a new
        /// CaseTypeData. When no row is found, or the type has no branch below, every field keeps
        /// its default, so a miss cannot be detected by testing for null.
        /// </summary>
        public static CaseTypeData GetCaseTypeInfoById(Types type, string id, ZalroniaDataContext dc)
        {
            CaseTypeData caseInfo = new CaseTypeData();

            switch (type)
            {
                case Types.Account:
                    // Convert.ToInt32 runs before the helper call, so a non-numeric id throws
                    // FormatException here, while a null id converts to 0.
                    Account acc = AccountHelper.GetAccountFromAccountId(Convert.ToInt32(id), dc);
                    if (acc != null)
                    {
                        caseInfo.AccountId = acc.Id;
                        caseInfo.AccountNo = acc.AccountNo;
                        caseInfo.LookupId = acc.Id.ToString();
                        caseInfo.Reference = acc.AccountNo;
                        caseInfo.Priority = acc.CasePriorityDefaultId.HasValue ? acc.CasePriorityDefaultId.Value : 0;
                    }
                    break;
                case Types.Address:
                    // Address fields, LookupId and Reference are set whenever the address exists.
                    // Account fields and Priority are set only when AccountAddressHelper finds an
                    // account for it.
                    Address addr = AddressHelper.GetAddressFromAddressId(Convert.ToInt32(id), dc);
                    if (addr != null)
                    {
                        caseInfo.AddressId = addr.Id;
                        caseInfo.AddressNo = addr.AddressNo;
                        Account acc2 = AccountAddressHelper.GetAccountForAddress(addr.Id, dc);
                        if (acc2 != null)
                        {
                            caseInfo.AccountId = acc2.Id;
                            caseInfo.AccountNo = acc2.AccountNo;
                            caseInfo.Priority = acc2.CasePriorityDefaultId.HasValue ? acc2.CasePriorityDefaultId.Value : 0;
                        }
                        caseInfo.LookupId = addr.Id.ToString();
                        caseInfo.Reference = addr.AddressNo;
                    }
                    break;
                case Types.MaterialOrder:
                    // Account and address fields are filled only when their navigation is present,
                    // so an order with no account still yields LookupId and Reference.
                    MaterialOrder MatOrder = dc.MaterialOrders.FirstOrDefault(x => x.Id == Convert.ToInt32(id) && x.Deleted == false);
                    if (MatOrder != null)
                    {
                        caseInfo.LookupId = MatOrder.Id.ToString();
                        caseInfo.Reference = MatOrder.OrderNo.ToString();
                        if (MatOrder.Account != null)
                        {
                            caseInfo.AccountId = MatOrder.AccountId;
                            caseInfo.AccountNo = MatOrder.Account.AccountNo;
                            caseInfo.Priority = MatOrder.Account.CasePriorityDefaultId.HasValue ? MatOrder.Account.CasePriorityDefaultId.Value : 0;
                        }
                        if (MatOrder.Address != null)
                        {
                            caseInfo.AddressId = MatOrder.AddressId;
                            caseInfo.AddressNo = MatOrder.Address.AddressNo;
                        }
                    }
                    break;
                case Types.MaterialJob:
                    // Reference is the ticket number. Account, address and priority come from the
                    // parent material order, each only when present.
                    MaterialJob MatJob = dc.MaterialJobs.FirstOrDefault(x => x.Id == Convert.ToInt32(id) && x.Deleted == false);
                    if (MatJob != null)
                    {
                        caseInfo.LookupId = MatJob.Id.ToString();
                        caseInfo.Reference = MatJob.TicketNo.ToString();
                        if (MatJob.MaterialOrder.Account != null)
                        {
                            caseInfo.AccountId = MatJob.MaterialOrder.AccountId;
                            caseInfo.AccountNo = MatJob.MaterialOrder.Account.AccountNo;
                            caseInfo.Priority = MatJob.MaterialOrder.Account.CasePriorityDefaultId.HasValue ? MatJob.MaterialOrder.Account.CasePriorityDefaultId.Value : 0;
                        }
                        if (MatJob.MaterialOrder.Address != null)
                        {
                            caseInfo.AddressId = MatJob.MaterialOrder.AddressId;
                            caseInfo.AddressNo = MatJob.MaterialOrder.Address.AddressNo;
                        }
                    }
                    break;
                case Types.SkipOrder:
                    // Reference is the skip order's OrderNo as text, which is the form
                    // GetCaseTypeInfo matches for skip orders.
                    SkipOrder SkipOrder = dc.SkipOrders.FirstOrDefault(x => x.Id == Convert.ToInt32(id) && x.Deleted == false);
                    if (SkipOrder != null)
                    {
                        caseInfo.LookupId = SkipOrder.Id.ToString();
                        caseInfo.Reference = SkipOrder.OrderNo.ToString();
                        if (SkipOrder.Account != null)
                        {
                            caseInfo.AccountId = SkipOrder.AccountId;
                            caseInfo.AccountNo = SkipOrder.Account.AccountNo;
                            caseInfo.Priority = SkipOrder.Account.CasePriorityDefaultId.HasValue ? SkipOrder.Account.CasePriorityDefaultId.Value : 0;
                        }
                        if (SkipOrder.Address != null)
                        {
                            caseInfo.AddressId = SkipOrder.AddressId;
                            caseInfo.AddressNo = SkipOrder.Address.AddressNo;
                        }
                    }
                    break;
                case Types.SkipJob:
                    // Reference is the ticket number. Account and address come from the parent
                    // skip order, each only when present.
                    SkipJob SkipJob = dc.SkipJobs.FirstOrDefault(x => x.Id == Convert.ToInt32(id) && x.Deleted == false);
                    if (SkipJob != null)
                    {
                        caseInfo.LookupId = SkipJob.Id.ToString();
                        caseInfo.Reference = SkipJob.TicketNo.ToString();
                        if (SkipJob.SkipOrder.Account != null)
                        {
                            caseInfo.AccountId = SkipJob.SkipOrder.AccountId;
                            caseInfo.AccountNo = SkipJob.SkipOrder.Account.AccountNo;
                            caseInfo.Priority = SkipJob.SkipOrder.Account.CasePriorityDefaultId.HasValue ? SkipJob.SkipOrder.Account.CasePriorityDefaultId.Value : 0;
                        }
                        if (SkipJob.SkipOrder.Address != null)
                        {
                            caseInfo.AddressId = SkipJob.SkipOrder.AddressId;
                            caseInfo.AddressNo = SkipJob.SkipOrder.Address.AddressNo;
                        }
                    }
                    break;
                case Types.Transaction:
                    // Account and address values are copied directly from the transaction,
                    // including nulls. Reference is its ticket number.
                    Transaction Tran = dc.Transactions.FirstOrDefault(x => x.Id == Convert.ToInt32(id) && x.Deleted == false);
                    if (Tran != null)
                    {
                        caseInfo.LookupId = Tran.Id.ToString();
                        caseInfo.Reference = Tran.TicketNo.ToString();
                        caseInfo.AccountId = Tran.AccountId;
                        caseInfo.AccountNo = Tran.AccountCode;
                        caseInfo.AddressId = Tran.AddressId;
                        caseInfo.AddressNo = Tran.CollectionAddressNo;
                        // Priority needs the Account row. That row is fetched separately by id,
                        // because this branch otherwise reads only columns stored on the
                        // transaction.
                        if (Tran.AccountId.HasValue)
                        {
                            var account = AccountHelper.GetAccountFromAccountId(Tran.AccountId.Value, dc);
                            if (account != null)
                            {
                                caseInfo.Priority = account.CasePriorityDefaultId.HasValue ? account.CasePriorityDefaultId.Value : 0;
                            }
                        }
                    }
                    break;
                case Types.Invoice:
                    // Reference is DocumentId as text, the value GetCaseTypeInfo parses as an
                    // invoice reference. A reference produced here can therefore be resolved again
                    // by that method.
                    Zalronia.DataBase.Invoice Inv = dc.Invoices.FirstOrDefault(x => x.Id == Convert.ToInt32(id) && x.Deleted == false);
                    if (Inv != null)
                    {
                        caseInfo.LookupId = Inv.Id.ToString();
                        caseInfo.Reference = Inv.DocumentId.ToString();
                        if (Inv.Account != null)
                        {
                            caseInfo.AccountId = Inv.AccountId;
                            caseInfo.AccountNo = Inv.Account.AccountNo;
                            caseInfo.Priority = Inv.Account.CasePriorityDefaultId.HasValue ? Inv.Account.CasePriorityDefaultId.Value : 0;
                        }
                    }
                    break;
                case Types.Payment:
                    // LookupId and Reference are both the payment Id, matching how GetCaseTypeInfo
                    // reads payment references.
                    Payment Pay = dc.Payments.FirstOrDefault(x => x.Id == Convert.ToInt32(id) && x.Deleted == false);
                    if (Pay != null)
                    {
                        caseInfo.LookupId = Pay.Id.ToString();
                        caseInfo.Reference = Pay.Id.ToString();
                        if (Pay.Account != null)
                        {
                            caseInfo.AccountId = Pay.AccountId;
                            caseInfo.AccountNo = Pay.Account.AccountNo;
                            caseInfo.Priority = Pay.Account.CasePriorityDefaultId.HasValue ? Pay.Account.CasePriorityDefaultId.Value : 0;
                        }
                    }
                    break;
            }

            // Returns the object even when no branch filled it, leaving AccountId, LookupId and
            // the other fields at their defaults.
            return caseInfo;
        }
    }
}
