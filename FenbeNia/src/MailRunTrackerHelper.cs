/*
 * Keeps a queue of outgoing mail in the database, grouped under run trackers, and moves each
 * queued item through its statuses. A caller first gets a tracker id from CreateRunTracker or
 * DuplicateRunTracker, then queues items under it with AddMailItem. A sender reads due items
 * through GetMailRunItems and reports results back with UpdateMailQueItemStatus. Items can be
 * cancelled singly or by run, failed items reset, and runs or date ranges soft-deleted. Every
 * method works on the passed ZalroniaDataContext, and most call SubmitChanges on it, so pending
 * changes the caller made on that context are saved as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Data.Linq;

namespace FenbeNia
{
    /// <summary>
    /// Static helpers over the MailRunTrackers and MailQues tables. The parameterless constructor
    /// holds no state, so an instance adds nothing to the static calls.
    /// </summary>
    public class MailRunTrackerHelper
    {
        public MailRunTrackerHelper()
        {
           
        }
        //This should pass copy the item and create run tracker from the source.
        public static long DuplicateRunTracker(long? invoiceRunTrackerId, long? dutyOfCareRunTrackerId, string username, ZalroniaDataContext dc)
        {
            // This new object is replaced by the query result on either branch, so a missing
            // source gives null, not an empty tracker.
            MailRunTracker sourceTracker = new MailRunTracker();
            // A duty-of-care id wins when both ids are given. The lookup does not filter on
            // Deleted, so a soft-deleted tracker can still be the source.
            if (dutyOfCareRunTrackerId != null)
            {
                sourceTracker = dc.MailRunTrackers.FirstOrDefault(a => a.DutyOfCareRunTrackerId == dutyOfCareRunTrackerId);
            }
            else
            {
                sourceTracker = dc.MailRunTrackers.FirstOrDefault(a => a.InvoiceRunTrackerId == invoiceRunTrackerId);
            }
            if (sourceTracker != null)
            {
                // The copy takes the template, run type and both link ids from the source, not
                // from the arguments. Letter option and letter template ids are not copied.
                MailRunTracker tracker = new MailRunTracker();
                tracker.Created = DateTime.Now;
                tracker.CreatedBy = username;
                tracker.MailTemplateId = sourceTracker.MailTemplateId;
                tracker.RunType = sourceTracker.RunType;
                tracker.InvoiceRunTrackerId = sourceTracker.InvoiceRunTrackerId;
                tracker.DutyOfCareRunTrackerId = sourceTracker.DutyOfCareRunTrackerId;

                dc.MailRunTrackers.InsertOnSubmit(tracker);
                dc.SubmitChanges();

                // The Id is read after SubmitChanges, which is when the inserted row exists in the
                // database. When no source matches, the method returns 0 instead.
                return tracker.Id;
            }
            return 0;
        }
        public static long CreateRunTracker(int? invoiceRunTrackerId, int? dutyOfCareRunTrackerId, int mailTemplateId, string username, MailTrackerRunType runType, ZalroniaDataContext dc)
        {
            // Passes null for the letter option and letter template, so neither is set on a new
            // tracker.
            return CreateRunTracker(invoiceRunTrackerId, dutyOfCareRunTrackerId, mailTemplateId, username, runType, null, null, dc);
        }
        public static long CreateRunTracker(int? invoiceRunTrackerId, int? dutyOfCareRunTrackerId, int? mailTemplateId, string username, MailTrackerRunType runType, int? letterOptionsId, int? letterTemplateId, ZalroniaDataContext dc)
        {
            MailRunTracker tracker = new MailRunTracker();
            // Decides how an existing live tracker is found for reuse. A duty-of-care run matches
            // on its duty-of-care id alone. Every other run type matches on invoice run id plus
            // run type. For example, two BulkMail calls for invoice run 12 return the same id,
            // while a BulkLetter call for 12 gets its own tracker.
            switch (runType)
            {
                case MailTrackerRunType.DutyOfCare:
                    tracker = dc.MailRunTrackers.FirstOrDefault(a => a.DutyOfCareRunTrackerId == dutyOfCareRunTrackerId && !a.Deleted);
                    break;
                case MailTrackerRunType.BulkLetter:
                case MailTrackerRunType.BulkMail:
                case MailTrackerRunType.BulkMailEmailOnly:
                default:
                    tracker = dc.MailRunTrackers.FirstOrDefault(a => a.InvoiceRunTrackerId == invoiceRunTrackerId && a.RunType == (int)runType && !a.Deleted);
                    break;
            }

            // A new row is written only when no live tracker matched. Otherwise the existing
            // tracker's Id is returned and the template, letter and username arguments are
            // ignored.
            if (tracker == null)
            {
                tracker = new MailRunTracker();

                tracker.Created = DateTime.Now;
                tracker.CreatedBy = username;
                // Null template, letter option or letter template arguments leave those columns at
                // their defaults.
                if (mailTemplateId != null)
                    tracker.MailTemplateId = mailTemplateId.Value;
                tracker.RunType = (int)runType;
                tracker.InvoiceRunTrackerId = invoiceRunTrackerId;
                tracker.DutyOfCareRunTrackerId = dutyOfCareRunTrackerId;
                if (letterOptionsId != null)
                    tracker.LetterOptionsId = letterOptionsId.Value;
                if (letterTemplateId != null)
                    tracker.LetterTemplateId = letterTemplateId.Value;

                dc.MailRunTrackers.InsertOnSubmit(tracker);

                // FailOnFirstConflict makes SubmitChanges stop at the first concurrency conflict
                // and throw, instead of collecting every conflict.
                dc.SubmitChanges(ConflictMode.FailOnFirstConflict);
            }
            return tracker.Id;
        }

        public static void UpdateRunTracker(int? trackerId, ZalroniaDataContext dc)
        {
            // The loaded tracker is not changed here, so SubmitChanges only saves whatever was
            // already pending on the context.
            MailRunTracker tracker = dc.MailRunTrackers.SingleOrDefault(a => a.Id == trackerId);

            dc.SubmitChanges();
        }
 
        /// <summary>
        /// Soft-deletes the run and cancels each active, non-deleted item in it.
        /// </summary>
        public static void CancelRun(long? trackerId, string username, ZalroniaDataContext dc)
        {
            MailRunTracker tracker = dc.MailRunTrackers.Where(a => a.Id == trackerId).FirstOrDefault();
            if (tracker != null)
            {
                tracker.LastUpdated = DateTime.Now;
                tracker.LastUpdatedBy = username;
                // Deleted is set before the items are cancelled. The Deleted check in CancelItem
                // then stops it from calling back into CancelRun for this same tracker.
                tracker.Deleted = true;

                IEnumerable<MailQue> queueItems = tracker.MailQues.Where(a => a.Deleted == false && a.Status == (int)MailStatus.Active);
                foreach (MailQue queueItem in queueItems)
                {
                    CancelItem(queueItem.Id, username, dc, queueItem);
                }
                dc.SubmitChanges();
            }
        }
        /// <summary>
        /// Cancels one queue item. When the caller already holds the item, it passes it in to save
        /// the lookup; otherwise the item is loaded by id.
        /// </summary>
        public static void CancelItem(long id, string username, ZalroniaDataContext dc, MailQue queueItem = null)
        {
            if (queueItem == null)
            {
                queueItem = dc.MailQues.SingleOrDefault(m => m.Id == id);
            }
            // Only Active items change status. Sent, failed or already deleted items keep their
            // status, but the run check below still applies.
            if (queueItem != null && queueItem.Status == (int)MailStatus.Active)
            {
                queueItem.Status = (int)MailStatus.Delete;
                queueItem.LastModified = DateTime.Now;
                queueItem.LastModifiedBy = username;
            }
            // If every item of a live tracker is now Delete or Sent, the whole run is cancelled
            // too. The check reads the same tracked objects, so the status just set above counts.
            // For example, a run with one Sent item and this last Active item gets cancelled.
            if (queueItem != null && queueItem.MailRunTracker != null && !queueItem.MailRunTracker.Deleted
                  && queueItem.MailRunTracker.MailQues.All(m => m.Status == (int)MailStatus.Delete || m.Status == (int)MailStatus.Sent))
            {
                CancelRun(queueItem.MailRunTracker.Id, username, dc);
            }
            dc.SubmitChanges();
        }

        /// <summary>
        /// Puts the run's failed items back into the queue so a sender picks them up again.
        /// </summary>
        public static void ResetFailed(int runId, string username, ZalroniaDataContext dc)
        {
            MailRunTracker tracker = dc.MailRunTrackers.Where(a => a.Id == runId).FirstOrDefault();
            if (tracker != null)
            {
                tracker.LastUpdated = DateTime.Now;
                tracker.LastUpdatedBy = username;

                // Undeletes the tracker's letter option, if there is one. The tracker's own
                // Deleted flag is not touched.
                if (tracker.LetterOption != null)
                {
                    tracker.LetterOption.Deleted = false;
                }

                IEnumerable<MailQue> queueItems = tracker.MailQues.Where(a => a.Deleted == false && a.Status == (int)MailStatus.Failed);
                foreach (MailQue queueItem in queueItems)
                {
                    // Clears the previous attempt's sent time and sets the error reason to an
                    // empty string, not null.
                    queueItem.Status = (int)MailStatus.Active;
                    queueItem.SentDateTime = null;
                    queueItem.ErrorReason = "";
                    queueItem.LastModified = DateTime.Now;
                    queueItem.LastModifiedBy = username;
                }
                dc.SubmitChanges();
            }
        }

        public static void DeleteInvoice(long invoiceId, string username, MailTrackerRunType type, ZalroniaDataContext dc)
        {
            var invoice = dc.Invoices.FirstOrDefault(a => a.Id == invoiceId && a.Deleted == false);
            if (invoice != null)
            {
                // Takes only the first live queue item for the invoice whose status is 0. Any
                // further matching items are left as they are.
                var queueItem = (from a in dc.MailQues where a.InvoiceId == invoiceId && a.Deleted == false && a.Status == 0 select a).FirstOrDefault();

                if (queueItem != null)
                {

                    // The item is both marked Sent and soft-deleted.
                    queueItem.Status = (int)MailStatus.Sent;
                    queueItem.Deleted = true;
                    dc.SubmitChanges();
                }             
            }
        }
        /// <summary>
        /// Closes out the live tracker for an invoice run and type by marking its active items Sent
        /// and deleted.
        /// </summary>
        public static void DeleteRun(int? invoiceRunTrackerId, string username, MailTrackerRunType type, ZalroniaDataContext dc)
        {
            MailRunTracker tracker = dc.MailRunTrackers.FirstOrDefault(a => a.InvoiceRunTrackerId == invoiceRunTrackerId && a.RunType == (int)type && a.Deleted == false);
            if (tracker != null)
            {
                IEnumerable<MailQue> queueItems = tracker.MailQues.Where(a => a.Deleted == false && a.Status == (int)MailStatus.Active);
                foreach (MailQue queueItem in queueItems)
                {

                    queueItem.Status = (int)MailStatus.Sent;
                    queueItem.Deleted = true;
                }
                dc.SubmitChanges();

                // Counts every queue item of the tracker, deleted or not, whose status is not
                // Sent. Items cancelled earlier with status Delete therefore keep the tracker
                // alive.
                bool isRunEmpty = dc.MailQues.Any(a => a.MailRunTrackerId == tracker.Id && a.Status != (int)MailStatus.Sent);

                // The tracker is soft-deleted only when no item of it has a status other than
                // Sent.
                if (!isRunEmpty)
                {
                    tracker.Deleted = true;
                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Same as the full overload, with empty subject and content overrides, which leave both
        /// overrides unset.
        /// </summary>
        public static void AddMailItem(long trackerId, long? invoiceId, int? accountId, int? addressId, int? tradeContractId, long? dutyOfCareId, long? transactionId, string to,
                                       string cc, string bcc, string attachmentUrl, ZalroniaDataContext dc)
        {
            AddMailItem(trackerId, invoiceId, accountId, addressId, tradeContractId, dutyOfCareId, transactionId, to, cc, bcc, attachmentUrl, "", "", dc);
        }

        public static void AddMailItem(long trackerId, long? invoiceId, int? accountId, int? addressId, int? tradeContractId, long? dutyOfCareId, long? transactionId, string to,
                                      string cc, string bcc, string attachmentUrl, string overrideEmailSubject, string overrideEmailContent, ZalroniaDataContext dc)
        {
            // Each new item starts Active under the given tracker. The recipient strings are
            // stored exactly as passed.
            MailQue queueItem = new MailQue
            {
                Created = DateTime.Now
            };

            queueItem.MailRunTrackerId = trackerId;
            queueItem.InvoiceId = invoiceId;
            queueItem.AccountId = accountId;

            queueItem.AddressId = addressId;
            queueItem.TradeContractId = tradeContractId;
            queueItem.DutyOfCareId = dutyOfCareId;
            queueItem.TransactionId = transactionId;
            queueItem.To = to;
            queueItem.Cc = cc;
            queueItem.BCC = bcc;
            queueItem.AttachmentUrl = attachmentUrl;
            queueItem.Status = (int)MailStatus.Active;
            // Empty or null overrides leave the columns null. GetMailRunItems turns null into an
            // empty string when the tracker has no template.
            if (!string.IsNullOrEmpty(overrideEmailSubject)) queueItem.EmailSubjectOverride = overrideEmailSubject;
            if (!string.IsNullOrEmpty(overrideEmailContent)) queueItem.EmailContentOverride = overrideEmailContent;

            dc.MailQues.InsertOnSubmit(queueItem);
            // The item is saved before the invoice or duty-of-care lookup, so it stays queued even
            // when that record is missing or deleted.
            dc.SubmitChanges();

            // When both ids are given, only the invoice is updated.
            if (invoiceId != null)
            {
                Zalronia.DataBase.Invoice invoice = dc.Invoices.FirstOrDefault(a => a.Id == invoiceId && a.Deleted == false);
                if (invoice != null)
                {
                    invoice.IsSetForEmail = true;

                    // The invoice run type picks which document goes with the mail: "D" or "C"
                    // uses DocumentId, and "S" or "SC" uses SelfBillDocId. Any other run type
                    // leaves InvoiceDocId unset.
                    if (invoice.RunType == "D" || invoice.RunType == "C")
                    {
                        queueItem.InvoiceDocId = invoice.DocumentId;
                    }
                    else if (invoice.RunType == "S" || invoice.RunType == "SC")
                    {
                        queueItem.InvoiceDocId = invoice.SelfBillDocId;
                    }

                    dc.SubmitChanges();
                }
            }
            else if (dutyOfCareId != null)
            {
                DutyofCare dutyOfCare = dc.DutyofCares.SingleOrDefault(a => a.Id == dutyOfCareId && a.Deleted == false);
                if (dutyOfCare != null)
                {
                    // Resets IsEmailed so that the duty of care counts as not yet emailed until
                    // UpdateMailQueItemStatus sets it again.
                    dutyOfCare.IsEmailed = false;
                    dutyOfCare.IsSetForEmail = true;

                    dc.SubmitChanges();
                }
            }

        }

        /// <summary>
        /// Returns the live Active items of live trackers of one run type whose start time is set
        /// and not later than now. A tracker with no StartMailRunDateTime yields nothing.
        /// </summary>
        public static List<MailRunItemOut> GetMailRunItems(MailTrackerRunType runType, ZalroniaDataContext dc)
        {
            return dc.MailQues.Where(a => a.Status == (int)MailStatus.Active && a.Deleted == false && a.MailRunTracker.RunType == (int)runType
                                   && a.MailRunTracker.StartMailRunDateTime != null && a.MailRunTracker.StartMailRunDateTime.Value <= DateTime.Now && a.MailRunTracker.Deleted == false)
                .Select(a => new MailRunItemOut
                {
                    MailQueId = a.Id,
                    MailRunTrackerId = a.MailRunTrackerId,
                    To = a.To,
                    Cc = a.Cc,
                    Bcc = a.BCC,
                    Content = a.MailRunTracker.MailTemplateId != null ? a.MailRunTracker.MailTemplate.Content: (a.EmailContentOverride != null ? a.EmailContentOverride : ""),
                    Subject = a.MailRunTracker.MailTemplateId != null ? a.MailRunTracker.MailTemplate.Subject : (a.EmailSubjectOverride != null ? a.EmailSubjectOverride : ""),
                    InvoiceId = a.InvoiceId,
                    DutyOfCareId = a.DutyOfCareId,
                    TransactionId = a.TransactionId,
                    AccountId = a.AccountId,
                    AddressId = a.AddressId,                   
                    AttachmentUrl = a.AttachmentUrl,
                    SendOneInvoicePerEmail = a.AccountId != null ? a.Account.SendOneInvoicePerEmail : false,
                    MailTemplateCompanyId = a.MailRunTracker.MailTemplateId != null ? a.MailRunTracker.MailTemplate.CompanyId: null,
                    AccountNo = AccountHelper.GetAccountNoFromAccountId(a.AccountId, dc),
                    AddressNo = a.Address != null ? a.Address.AddressNo : null

                }).ToList();
        }

        /// <summary>
        /// Records a send result for one live item. SentDateTime and ErrorReason are set for any
        /// status passed, including failures.
        /// </summary>
        public static void UpdateMailQueItemStatus(long mailQueItemId, DateTime updateDateTime, MailStatus mailStatus, string failedReason, ZalroniaDataContext dc)
        {
            MailQue queItem = dc.MailQues.Where(a => a.Id == mailQueItemId && a.Deleted == false).FirstOrDefault();
            if (queItem != null)
            {
                queItem.SentDateTime = updateDateTime;
                queItem.Status = (int)mailStatus;
                queItem.ErrorReason = failedReason;
                // The linked invoice, or else the duty of care, gets IsEmailed set to true
                // whatever the reported status is.
                if (queItem.InvoiceId != null)
                {
                    Zalronia.DataBase.Invoice invoice = dc.Invoices.Where(a => a.Id == queItem.InvoiceId && a.Deleted == false).FirstOrDefault();
                    if (invoice != null)
                    {
                        invoice.IsEmailed = true;

                    }
                }
                else if (queItem.DutyOfCareId != null)
                {
                    DutyofCare dutyOfCare = dc.DutyofCares.SingleOrDefault(a => a.Id == queItem.DutyOfCareId && a.Deleted == false);
                    if (dutyOfCare != null)
                    {
                        dutyOfCare.IsEmailed =true;
                    }
                }

                dc.SubmitChanges();
            }

        }

        /// <summary>
        /// Null bounds leave that side open, so passing two nulls soft-deletes every live queue
        /// item and tracker. Both bounds are inclusive on Created.
        /// </summary>
        public static void DeleteBulk(DateTime? fromDate, DateTime? toDate, string user, ZalroniaDataContext dc)
        {
            IQueryable<MailQue> mails = dc.MailQues.Where(a => a.Deleted == false && (fromDate != null ? a.Created >= fromDate : true) && (toDate != null ? a.Created <= toDate : true));
            foreach (MailQue mail in mails)
            {
                // Queue items are only flagged deleted. Their status and audit fields stay as they
                // are.
                mail.Deleted = true;
            }
            dc.SubmitChanges();

            IQueryable<MailRunTracker> trackers = dc.MailRunTrackers.Where(a => a.Deleted == false && (fromDate != null ? a.Created >= fromDate : true) && (toDate != null ? a.Created <= toDate : true));
            foreach (MailRunTracker tracker in trackers)
            {
                tracker.Deleted = true;
                tracker.LastUpdated = DateTime.Now;
                tracker.LastUpdatedBy = user;

            }
            dc.SubmitChanges();
        }

        /// <summary>
        /// Takes ids separated by semicolons, such as "5;7", and updates each one in turn. Each id
        /// saves its own changes, so if Convert.ToInt64 throws on a bad or empty piece, as in
        /// "5;7;", the ids before it stay updated.
        /// </summary>
        public static void UpdateMailQueItemStatus(string mailQueItems, DateTime updateDateTime, MailStatus mailStatus, string failedReason, ZalroniaDataContext dc)
        {

            string[] items = mailQueItems.Split(';');
            foreach (var item in items)
            {
                UpdateMailQueItemStatus(Convert.ToInt64(item), updateDateTime, mailStatus, failedReason, dc);
            }
        }

        /// <summary>
        /// Narrows to live templates of the type, and of the invoice type when one is given. With a
        /// company id and the multicompanyenabled setting on, a template for that company is tried
        /// first. Otherwise, or when that company has none, the first template with no company is
        /// used, or null when there is none.
        /// </summary>
        public static MailTemplate GetMailTemplate(int? InvoiceType, MailTrackerRunType templateType, int? companyId, ZalroniaDataContext dc)
        {

            var templates = dc.MailTemplates.Where(a => a.TemplateType == (int)templateType && a.Deleted == false);

            if (InvoiceType != null)
            {
                templates = templates.Where(a => a.InvoiceType == InvoiceType);
            }

            MailTemplate template = null;
            bool multiComp = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenabled",dc),false);
            if (companyId != null && multiComp)
            {
                template = templates.FirstOrDefault(a => a.CompanyId == companyId);
            }
            if (template == null)
            {
                template = templates.FirstOrDefault(a => a.CompanyId == null);
            }
            return template;
        }

        /// <summary>
        /// Builds a query that filters only as far as the parameters set, and it runs only when the
        /// caller enumerates it.
        /// </summary>
        public static IQueryable<MailRunTracker> GetMailRunTrackers(GetMailRunTrackersParams param, ZalroniaDataContext dc)
        {          
            var res = dc.MailRunTrackers.Where(a => a.Deleted == false /*Can not show deleted. it may had cancelled item so that nothing to show*/);

            
            if (param.FromDate != null)
                res = res.Where(t => t.Created >= param.FromDate);
            if (param.ToDate != null)
                res = res.Where(t => t.Created <= param.ToDate);

            if (param.RunId != null)
                res = res.Where(t => t.Id == param.RunId);
            if (param.InvoiceRunTrackerId != null)
                res = res.Where(t => t.InvoiceRunTrackerId == param.InvoiceRunTrackerId);

            // Matches an email address as a substring of To, Cc or BCC on any live item of the
            // tracker.
            if (!string.IsNullOrWhiteSpace(param.EmailAddress))
                res = res.Where(t => t.MailQues.Any(m => m.Deleted == false && (m.To.Contains(param.EmailAddress) || m.Cc.Contains(param.EmailAddress) || m.BCC.Contains(param.EmailAddress))));

            // Keeps trackers that have at least one Active item. Deleted items count here too,
            // because Deleted is not checked.
            if (param.ShowWithUnsentItems == true)
            {
                res = res.Where(t => t.MailQues.Any(m => m.Status == (int)MailStatus.Active));
            }
            if (param.UserCompanyId != null)
            {
                // Trackers with no template, or with a template that has no company, pass for
                // every user company. Only company-bound templates are matched against
                // UserCompanyId.
                res = res.Where(t => (t.MailTemplate != null && t.MailTemplate.CompanyId != null) ? t.MailTemplate.CompanyId == param.UserCompanyId : true);
                
            }            
            return res;
        }
        /// <summary>
        /// Filter values for GetMailRunTrackers. Null or blank members, and a false
        /// ShowWithUnsentItems, add no filter.
        /// </summary>
        public class GetMailRunTrackersParams
        {
            public DateTime? FromDate { get; set; }
            public DateTime? ToDate { get; set; }
            public int? RunId { get; set; }
            public int? InvoiceRunTrackerId { get; set; }
            public string EmailAddress { get; set; }
            public bool ShowWithUnsentItems { get; set; }
            public int? UserCompanyId { get; set; }
        }       

         /// <summary>
         /// Filter values for GetMailRunTrackerItems. RunId is always applied; ShowFailed false
         /// returns items of every status.
         /// </summary>
         public class GetMailRunTrackerItemsParams
        {
            public long RunId { get; set; }
            public bool ShowFailed { get; set; }
            public string EmailAddress { get; set; }
        }

         /// <summary>
         /// Flat view of one queued item as built by GetMailRunItems. It joins in the template
         /// text, account number and address number, so the reader does not need the entity graph.
         /// </summary>
         public class MailRunItemOut
         {
             public long MailQueId { get; set; }
             public long? MailRunTrackerId { get; set; }
             public string To { get; set; }
             public string Cc { get; set; }
             public string Bcc { get; set; }
             public string Content { get; set; }
             public long? InvoiceId { get; set; }
             public long? DutyOfCareId { get; set; }
             public long? TransactionId { get; set; }
             public int? AccountId { get; set; }
             public int? AddressId { get; set; }
             public string AttachmentUrl { get; set; }
             public string Subject { get; set; }
             public bool SendOneInvoicePerEmail { get; set; }
             public int? MailTemplateCompanyId { get; set; }
             public string AddressNo { get; set; }
             public string AccountNo { get; set; }
         }
              
         /// <summary>
         /// Live items of one run, optionally only failed ones, with the address matched as a
         /// substring of To, BCC or Cc.
         /// </summary>
         public static IQueryable<MailQue> GetMailRunTrackerItems(GetMailRunTrackerItemsParams param, ZalroniaDataContext dc)
         {
             var res = dc.MailQues.Where(t => t.MailRunTrackerId == param.RunId && t.Deleted == false);

             if (param.ShowFailed)
             {
                 res = res.Where(t => t.Status == (int)MailStatus.Failed);
             }
             
             if (!string.IsNullOrWhiteSpace(param.EmailAddress))
                 res = res.Where(t => t.To.Contains(param.EmailAddress) || t.BCC.Contains(param.EmailAddress) || t.Cc.Contains(param.EmailAddress));
           

             return res;
         }

         /// <summary>
         /// Returns value as a share of total, rounded to two decimals and followed by "%". For
         /// example, total 3 and value 1 gives 1/3*100 = 33.333…, which becomes "33.33%". A total
         /// of zero or less gives "0%" rather than dividing.
         /// </summary>
         public static string CalculatePercentage(int total, int value)
         {            

             if (total > 0)
             {
                 return Math.Round((Convert.ToDecimal(value) / Convert.ToDecimal(total)) * 100, 2).ToString()  + "%";
             }
             else
             {
                 return "0%";
             }


         }

   

    }

}
