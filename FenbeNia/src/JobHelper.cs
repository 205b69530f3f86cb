/*
 * Moves customer portal job requests into operations, cancels and deletes jobs of several types,
 * and provides display helpers for status text, time slots and row colours. AcceptPortalJob and
 * RejectPortalJob both read an UnActionedJob and dispatch on its job type. Each one updates the
 * skip or material job, saves it through the shared data context, writes a log entry and then
 * sends email, SMS or portal updates. DeleteJob, OpsDeleteJob and RequestDeleteParentJobAdvisary
 * hand each job type to its own module helper and wrap the outcome in a DeleteJobOut. The nested
 * classes carry job, total and cash-sale data between these helpers and the screens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using Zalronia.Core;
using System.Net.Mail;
using System.Data.Linq;
using FenbeNia.Modules.RMC;
using FenbeNia.External;
using FenbeNia.External.WebPortal;
using Core = Zalronia.Core;

namespace FenbeNia
{
    /// <summary>
    /// Stateless static helpers; every method that touches data takes the caller's data context and
    /// works inside it.
    /// </summary>
    public class JobHelper
    {
        /// <summary>
        /// Only Skip and Materials jobs are handled; any other job type, or a job id that no longer
        /// loads, falls through the switch and nothing is changed or sent.
        /// </summary>
        public static void AcceptPortalJob(UnActionedJob job, bool createOrderProductComponents, bool useClientProductComponents, List<ProductComponentHelper.JobProductComponent> productComponents, string user, ZalroniaDataContext dc)
        {
            switch (job.JobType)
            {
                case OperationJobType.Skip:

                    // A missing skip job stops processing for this request before any field, log
                    // or message is touched.
                    var skipJob = SkipJobHelper.GetSkipJob(job.JobId, dc);
                    if (skipJob == null) break;

                    // Fields the customer could edit on the portal overwrite the stored job
                    // values, including null or empty ones.
                    skipJob.Date = job.Date;
                    skipJob.Time = job.Time;
                    skipJob.SupplierToContact = job.SupplierToContact;
                    skipJob.OrderedBy = job.OrderedBy;
                    skipJob.SiteContact = job.SiteContact;
                    skipJob.SiteTel = job.SiteTelephone;
                    skipJob.CustOrderNo = job.CustomerOrderNo;
                    skipJob.Notes = job.JobNotes;
                    skipJob.ShortNotes = job.JobShortNotes;

                    // Product components come from the first source that applies, in this order:
                    // the order's undeleted components when createOrderProductComponents is set,
                    // then the job's own waste allocation string when useClientProductComponents
                    // is set, then the productComponents list passed in; only one source is ever
                    // used.
                    if (createOrderProductComponents && skipJob.SkipOrder.ProductComponents.Any(a => !a.Deleted))
                    {
                        foreach (var productComponent in skipJob.SkipOrder.ProductComponents.Where(a => !a.Deleted))
                        {
                            // The order component's unit of sale and quantity are copied unchanged
                            // onto the job.
                            FenbeNia.ProductComponentHelper.AddComponentToJob(skipJob.Id, productComponent.ProductComponentId, productComponent.UnitOfSaleId, productComponent.ValueOf, user, dc);
                        }
                        //clear out anything that was passed in
                        skipJob.WasteAllocation = "";
                    }
                    else if (useClientProductComponents && !string.IsNullOrEmpty(skipJob.WasteAllocation))
                    {
                        // The waste allocation string is parsed into code/value pairs; because
                        // Select is deferred, the product id lookup for each code runs during the
                        // foreach below, not here.
                        var productComponent = Transactions.TransactionBase.ParseWasteAllocationString(skipJob.WasteAllocation).Select(pc => new
                                    {
                                        Id = ProductHelper.GetProductIdFromCode(pc.Key, dc),
                                        Code = pc.Key,
                                        Value = pc.Value
                                    });
                        if (productComponent != null)
                        {
                            // These components carry no unit of sale, and each value is converted
                            // to decimal, so a value that is not numeric throws here.
                            foreach (var pc in productComponent)
                            {
                                FenbeNia.ProductComponentHelper.AddComponentToJob(skipJob.Id, pc.Id, null, Convert.ToDecimal(pc.Value), user, dc);
                            }
                        }

                        //clear out anything that was passed in
                        skipJob.WasteAllocation = "";
                    }
                    else if (productComponents != null && productComponents.Count() > 0)
                    {
                        // The passed-in components hold product and unit codes, which are turned
                        // into ids before each component is added.
                        foreach (var productComponent in productComponents)
                        {
                            // The third argument asks the unit-of-sale lookup to treat the code in
                            // its own flagged way; the product code and quantity are passed
                            // through as given.
                            FenbeNia.ProductComponentHelper.AddComponentToJob(skipJob.Id, 
                                ProductHelper.GetProductIdFromCode(productComponent.Product, dc), 
                                UnitOfSaleHelper.GetUnitOfSaleIdFromCode(productComponent.Unit, dc, true),
                            Convert.ToDecimal(productComponent.ValueOf), user, dc);
                        }
                        //clear out anything that was passed in
                        skipJob.WasteAllocation = "";
                    }


                    // Acceptance is stamped whether or not any components were added, so a job
                    // with no component source is still marked accepted.
                    skipJob.AcceptedFromPortal = DateTime.Now;
                    skipJob.AcceptedFromPortalBy = user;
                    skipJob.LastModified = DateTime.Now;
                    skipJob.LastModifiedBy = user;

                    // The log entry is keyed by the job id as a string under the portal jobs log
                    // type, which is how GetLogData finds it later.
                    LogHelper.Log(LogAction.Edit, "Accepted Job from Portal by " + user + " on " + DateTime.Now.ToString(),
                        null, null, skipJob.Id.ToString(), LogType.PortalJobsAction, dc);

                    // Changes are saved before any email or SMS is sent, so a failure in messaging
                    // does not undo the acceptance.
                    dc.SubmitChanges();

                    // Email goes only when the request asked for it and has at least one email
                    // contact; the constructor makes sure the contact list is never null.
                    if (job.SendEmail && job.EmailContacts.Any())
                    {
                        //send email to site contacts
                        var emailBody = SettingsHelper.LoadSetting("SkipJobCreatedEmailBody", dc);
                        // Field tokens in the stored template are replaced from the saved job; the
                        // email is skipped when the result is null.
                        emailBody = SkipJobHelper.SubstituteSkipJobFields(emailBody, skipJob, null, 0, "", dc);
                        // The subject template is loaded and filled only once a body exists, so no
                        // subject lookup happens for a skipped email.
                        if (emailBody != null)
                        {
                            var emailSubject = SettingsHelper.LoadSetting("SkipJobCreatedEmailSubject", dc);
                            emailSubject = SkipJobHelper.SubstituteSkipJobFields(emailSubject, skipJob, null, 0, "", dc);
                            // All contacts are joined into a single semicolon-separated To string,
                            // so one message goes to every recipient.
                            MailHelper.EmailParameters ep = new MailHelper.EmailParameters
                                                                {
                                                                    Type = EmailType.ExternalSkipHireJobCreated,
                                                                    User = user,
                                                                    ToAddressString = String.Join(";", job.EmailContacts.Select(e => e.ContactText)),
                                                                    SendAsync = true,
                                                                    LogMailSend = true,
                                                                    MailMessage = new MailMessage
                                                                                    {
                                                                                        Body = emailBody,
                                                                                        Subject = emailSubject,
                                                                                        Priority = MailPriority.Normal
                                                                                    }
                                                                };
                            // The company code for the job decides which company's mail settings
                            // SendMail uses.
                            MailHelper.SendMail(ep, SkipJobHelper.GetCompanyCodeForJob(skipJob, dc), dc);
                        }
                    }

                    // Nullable account and address ids are widened to long?; a missing id stays
                    // null rather than becoming zero.
                    var tel = ContactHelper.CheckForOverrideMobileTel(skipJob.SkipOrder.AccountId == null ? (long?)null : (long)skipJob.SkipOrder.AccountId,
                        skipJob.SkipOrder.AddressId == null ? (long?)null : (long)skipJob.SkipOrder.AddressId, ModuleType.Skip, dc);

                    // An override mobile number alone is enough to send an SMS even when the
                    // request lists no SMS contacts, but SendSMS must still be set.
                    if (job.SendSMS && (job.SMSContacts.Any() || !string.IsNullOrEmpty(tel)))
                    {
                        // When an override number exists it replaces every listed SMS contact, so
                        // exactly one number is texted; for example an override plus three
                        // contacts sends one SMS to the override.
                        if (!string.IsNullOrEmpty(tel))
                        {
                            string[] numbers = { tel };
                            SkipJobHelper.SendSkipJobCreatedSMS(skipJob, true, numbers, dc);
                        }
                        else
                        {
                            SkipJobHelper.SendSkipJobCreatedSMS(skipJob, true, job.SMSContacts.Select(c => c.ContactText).ToArray(), dc);
                        }
                    }
                    break;

                // Material jobs take fewer portal fields than skip jobs and get no product
                // components and no email on acceptance; only SMS is sent.
                case OperationJobType.Materials:

                    // A missing material job ends processing for this request before anything is
                    // changed.
                    var matJob = MaterialJobHelper.GetMaterialJob(job.JobId, dc);
                    if (matJob == null) break;

                    // Only date, time, customer order number and both note fields are copied from
                    // the request.
                    matJob.Date = job.Date;
                    matJob.Time = job.Time;
                    matJob.CustOrderNo = job.CustomerOrderNo;
                    matJob.Notes = job.JobNotes;
                    matJob.ShortNotes = job.JobShortNotes;

                    matJob.AcceptedFromPortal = DateTime.Now;
                    matJob.AcceptedFromPortalBy = user;
                    matJob.LastModified = DateTime.Now;
                    matJob.LastModifiedBy = user;

                    LogHelper.Log(LogAction.Edit, "Accepted Job from Portal by " + user + " on " + DateTime.Now.ToString(),
                        null, null, matJob.Id.ToString(), LogType.MaterialsPortalJobsAction, dc);

                    // The save comes before the SMS, in the same order as the skip branch.
                    dc.SubmitChanges();

                    // The override lookup uses the Material module type, so it can return a
                    // different number from the skip lookup for the same account and address.
                    var matTel = ContactHelper.CheckForOverrideMobileTel(matJob.MaterialOrder.AccountId == null ? (long?)null : (long)matJob.MaterialOrder.AccountId,
                        matJob.MaterialOrder.AddressId == null ? (long?)null : (long)matJob.MaterialOrder.AddressId, ModuleType.Material, dc);

                    // The same rule as for skips applies: an override number replaces the listed
                    // SMS contacts.
                    if (job.SendSMS && (job.SMSContacts.Any() || !String.IsNullOrEmpty(matTel)))
                    {
                        if (!string.IsNullOrEmpty(matTel))
                        {
                            string[] numbers = { matTel };
                            MaterialJobHelper.SendMaterialJobCreatedSMS(matJob, true, numbers, dc);

                        }
                        else
                            MaterialJobHelper.SendMaterialJobCreatedSMS(matJob, true, job.SMSContacts.Select(c => c.ContactText).ToArray(), dc);
                    }
                    break;
            }


        }

        /// <summary>
        /// Rejection cancels the job, records why, pushes the change to the portal and optionally
        /// emails the reason; the reason text goes into the job notes and into the email.
        /// </summary>
        public static void RejectPortalJob(UnActionedJob job, string cancellationReason, string user, ZalroniaDataContext dc)
        {
            // get the portal jobs request email response
            var emailBody = SettingsHelper.LoadSetting("portaljobrequestrejectbody", dc);
            var emailSubject = SettingsHelper.LoadSetting("portaljobrequestrejectsubject", dc);

            // Empty or missing templates become "" so the token substitution and Replace calls
            // below work on a string.
            if (string.IsNullOrEmpty(emailBody))
            {
                emailBody = "";
            }

            if (string.IsNullOrEmpty(emailSubject))
            {
                emailSubject = "";
            }

            // job company code
            string JobCompanyCode = "";

            switch (job.JobType)
            {
                // Skip jobs are flagged cancelled and given the cancelled status together, so both
                // the flag and the status show the rejection.
                case OperationJobType.Skip:
                    var skipJob = SkipJobHelper.GetSkipJob(job.JobId, dc);
                    if (skipJob == null) break;

                    skipJob.LastModified = DateTime.Now;
                    skipJob.LastModifiedBy = user;
                    skipJob.Cancelled = true;
                    skipJob.Status = (int)JobStatusType.Cancelled;
                    skipJob.CancellationNotes = cancellationReason;
                    // The cancellation is saved before the company code lookup, the log entry and
                    // the portal update, so each of these sees the cancelled job.
                    dc.SubmitChanges();

                    // JobCompanyCode keeps its initial "" unless a job is found here or in the
                    // materials branch.
                    JobCompanyCode = SkipJobHelper.GetCompanyCodeForJob(skipJob, dc);

                    LogHelper.Log(LogAction.Eliminate, "Rejected Job from Portal by " + user + " on " + DateTime.Now.ToString(),
                        null, null, skipJob.Id.ToString(), LogType.PortalJobsAction, dc);

                    // Skip field tokens are filled only when an email will be sent; otherwise the
                    // templates are left as loaded.
                    if (job.SendEmail && job.EmailContacts.Any())
                    {
                        //set email displayFields for skip;
                        emailBody = SkipJobHelper.SubstituteSkipJobFields(emailBody, skipJob, null, 0, "", dc);
                        emailSubject = SkipJobHelper.SubstituteSkipJobFields(emailSubject, skipJob, null, 0, "", dc);
                    }

                    //update portal
                    WebPortalHelper.SendSkipJob(skipJob.Id, user, true, dc, skipJob);

                    // The portal is sent the cancelled skip job whether or not an email follows.
                    break;

                // Material jobs get no field token substitution, so only the cancelled reason
                // token below is filled in their email.
                case OperationJobType.Materials:
                    var matJob = MaterialJobHelper.GetMaterialJob(job.JobId, dc);
                    if (matJob == null) break;

                    // Cancellation uses the material job status enum, not the skip one.
                    matJob.Cancelled = true;
                    matJob.CancellationNotes = cancellationReason;
                    matJob.Status = (int)MaterialJobStatus.Cancelled;
                    matJob.LastModified = DateTime.Now;
                    matJob.LastModifiedBy = user;
                    // The save comes before the company code lookup and the portal update, as in
                    // the skip branch.
                    dc.SubmitChanges();

                    // The material job's company code chooses the mail settings used for the
                    // rejection email.
                    JobCompanyCode = MaterialJobHelper.GetCompanyCodeForJob(matJob, dc);

                    LogHelper.Log(LogAction.Eliminate, "Rejected Job from Portal by " + user + " on " + DateTime.Now.ToString(),
                        null, null, matJob.Id.ToString(), LogType.MaterialsPortalJobsAction, dc);
                    //update portal
                    WebPortalHelper.SendMaterialJob(matJob.Id, user, false, true, dc, matJob);

                    break;
            }
            // Fire off reason email
            if (job.SendEmail && job.EmailContacts.Any())
            {
                // The reason email runs after the switch so both job types share one send path.
                if (emailBody != null)
                {
                    // The @cancelledreason token in the body is replaced with the given reason;
                    // the subject is not searched for it.
                    emailBody = emailBody.Replace("@cancelledreason", cancellationReason);
                    // Recipients are joined into one semicolon-separated To string, as in
                    // acceptance emails.
                    MailHelper.EmailParameters ep = new MailHelper.EmailParameters
                                                        {
                                                            Type = EmailType.ExternalJobCancel,
                                                            User = user,
                                                            ToAddressString = String.Join(";", job.EmailContacts.Select(e => e.ContactText)),
                                                            SendAsync = true,
                                                            LogMailSend = true,
                                                            MailMessage = new MailMessage
                                                                            {
                                                                                Body = emailBody,
                                                                                Subject = emailSubject,
                                                                                Priority = MailPriority.Normal,
                                                                            }
                                                        };
                    // SendMail is called with JobCompanyCode, which is still "" when neither
                    // branch found a job.
                    MailHelper.SendMail(ep, JobCompanyCode, dc);
                }
            }
        }

        /// <summary>
        /// Maps a stored status number to display text: for example 4 gives "Cancelled", 13 gives
        /// "Ops deleted", a number outside 0–15 gives "Active", and null gives "unknown".
        /// </summary>
        public static String GetStatusTypeText(int? typeId)
        {
            String retval = string.Empty;
            // Null is checked first so that missing statuses read "unknown", while unknown numbers
            // still read "Active".
            if (typeId != null)
            {
                switch (typeId)
                {
                    case 0: retval = "Active"; break;
                    case 1: retval = "Complete"; break;
                    case 2: retval = "Deleted"; break;
                    case 3: retval = "C.C Charged"; break;
                    case 4: retval = "Cancelled"; break;
                    case 5: retval = "En Route"; break;
                    case 6: retval = "On Site"; break;
                    case 7: retval = "M Complete"; break;
                    case 8: retval = "Bad Debt"; break;
                    case 9: retval = "W Complete"; break;
                    case 10: retval = "TBC"; break;
                    case 11: retval = "TTBC"; break;
                    case 12: retval = "M Cancelled"; break;
                    case 13: retval = "Ops deleted"; break;
                    case 14: retval = "Not Lifted"; break;
                    case 15: retval = "Recorded"; break;
                    // Any number not listed above, including negatives, shows as "Active", the
                    // same text as 0.
                    default: retval = "Active"; break;
                }
            }
            else
            {
                retval = "unknown";
            }
            return retval;
        }

        /// <summary>
        /// Maps a time type number to its label: 0 "AM", 1 "PM", 2 "Specific Time", 3 "Time Slot";
        /// null or any other number gives "".
        /// </summary>
        public static String GetTimeType(int? timeTypeId)
        {
            if (timeTypeId != null)
            {
                switch (timeTypeId)
                {
                    case 0: return "AM";
                    case 1: return "PM";
                    case 2: return "Specific Time";
                    case 3: return "Time Slot";
                }
            }

            return "";
        }

        /// <summary>
        /// Result of a delete request, returned to the caller for display. It holds the job id, its
        /// job type name from the enum, any message from the module helper and whether the job has
        /// future associated jobs.
        /// </summary>
        public class DeleteJobOut
        {
            public Boolean HasMoreJobs { get; set; }
            public Int64 JobId { get; set; }
            public String Type { get; set; }
            public String Message { get; set; }
        }

        /// <summary>
        /// Runs a user delete through the module helper for the job type, then tells the external
        /// mobile or tracking systems. Only Skip, Materials and RMC are handled; for any other type
        /// the result carries the default JobDeletedOut message.
        /// </summary>
        public static DeleteJobOut DeleteJob(Int64 jobId, OperationJobType opsType, int? cancelId, string cancelNotes, bool materialJobCancellation_DeleteWeighbridgeJob, string username, ZalroniaStoreDataContext dsc, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc, bool chargePermit, OperationJobType? parentJobTypeRequestingTheDelete, bool ForcedDelete)
        {
            // HasMoreJobs starts false and is set only for skip jobs.
            DeleteJobOut retval = new DeleteJobOut { JobId = jobId, Type = opsType.ToString(), HasMoreJobs = false };
            // This default result is what gets returned when no case matches.
            OperationsHelper.JobDeletedOut deleteOut = new OperationsHelper.JobDeletedOut();

            switch (opsType)
            {
                case Core.OperationJobType.Skip:
                    deleteOut = SkipJobHelper.DeleteJob(jobId, cancelId, cancelNotes, username, dc, dsc, chargePermit);
                    // An empty message is treated as success, and only then are the external
                    // systems told; a non-empty message skips both notifications.
                    if (String.IsNullOrEmpty(deleteOut.Message))
                    {
                        if (deleteOut.IsMobile)
                        {
                            FenbeNia.External.ExternalSkipHelper.SendDelete(jobId, username, dc, mc);
                        }
                        if (deleteOut.IsTracking)
                        { 
                            FenbeNia.External.ExternalTrackingHelper.SendDelete(jobId, username, dc);
                        }
                    }
                    // The future associated jobs check runs whether or not the delete produced a
                    // message.
                    retval.HasMoreJobs = SkipJobHelper.HasFutureAssoicatedJobs(jobId, dc);
                    break;

                case Core.OperationJobType.Materials:
                    deleteOut = FenbeNia.Modules.Materials.MaterialJobCancellationHelper.DeleteJob(jobId, cancelId, 
                        cancelNotes, materialJobCancellation_DeleteWeighbridgeJob, username, dc, mc, parentJobTypeRequestingTheDelete, ForcedDelete);
                    // A message stops processing unless ForcedDelete is set, so a forced delete
                    // still tells the mobile system even when the helper returned a message.
                    if (!String.IsNullOrEmpty(deleteOut.Message)& !ForcedDelete) break;


                    // Material jobs send only a mobile notification; no tracking notification is
                    // sent.
                    if (deleteOut.IsMobile)
                    {
                        FenbeNia.External.ExternalMaterialJobHelper.SendDelete(jobId, username, dc, mc);
                    }
                    break;

                case Core.OperationJobType.RMC:
                    deleteOut = FenbeNia.Modules.RMC.RMCJobHelper.DeleteJob(jobId, cancelId, cancelNotes, username, dc, mc);
                    // A non-empty message stops processing, so RMC jobs have no forced-delete path
                    // here.
                    if (!String.IsNullOrEmpty(deleteOut.Message)) break;

                    if (deleteOut.IsMobile)
                    {
                        External.ExternalMQConcreteHelper.SendDeAssign(jobId, null, username, dc, mc);
                    }
                    break;
            }


            // The module helper's message is passed through unchanged, and an empty message means
            // the delete went ahead.
            retval.Message = deleteOut.Message;
            return retval;
        }

        /// <summary>
        /// Asks whether deleting a job would affect a parent job of the given type. Only Materials
        /// jobs delegate to a helper; every other type returns the default JobDeletedOut message.
        /// </summary>
        public static DeleteJobOut RequestDeleteParentJobAdvisary(Int64 jobId, Core.OperationJobType opsType,ZalroniaStoreDataContext dsc, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc, OperationJobType parentJobTypeRequestingTheDelete)
        {
            DeleteJobOut retval = new DeleteJobOut { JobId = jobId, Type = opsType.ToString(), HasMoreJobs = false };
            OperationsHelper.JobDeletedOut deleteOut = new OperationsHelper.JobDeletedOut();

            switch (opsType)
            {              
                case Core.OperationJobType.Materials:
                    deleteOut = FenbeNia.Modules.Materials.MaterialJobCancellationHelper.RequestDeleteParentJobAdvisary(jobId, dc, parentJobTypeRequestingTheDelete);
                    break;
                // These cases are present but perform no work, so they return the same result as
                // an unlisted type.
                case Core.OperationJobType.RMC:

                    break;
                case Core.OperationJobType.MaterialsTransport:

                    break;
                case Core.OperationJobType.Skip:

                    break;
                case Core.OperationJobType.MaterialsTransportExternal:

                    break;
                case Core.OperationJobType.MaterialsExternal:

                    break;
            }


            // HasMoreJobs always stays false here, because this method only reports the helper's
            // message.
            retval.Message = deleteOut.Message;
            return retval;
        }

        /// <summary>
        /// Operations-side delete: it dispatches to each module's OpsDeleteJob and, unlike
        /// DeleteJob, sends no mobile, tracking or de-assign notifications.
        /// </summary>
        public static DeleteJobOut OpsDeleteJob(Int64 jobId, OperationJobType opsType, int? cancelId, string cancelNotes, string username, ZalroniaStoreDataContext dsc, ZalroniaDataContext dc)
        {
            DeleteJobOut retval = new DeleteJobOut { JobId = jobId, Type = opsType.ToString(), HasMoreJobs = false };
            OperationsHelper.JobDeletedOut deleteOut = new OperationsHelper.JobDeletedOut();
            // Job types other than Skip, Materials and RMC return the default message.
            switch (opsType)
            {
                case Core.OperationJobType.Skip:
                    deleteOut = SkipJobHelper.OpsDeleteJob(jobId, cancelId, cancelNotes, username, dc, dsc);
                    // As in DeleteJob, only skip jobs report whether future associated jobs
                    // remain.
                    retval.HasMoreJobs = SkipJobHelper.HasFutureAssoicatedJobs(jobId, dc);
                    break;

                case Core.OperationJobType.Materials:
                    deleteOut = MaterialJobHelper.OpsDeleteJob(jobId, cancelId, cancelNotes, username, dc);
                    break;

                case Core.OperationJobType.RMC:
                    deleteOut = RMCJobHelper.OpsDeleteJob(jobId, cancelId, cancelNotes, username, dc);
                    break;
            }


            retval.Message = deleteOut.Message;
            return retval;
        }

        #region Job Logging
        /// <summary>
        /// Returns the log entries for one job and log type, newest first, leaving out deleted
        /// entries.
        /// </summary>
        public static System.Collections.Generic.List<Zalronia.DataBase.LoggedData> GetLogData(long jobId, LogType logType, ZalroniaDataContext dc)
        {
            // LookupId is stored as a string, so the job id is converted to text to match the
            // value that LogHelper.Log was given.
            return dc.LoggedDatas.Where(l => !l.Deleted
                && l.LookupId == jobId.ToString() && l.LoggedType == (int)logType).OrderByDescending(l => l.ActionDate).ToList();
        }

        #endregion
        /// <summary>
        /// Reports whether a live skip job or material job at the address already uses the customer
        /// order number; deleted and cancelled jobs do not count.
        /// </summary>
        public static bool OrderNumberExistsForAddress(int? addressId, string custOrderNumber, ZalroniaDataContext dc)
        {
            // Skip jobs are checked first, so a match there returns true without querying material
            // jobs.
            if (dc.SkipJobs.Any(a => !a.Deleted && a.Status != (int)JobStatusType.Cancelled && a.Status != (int)JobStatusType.Deleted
                && a.CustOrderNo == custOrderNumber && a.SkipOrder.AddressId == addressId)) return true;

            // Material jobs are filtered with their own status enum, because their cancelled and
            // deleted values are separate from the skip ones.
            if (dc.MaterialJobs.Any(a => !a.Deleted && a.Status != (int)MaterialJobStatus.Cancelled && a.Status != (int)MaterialJobStatus.Deleted
                && a.CustOrderNo == custOrderNumber && a.MaterialOrder.AddressId == addressId)) return true;
            return false;
        }

        /// <summary>
        /// Builds an inline CSS fragment such as "background-color:&lt;configured colour&gt;" for a
        /// job row, or "" when no colour applies. Precedence goes desk MobileComplete first, then
        /// any handheld status, then the desk status.
        /// </summary>
        internal static string SetJobStatusColour(int statusColorIn, bool mobileReceived, int? statusMobileIn, Boolean isConcrete = false)
        {
            // MobileComplete in statusColorIn takes priority over any mobile status and over
            // mobileReceived.
            if (statusColorIn == (int)JobStatusType.MobileComplete)
            {
                return "background-color:" + AppConfig.Value.Operation.MobileCompleteStatusColor;
            }
            else
            {
                // A handheld status, when present, decides the colour even if the desk status
                // differs; for example desk EnRoute with handheld Cancelled gives the cancelled
                // colour.
                if (statusMobileIn != null)
                {
                    // Concrete and material handhelds report different status enums, so the same
                    // number is read through a different enum for each.
                    if (isConcrete)
                    {
                        // Both en-route states share the on-route colour, and the at-plant and
                        // on-site states share the on-site colour.
                        switch ((ExternalConcreteJobHelper.ConcreteHandheldStatus)(int)statusMobileIn)
                        {
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.ENROUTETOFILL:
                                return "background-color:" + AppConfig.Value.Operation.OnRouteStatusColor;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.ATPLANT:
                                return "background-color:" + AppConfig.Value.Operation.OnSiteStatusColor;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.ENROUTE:
                                return "background-color:" + AppConfig.Value.Operation.OnRouteStatusColor;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.ONSITE:
                                return "background-color:" + AppConfig.Value.Operation.OnSiteStatusColor;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.POURING:
                                return "background-color:" + AppConfig.Value.Operation.PouringStatusColor;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.Complete:
                                return "background-color:" + AppConfig.Value.Operation.MobileCompleteStatusColor;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.Cancelled:
                                return "background-color:" + AppConfig.Value.Operation.CancelledStatusColor;
                            // A handheld status with no colour of its own falls back to the
                            // mobile-received colour only when an update has arrived, and
                            // otherwise to no colour.
                            default:
                                //if we have received a mobile update and no mobile status colour... we must update the colour to the mobile colour
                                if (mobileReceived) return "background-color:" + AppConfig.Value.Operation.MobileReceived;
                                return "";
                        }
                    }
                    else
                    {
                        // Collect and deliver legs share colours: both on-route states use the
                        // on-route colour and both on-site states use the on-site colour.
                        switch ((ExternalMaterialJobHelper.MaterialHandHeldStatuses)(int)statusMobileIn)
                        {

                            case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToCollect:
                                return "background-color:" + AppConfig.Value.Operation.OnRouteStatusColor;
                            case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToDeliver:
                                return "background-color:" + AppConfig.Value.Operation.OnRouteStatusColor;
                            case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnCollectSite:
                                return "background-color:" + AppConfig.Value.Operation.OnSiteStatusColor;
                            case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnDeliverSite:
                                return "background-color:" + AppConfig.Value.Operation.OnSiteStatusColor;
                            case ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete:
                                return "background-color:" + AppConfig.Value.Operation.MobileCompleteStatusColor;
                            case ExternalMaterialJobHelper.MaterialHandHeldStatuses.Cancelled:
                                return "background-color:" + AppConfig.Value.Operation.CancelledStatusColor;
                            default:
                                //if we have received a mobile update and no mobile status colour... we must update the colour to the mobile colour
                                if (mobileReceived) return "background-color:" + AppConfig.Value.Operation.MobileReceived;
                                return "";
                        }
                    }
                }
                else
                {
                    // Without a handheld status the desk status decides the colour; the listed
                    // plain statuses share the default branch.
                    switch ((JobStatusType)statusColorIn)
                    {
                        case JobStatusType.Green:
                        case JobStatusType.White:
                        case JobStatusType.Yellow:
                        case JobStatusType.Purple:
                        case JobStatusType.TBC:
                        case JobStatusType.to_be_tipped_back_conf:
                        // These statuses, and any unlisted one, get the mobile-received colour if
                        // an update arrived, otherwise "".
                        default:
                            //if we have received a mobile update and no mobile status colour... we must update the colour to the mobile colour
                            if (mobileReceived)
                            {
                                return "background-color:" + AppConfig.Value.Operation.MobileReceived;
                            }
                            return "";

                        case JobStatusType.EnRoute:
                            return "background-color:" + AppConfig.Value.Operation.OnRouteStatusColor;

                        case JobStatusType.OnSite:
                            return "background-color:" + AppConfig.Value.Operation.OnSiteStatusColor;

                        case JobStatusType.Red:
                            return "background-color:" + AppConfig.Value.Operation.MobileCompleteStatusColor;

                        case JobStatusType.Cancelled:
                        case JobStatusType.MobileCancelled:
                            return "background-color:" + AppConfig.Value.Operation.CancelledStatusColor;
                    }
                }
            }
        }

        /// <summary>
        /// Records one exception against a job and saves it at once, so the record exists even if
        /// the caller's later changes fail.
        /// </summary>
        public static void SaveJobExceptionData(long id, int exceptionTypeId, string feedback, JobExceptionType jobExceptionType, OperationJobType jobType, string user, ZalroniaDataContext dc)
        {
            // Created and LastModified each read the clock separately, so they may differ by a
            // tick.
            var jobException = new JobException
            {
                Created = DateTime.Now,
                CreatedBy = user,
                LastModified = DateTime.Now,
                LastModifiedBy = user,
                ExceptionTypeId = exceptionTypeId,
                JobId = id,
                JobTypeId = (int)jobType,
                Feedback = feedback,
                JobExceptionTypeId = (int)jobExceptionType
            };

            // Submitting here also saves any other pending changes already tracked by the same
            // context.
            dc.JobExceptions.InsertOnSubmit(jobException);
            dc.SubmitChanges();
        }

        /// <summary>
        /// Lists a job's undeleted exceptions, newest first; the job type is needed because job ids
        /// of different types can collide.
        /// </summary>
        public static List<JobException> GetJobExceptions(long id, OperationJobType jobType, ZalroniaDataContext dc)
        {
            return dc.JobExceptions.Where(a => a.JobId == id && a.JobTypeId == (int)jobType && a.Deleted == false).OrderByDescending(a => a.Created).ToList();
        }

        #region JobTotals
        /// <summary>
        /// Result of checking how a status change on a skip job would affect related jobs.
        /// </summary>
        public class UpdateStatus
        {
            public bool Success { get; set; }
            public String Message { get; set; }//reason for failure
            public String Changes { get; set; }//string of comma delimated ids of impacted jobs covering origin job, associated and retrospective
            public Int64 SkipJobId { get; set; }//job which we are checking for impact
        }

        /// <summary>
        /// Job counts for today and the next two days.
        /// </summary>
        public class JobTotals
        {
            /// <summary>
            /// TodayPlus1 and TodayPlus2 start as zeroed totals; Today is not created here and is
            /// left for callers to assign.
            /// </summary>
            public JobTotals()
            {
                TodayPlus1 = new JobTotal();
                TodayPlus2 = new JobTotal();
            }

            public JobTotal Today { get; set; }
            public JobTotal TodayPlus1 { get; set; }
            public JobTotal TodayPlus2 { get; set; }

        }

        /// <summary>
        /// Counters for one day, split into scheduled and unscheduled totals and then by the job
        /// kind named in each suffix.
        /// </summary>
        public class JobTotal
        {
            public Int32 TotalScheduled { get; set; }
            public Int32 TotalUnScheduled { get; set; }
            public Int32 TotalScheduledCol { get; set; }
            public Int32 TotalScheduledDel { get; set; }
            public Int32 TotalScheduledRep { get; set; }
            public Int32 TotalScheduledWNL { get; set; }
            public Int32 TotalScheduledExc { get; set; }
            public Int32 TotalScheduledSV { get; set; }
            public Int32 TotalUnScheduledCol { get; set; }
            public Int32 TotalUnScheduledDel { get; set; }
            public Int32 TotalUnScheduledRep { get; set; }
            public Int32 TotalUnScheduledWNL { get; set; }
            public Int32 TotalUnScheduledExc { get; set; }
            public Int32 TotalUnScheduledSV { get; set; }
            public Int32 Total { get; set; }
            public Int32 TotalCol { get; set; }
            public Int32 TotalDel { get; set; }
            public Int32 TotalRep { get; set; }
            public Int32 TotalWNL { get; set; }
            public Int32 TotalEXC { get; set; }
            public Int32 TotalSV { get; set; }
            public Int32 TotalTBC { get; set; }
            public Boolean AllShowUnscheduledCount { get; set; }
            public String Date { get; set; }

        }
        #endregion
        /// <summary>
        /// A portal job request waiting to be accepted or rejected, with the portal-edited fields
        /// and the contacts chosen for notifications.
        /// </summary>
        public class UnActionedJob
        {
            /// <summary>
            /// The contact lists start empty so that AcceptPortalJob and RejectPortalJob can call
            /// Any and Select on them without null checks.
            /// </summary>
            public UnActionedJob()
            {
                EmailContacts = new List<ContactHelper.ContactDisplay>();
                SMSContacts = new List<ContactHelper.ContactDisplay>();
            }

            public Int64 JobId { get; set; }
            public OperationJobType JobType { get; set; }
            public String TicketNo { get; set; }
            public DateTime? Date { get; set; }
            public String Time { get; set; }
            public String SupplierToContact { get; set; }
            public String OrderedBy { get; set; }
            public String SiteContact { get; set; }
            public String SiteTelephone { get; set; }
            public String CustomerOrderNo { get; set; }
            public String JobNotes { get; set; }
            public String JobShortNotes { get; set; }
            public Int64? OrderId { get; set; }
            public String OrderNo { get; set; }
            public Int32 AccountId { get; set; }
            public Int32 OutletId { get; set; }
            public String Account { get; set; }
            public String Product { get; set; }
            public Int32 AddressId { get; set; }
            public String Address { get; set; }
            public String SupplierCode { get; set; }
            public String SupplierName { get; set; }
            public Decimal BuyPrice { get; set; }
            public Decimal SellPrice { get; set; }
            public Int32 SkipJobType { get; set; }
            public Boolean SendEmail { get; set; }
            public List<ContactHelper.ContactDisplay> EmailContacts { get; set; }
            public Boolean SendSMS { get; set; }
            public List<ContactHelper.ContactDisplay> SMSContacts { get; set; }
            public String WasteAllocation { get; set; }
            public Decimal PaymentTotal { get; set; }

            public String WasteType { get; set; }
            public Boolean? OnRoad { get; set; }
        }

        #region Transaction History

        /// <summary>
        /// Row for the transaction history grid: raw nullable values plus read-only text properties
        /// formatted for display.
        /// </summary>
        public class GenericCashSaleItem
        {
            public Int64 Id { get; set; }
            public String TicketType { get; set; }

            public Int32? TypeIn { get; set; }

            public DateTime? DateIn { get; set; }
            public String Account { get; set; }
            public Int32? AccountId { get; set; }
            public String AddressName { get; set; }
            public String AddressLine1 { get; set; }
            public String TicketNo { get; set; }
            public Decimal? PriceValue { get; set; }

            public Int32? StatusId { get; set; }

            public String StatusUrl { get; set; }
            public Decimal? PaymentTotalValue { get; set; }
            public String PaymentType { get; set; }

            /// <summary>
            /// Converts the stored type number through SkipJobHelper.GetJobType; a null type shows
            /// as "".
            /// </summary>
            public String Type
            {
                get
                {
                    if (TypeIn.HasValue)
                    {
                        return SkipJobHelper.GetJobType(TypeIn.Value).ToString();
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            /// <summary>
            /// Status text comes from GetStatusTypeText, so a null StatusId shows "unknown".
            /// </summary>
            public String Status
            {
                get
                {
                    return GetStatusTypeText(StatusId);
                }
            }
            /// <summary>
            /// Currency formatting uses the current culture, and a null price formats as an empty
            /// string.
            /// </summary>
            public String Price
            {
                get
                {
                    return String.Format("{0:C}", PriceValue);
                }
            }
            public String PaymentTotal
            {
                get
                {
                    return String.Format("{0:C}", PaymentTotalValue);
                }
            }
            /// <summary>
            /// Balance is price minus payments, with nulls counted as zero; for example a price of
            /// 120 with no payments shows 120 as currency, and a price of 50 with 80 paid shows
            /// minus 30.
            /// </summary>
            public String Balance
            {
                get
                {
                    return String.Format("{0:C}", (PriceValue.HasValue ? PriceValue.Value : 0) - (PaymentTotalValue.HasValue ? PaymentTotalValue.Value : 0));
                }
            }
            /// <summary>
            /// The date is shown in the current culture's short date format, or "" when no date is
            /// set.
            /// </summary>
            public String Date
            {
                get
                {
                    return DateIn.HasValue ? DateIn.Value.ToShortDateString() : "";
                }
            }
        }
        #endregion
    }
}
