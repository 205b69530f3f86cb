/*
 * Applies a handheld "unloaded" message to a material job. It marks the job complete and records
 * the signatures, payments, GPS position, times and the quantities and weights of each unloaded
 * item, then fires alerts, notifications and a quantity-tolerance check. The main handler submits
 * to the data context several times. The first submit saves the completion status before any side
 * effect runs. Item processing runs before the job-and-item submit. The static RunTask event is
 * subscribed to ExternalMaterialJobHelper_RunTask around the completion-notification call, and
 * that handler emails the customer, optionally attaching a PDF ticket. LogStopWatch checkpoints
 * time each stage of the work.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Mail;
using FenbeNia;
using FenbeNia.External;
using FenbeNia.External.WebPortal;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.MaterialJobs;
using FenbeNia.Prices;
using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.DataBase;
using Zalronia.Reporting;
using ZalroniaStoreDatabase;
using System.Data.SqlClient;
using FenbeNia.Messaging.Shared;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.MaterialJobs
{
    /// <summary>
    /// Holds only static members, so it keeps no state between messages apart from the shared
    /// RunTask subscription on ExternalMaterialJobHelper.
    /// </summary>
    public class MaterialJobUnloadedMessageProcessor
    {
        /// <summary>
        /// Entry point for one unloaded message. Job, order and item changes go through dc. dcImage
        /// is passed on to the signature and notification helpers, and mc goes to payment
        /// processing. When the job is already complete or deleted on the mobile side, or the
        /// status check rejects it, only the stopwatch start and stop run.
        /// </summary>
        internal static void Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded(Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded message, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            // The stopwatch is keyed by job id and ticket number, so every checkpoint below can be
            // traced back to this message.
            LogStopWatch logStopWatch = new LogStopWatch(
                WelteBexLogHelper.Log,
                "Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded",
                "Material Job Handheld Mobile Completion",
                System.DateTime.Now,
                message.MaterialJobId.ToString(),
                "Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded",
                message.TicketNumber,
                dc);

            // Defaults to false when the setting is missing. It lets Transferred or Dispatched
            // jobs through the status check below, and it also gates the secondary auto-complete
            // step further down.
            bool autoCompleteTickets = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbautocompletematerialticket", dc), false);

            MaterialJob job = message.materialJob;
            


            // A job whose mobile status is already Complete or Deleted is left untouched, so a
            // message that arrives again makes no second set of changes.
            if (job.StatusMobile != (int)ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete && job.StatusMobile != (int)ExternalMaterialJobHelper.MaterialHandHeldStatuses.Deleted)
            {
                // Example: a Dispatched job with the auto-complete setting off is skipped
                // entirely. The same job with the setting on is processed. Jobs in any other
                // status are always processed.
                if (job != null && ((job.Status != (int)JobStatusType.Transferred && job.Status != (int)JobStatusType.Dispatched) || autoCompleteTickets))
                {
                    job.DriverHandheldActual = message.DriverActualName;
                    job.MobileReceived = true;
                    // Maps the incoming status through the helper and stores the enum's underlying
                    // integer; the "d" format yields the numeric value as text.
                    job.StatusMobile = Convert.ToInt32(ExternalMaterialJobHelper.GetMaterialHandHeldStatuses(message.StatusMobile).ToString("d"));
                    // Only a Complete status is accepted. Any other status throws before the first
                    // submit, so the values assigned just above are not submitted by this method.
                    if (job.StatusMobile != Convert.ToInt32(ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete.ToString("d")))
                    {
                        throw new Exception(String.Format("MaterialJobUnloadedMessageProcessor Unexpected StatusMobile {0}", message.StatusMobile));
                    }
                    // The job status is set and saved straight away. If a later step fails, the
                    // job still reads Complete on both statuses, and a repeated message is then
                    // stopped by the guard at the top.
                    job.Status = (int)JobStatusType.Complete;
                    dc.SubmitChanges();
                    logStopWatch.CheckPoint("Material Job Unloaded/Completion Status and StatusMobile Saved");

                    if (message != null && message.UnloadingExceptions != null)
                    {
                        // Each exception entry is saved separately against the job id and tagged
                        // with the material-job type.
                        MaterialJobUnloadedMessageProcessor.SaveJobExceptions(job.Id, message.UnloadingExceptions, OperationJobType.MaterialJob, dc);
                        logStopWatch.CheckPoint("Material Job UnloadingExceptions Saved");
                    }
                   

                    //record job completed datetime in Logged data table
                    string description = (("Material Job TicketNo " + job.TicketNo + " Completed " + job.TimeComplete.ToString() + " Via Mobile for Vehicle " + message.VehicleRegistration + ", dId '" + MobileDeviceHelper.GetDeviceIdentifierLast4Chars(message.DeviceIdentifier) + "'"));
                    // Dereferences job.MaterialOrder, so the code from here on expects every job
                    // to have an order loaded.
                    LoggedDataHelper.Log(Core.LogAction.Update, description, job.MaterialOrder.AccountId, job.MaterialOrder.AddressId, job.Id.ToString(), Core.LogType.MaterialJobStatus, job.DriverHandheldActual, dc, true);
                    logStopWatch.CheckPoint("Material Job unloaded logged an entry for users to see when updates happened");

                    // The unloading contact's signature is converted to PNG and then flattened
                    // with its transparency removed. When the message has no signature, the stored
                    // image is kept.
                    if (message.UnloadingContactSignature != null)
                    {
                        job.ToOtherSignature = ImageConverter.ConvertToPng(message.UnloadingContactSignature);
                        logStopWatch.CheckPoint("Material Job unloaded UnloadingContactSignature converted to PNG");
                        job.ToOtherSignature = ImageHelper.RemoveTransparency(job.ToOtherSignature);
                        logStopWatch.CheckPoint("Material Job unloaded UnloadingContactSignature Removed Transparency");
                    }
                    // The signed-by name is set even when no signature arrived, so it can become
                    // null. It is set before the no-one-on-site email so that check sees the new
                    // name.
                    job.ToOtherSignatureSignedBy = message.UnloadingContactSignatureName;
                    ExternalMaterialJobHelper.SendNoOneOnSiteEmailAsRequired(message.DriverActualName, dc, dcImage, job, job.ToOtherSignatureSignedBy);
                    logStopWatch.CheckPoint("Material Job unloaded SendNoOneOnSiteEmailAsRequired");

                    job.MobileDeliveryNotes = message.UnloadingNotes;
                    // Payments must be a non-null collection, even when it is empty, because Count
                    // is read without a null check.
                    if (message.Payments.Count > 0)
                    {
                        WelteBexLogHelper.Log.InfoFormat("The Unloading Material Ticket Payments collection contains {0} PaymentData objects.", message.Payments.Count);

                        // Stays 0 when the job has no order or the order has no account, and
                        // payments are then processed with account id 0.
                        int ClientAccountId = 0;
                        if (job.MaterialOrder != null && job.MaterialOrder.AccountId.HasValue)
                            ClientAccountId = job.MaterialOrder.AccountId.Value;

                        foreach (PaymentData aPayment in message.Payments)
                        {
                            // Each payment is handled on its own against this job. Failures inside
                            // ProcessMobilePayment are not caught here.
                            PaymentMessageProcessor.ProcessMobilePayment(job.Id, OperationJobType.MaterialJob, ClientAccountId, aPayment, message.DriverActualName, dc, mc);
                        }

                        logStopWatch.CheckPoint("Material Job unloaded payments stored");
                    }

                    // Only outbound jobs take the contact's star rating, so inbound jobs keep
                    // whatever rating they already had.
                    if (job.TrafficDirection == TrafficDirection.Outbound)
                    {
                        job.CustomerFeedbackRating = message.ContactFeedbackStarsCount;
                    }
                    // The driver rating is stored as text, as are the parking-ticket and
                    // waiting-time values below.
                    job.DriverFeedback = message.DriverFeedbackStarRating.ToString();
                    job.DriverHandheldActual = message.DriverActualName;

                    // A null or zero latitude counts as "no fix" and leaves the stored value
                    // alone. Latitude and longitude are checked separately, so one can be updated
                    // without the other. Each is also copied to the order when the order is
                    // loaded.
                    if (message.GPSLatitude.GetValueOrDefault() != 0)
                    {
                        job.Latitude = message.GPSLatitude;
                        if (job.MaterialOrder != null)
                        {
                            job.MaterialOrder.Latitude = message.GPSLatitude;
                        }

                    }
                    if (message.GPSLongitude.GetValueOrDefault() != 0)
                    {
                        job.Longitude = message.GPSLongitude;
                        if (job.MaterialOrder != null)
                        {
                            job.MaterialOrder.Longitude = message.GPSLongitude;
                        }
                    }

                    // Handheld-calculated totals replace the payment fields only when the flag is
                    // set. They can still be overwritten by the recalculation from item totals
                    // further down.
                    job.HandheldCalcPrices = message.HandheldCalcPrices;
                    if (job.HandheldCalcPrices)
                    {
                        job.PaymentNett = message.HandheldCalcNett;
                        job.PaymentTotal = message.HandheldCalcTotal;
                        job.PaymentVatt = message.HandheldCalcVAT;
                    }  
                      
                    // The driver's signature goes through the same PNG conversion and transparency
                    // removal as the contact signature.
                    if (message.UnloadingDriverSignature != null)
                    {
                        job.ToEmployeeSignature = ImageConverter.ConvertToPng(message.UnloadingDriverSignature);
                        job.ToEmployeeSignature = ImageHelper.RemoveTransparency(job.ToEmployeeSignature);
                    }
                    job.ToEmployeeSignatureSignedBy = message.DriverActualName;
                    job.ParkingTicket = message.ParkingTicketReceived.ToString();
                    job.ParkingTicketValue = message.ParkingTicketValue.ToString();
                    job.TimeOnDeliverSite = message.TimeOnUnloadingSite;
                    // Both the delivered time and the completion time come from the time unloading
                    // completed.
                    job.TimeDelivered = message.TimeUnloadingCompleted;
                    job.TimeComplete = message.TimeUnloadingCompleted;
                    job.WaitingTime = message.WaitingTimeChargeNotified.ToString();
                    job.TimeUnloadingStarted = message.TimeUnloadingStarted;
                    job.UnloadingAdditionalJobReference = message.UnloadingAdditionalJobReference;
                    logStopWatch.CheckPoint("Material Job unloaded.  Job Message datra set - Abouto do items");
                    // Item changes are made before the next submit, so job fields and item
                    // quantities, weights and inserted references are committed together.
                    ProcessThe__MaterialJob_Mobile_ItemUnloadedList(message, dc, dcImage, mc);

                    dc.SubmitChanges();
                    logStopWatch.CheckPoint("Material Job unloaded.  Job and item data submitted");
                    if (!string.IsNullOrEmpty(message.UnloadingAdditionalReferences))
                    {
                        bool isInternalRefName = true;
                        // References are pipe-separated and blank segments are skipped. Only the
                        // first reference actually added is flagged InternalRefName. Example: with
                        // "A||B" and A already on the job, A is skipped and B is added with
                        // InternalRefName true.
                        string[] additionalReferences = message.UnloadingAdditionalReferences.Split('|');
                        foreach (string reference in additionalReferences)
                        {
                            if (!string.IsNullOrWhiteSpace(reference))
                            {
                                // Contains is a substring test on non-deleted unloading-location
                                // entries. An existing value of "AB123" therefore makes "B12"
                                // count as already present, and that reference is not added.
                                bool jobAssociatedTicketNosAlreadyContains = job.JobAssociatedTicketNos.Any(a => !a.Deleted && a.Location == true && a.Value != null && a.Value.Contains(reference));

                                if (!jobAssociatedTicketNosAlreadyContains)
                                {
                                    // The new reference is tied to an item only when the job has
                                    // exactly one item in its collection, deleted items included.
                                    // Otherwise the item id is left null.
                                    job.JobAssociatedTicketNos.Add(new JobAssociatedTicketNo()
                                    {
                                        MaterialJobId = job.Id,
                                        MaterialJobItemId = job.MaterialJobItems?.Count == 1 ? job.MaterialJobItems[0].Id : new long?(),
                                        Location = true,
                                        LocationType = LocationType.Unloading.ToInt32(),
                                        Created = DateTime.Now,
                                        CreatedBy = "Handheld",
                                        Value = reference,
                                        InternalRefName = isInternalRefName
                                    });
                                    isInternalRefName = false;
                                }
                            }
                        }
                        dc.SubmitChanges();
                        logStopWatch.CheckPoint("Material Job unloaded. UnloadingAdditionalReferences recorded");
                    }


                    // The waiting-time alert is sent only when this setting parses as true.
                    if (ParseHelper.ParseBool(SettingsHelper.LoadSetting("materialmobilewaitingtimeenabled", dc)))
                    {
                        ExternalMaterialJobHelper.SendMobileWaitingTimeAlert(job, dc);
                        logStopWatch.CheckPoint("Material Job unloaded. SendMobileWaitingTimeAlert completed");
                    }

                        // Runs when the sale is not cash and any item in the collection, deleted
                        // ones included, has a recorded quantity that differs from its ordered
                        // quantity. It then replaces the payment fields, including any handheld
                        // totals set above.
                        if (!
                            job.MaterialOrder.CashSale && //--- Only do for NON-cash sales
                            job.MaterialJobItems.Any(a => a.Qty != a.QtyRecorded)) // --- If at least ONE item's recorded qty differs
                        {

                            // Each total sums non-deleted items and counts a null value as zero.
                            // Example: item netts of 10, null and 5.5 give a PaymentNett of 15.5.
                            job.PaymentNett = job.MaterialJobItems.Where(a => !a.Deleted).Sum(a => a.Nett.HasValue ? a.Nett.Value : 0);
                            job.PaymentVatt = job.MaterialJobItems.Where(a => !a.Deleted).Sum(a => a.Vatt.HasValue ? a.Vatt.Value : 0);
                            job.PaymentTotal = job.MaterialJobItems.Where(a => !a.Deleted).Sum(a => a.Total.HasValue ? a.Total.Value : 0);
                            dc.SubmitChanges();
                            logStopWatch.CheckPoint("Material Job unloaded. SendMobileWaitingTimeAlert completed");
                        }
                 

                    // The secondary transaction is auto-completed only when the auto-complete
                    // setting is on, the job has a ticket number and the inbound auto-complete
                    // setting is true, which defaults to true when missing.
                    if (autoCompleteTickets && !string.IsNullOrEmpty(job.TicketNo) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("externalmaterialinboundautocomplete", dc), true))
                    {
                        ExternalMaterialJobHelper.AutoCompleteSecondaryCompleteTransaction(job.TicketNo, message.DriverActualName, dc, dcImage);
                        logStopWatch.CheckPoint("Material Job unloaded. AutoCompleteSecondaryCompleteTransaction completed");
                    }

                    string thisMessage = "";
                    WelteBexLogHelper.Log.Info("Send Mobile Feedback Notifications?");
                    // The notification fields fall back to empty strings when the account,
                    // address, schedule, driver or vehicle is missing. The date is the schedule
                    // date when there is a schedule and the job date otherwise.
                    NotificationHelper.MobileFeedbackNotification notification = new NotificationHelper.MobileFeedbackNotification
                    {
                        Type = "Material",
                        JobId = job.Id.ToString(),
                        TicketNo = job.TicketNo,
                        AccountId = job.MaterialOrder.Account == null ? "" : job.MaterialOrder.Account.Id.ToString(),
                        AccountNo = job.MaterialOrder.Account != null ? job.MaterialOrder.Account.AccountNo : "",
                        AddressId = Convert.ToString(job.MaterialOrder.AddressId),
                        Address = job.MaterialOrder.Address != null ? job.MaterialOrder.Address.Name + ", " + job.MaterialOrder.Address.Line1 : "",
                        ContactName = job.MaterialOrder.ContactName,
                        ContactTel = job.MaterialOrder.ContactTel,
                        Date = Convert.ToString(job.VehicleSchedule != null ? job.VehicleSchedule.Date : job.Date),
                        DriverName = job.VehicleSchedule != null && job.VehicleSchedule.Driver != null ? job.VehicleSchedule.Driver.Name : "",
                        VehicleRegistration = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "",
                        OrderId = Convert.ToString(job.MaterialOrderId),
                        Feedback = job.MobileCollectionNotes,
                        FeedbackRating = job.CustomerFeedbackRating
                    };

                    // The helper's boolean result only chooses which log line is written.
                    // Processing continues either way.
                    thisMessage = (NotificationHelper.SendMobileFeedbackNotification(notification, "", dc) ? "Mobile Feedback Notifications Added" : "No Mobile Feedback Notifications");
                    WelteBexLogHelper.Log.Info(thisMessage);
                    logStopWatch.CheckPoint("Material Job unloaded. AutoCompleteSecondaryCompleteTransaction completed");

                    // The vehicle is taken from the schedule when there is one. Otherwise it is
                    // looked up by the weighbridge override registration among non-deleted
                    // vehicles, and no notification is sent when neither gives a vehicle.
                    if (job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null)
                    {
                        ExternalSkipHelper.SendVehicleFewJobsRemainNotification(job.VehicleSchedule.Vehicle.Id, job.VehicleSchedule.Vehicle.Registration, "", DateTime.Now.Date, dc);
                    }
                    else
                    {
                        if (job.WeighbridgeJob != null)
                        {
                            if (!string.IsNullOrEmpty(job.WeighbridgeJob.VehicleOverride))
                            {
                                Zalronia.DataBase.Vehicle vehicle = dc.Vehicles.FirstOrDefault(x => x.Registration == job.WeighbridgeJob.VehicleOverride && !x.Deleted);
                                if (vehicle != null)
                                {
                                    ExternalSkipHelper.SendVehicleFewJobsRemainNotification(vehicle.Id, vehicle.Registration, "", DateTime.Now.Date, dc);
                                    logStopWatch.CheckPoint("Material Job unloaded. SendVehicleFewJobsRemainNotification completed");
                                }
                            }
                        }
                    }

                    // Account is dereferenced only after AccountId is known to be non-null. The
                    // job is pushed to the web portal only for accounts with the web flag set.
                    if (job.MaterialOrder.AccountId != null && job.MaterialOrder.Account.WebEnabled)
                    {
                        WebPortalHelper.SendMaterialJob(job.Id, "Handheld", true, true, dc, job);
                        logStopWatch.CheckPoint("External.WebPortal.WebPortalHelper.SendMaterialJob completed");
                    }

                    // The handler is added only when none is attached yet, which avoids
                    // subscribing twice to the static event.
                    if (!ExternalMaterialJobHelper.TaskHasEvent)
                        ExternalMaterialJobHelper.RunTask += new ExternalMaterialJobHelper.EventTask(ExternalMaterialJobHelper_RunTask);

                    // The handler is attached while this call runs, so completion emails it
                    // triggers through RunTask go through ExternalMaterialJobHelper_RunTask below.
                    ExternalMaterialJobHelper.MaterialJobCompletedSendNotifications(message.DriverActualName, dc, dcImage, job);

                    if (ExternalMaterialJobHelper.TaskHasEvent)

                    {
                        // Removing through a new delegate works because delegates for the same
                        // static method compare equal. The handler is detached so it does not stay
                        // on the shared static event after this message.
                        ExternalMaterialJobHelper.RunTask -= new ExternalMaterialJobHelper.EventTask(ExternalMaterialJobHelper_RunTask);
                        logStopWatch.CheckPoint("MaterialJobCompletedSendNotifications and ExternalMaterialJobHelper_RunTask completed");
                    }
                    else
                    {
                        logStopWatch.CheckPoint("MaterialJobCompletedSendNotifications completed");
                    }


                    decimal? threshold = null;
                    decimal? totalQtyRecorded = 0;
                    decimal? totalQty = 0;
                    // Both quantity totals stay 0 and the threshold stays null when the percentage
                    // setting is blank. A null threshold makes the lifted comparison "threshold >
                    // 0" false, so the tolerance check is skipped.
                    if (!string.IsNullOrWhiteSpace(SettingsHelper.LoadSetting("materialweightdiffwarningpercent", dc)))
                    {
                        // The setting is a percentage, so "10" becomes 0.10.
                        threshold = SettingsHelper.LoadSetting("materialweightdiffwarningpercent", dc).ToNullDecimal().Value / 100;
                        // Deleted items, items with no product, products with an empty code and
                        // products coded "partload" in any case are left out. Sum over nullable
                        // decimals ignores null quantities.
                        totalQtyRecorded = job.MaterialJobItems.Where(x => !x.Deleted && (x.ProductId.HasValue && !string.IsNullOrEmpty(x.Product.Code) && x.Product.Code.ToLower() != "partload")).Sum(a => a.QtyRecorded);
                        totalQty = job.MaterialJobItems.Where(x => !x.Deleted && (x.ProductId.HasValue && !string.IsNullOrEmpty(x.Product.Code) && x.Product.Code.ToLower() != "partload")).Sum(a => a.Qty);
                    }
                    if (threshold > 0)
                    {
                        // Example: an ordered total of 20 with a threshold of 0.10 gives a band of
                        // 18 to 22. A recorded 17.5 falls outside it and clears the flag if it was
                        // set. A recorded 21 sets the flag again if it was cleared.
                        var value = totalQty * threshold;


                        // Submits only when the flag actually changes, so a job already in the
                        // right state causes no extra write.
                        if ((totalQtyRecorded < totalQty - value || totalQtyRecorded > totalQty + value) && job.WithinPercentQtyTolerance)
                        {
                            job.WithinPercentQtyTolerance = false;
                            dc.SubmitChanges();
                        }
                        else
                        {
                            if (!job.WithinPercentQtyTolerance && !(totalQtyRecorded < totalQty - value || totalQtyRecorded > totalQty + value))
                            {
                                job.WithinPercentQtyTolerance = true;
                                dc.SubmitChanges();
                            }
                        }

                    }

                }
            }

            // Runs on every path that does not throw, including jobs skipped by the status checks.
            logStopWatch.Stop("Material Job Handheld Mobile Completion");
        }

        /// <summary>
        /// Saves each unloading exception with the same fixed exception type and the "AppService"
        /// source, along with the job type passed in.
        /// </summary>
        private static void SaveJobExceptions(long id, JobExceptionList jobExceptionList, OperationJobType jobType, ZalroniaDataContext dc)
        {
            foreach (JobExceptionData aJobError in jobExceptionList)
            {
                // One call per entry. An empty list saves nothing.
                JobHelper.SaveJobExceptionData(id, aJobError.ExceptionTypeId, aJobError.Feedback, Core.JobExceptionType.Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded, jobType, "AppService", dc);
            }
        }

        /// <summary>
        /// Event handler attached to RunTask during completion notifications. It sends the customer
        /// email only when the args carry a job id, SendEmail is set and the status is Complete.
        /// Every other status does nothing. All exceptions are logged at Info level and swallowed,
        /// so a mail or report failure does not reach the completion flow.
        /// </summary>
        public static void ExternalMaterialJobHelper_RunTask(object sender, ExternalEventArgs e)
        {
            try
            {
                if (e == null)
                    return;

              

                if (!e.JobId.HasValue)
                    return;

                if (e.SendEmail)
                {
                    switch (e.EmailJobStatusType)
                    {
                        case JobStatusType.Complete:
                            MemoryStream ms = null;
                            // The ticket is attached only when this setting is on; otherwise ms
                            // stays null and a plain email is sent.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MaterialMobileCompleteAttachTicket", e.dc), false))
                            {

                                // Crystal Reports renders the ticket when this setting is on;
                                // otherwise the ticket PDF helper does.
                                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", e.dc), false))
                                {
                                    long id = -1;
                                    if (e.JobId.HasValue)
                                    {
                                        id = e.JobId.Value;
                                    }
                                    List<long> jobs = new List<long>();
                                    jobs.Add(id);

                                    // Looks up the company code and outlet from the ticket, and
                                    // these select the report file for this company.
                                    ReportFileParams reportFileParams = MaterialJobHelper.GetCompanyCodeForTicket(jobs[0], e.dc);

                                    string reportFileName = ReportFileHelper.GetReportRPT(ReportType.MaterialTicket, reportFileParams.CompanyCode, reportFileParams.Outlet, e.dc);
                                    string printInteraction = SettingsHelper.LoadSetting("printinteraction", e.dc);

                                    // The company info is looked up with a null outlet code, while
                                    // the non-Crystal path below uses the job's own outlet code.
                                    ms = PDFBase.CrystalGenericLongIdReport(jobs, new PDFBase.CrystalReportParams { SupplierId = 0, CompanyId = reportFileParams.CompanyId }, StoreType.Material, CompanyHelper.GetCompanyInfoFromOutletCode(null, e.dc), printInteraction, "", reportFileName, false, PDFBase.FormatType.PDF, CrystalHelper.CreateEmailParameters(), ReportType.MaterialTicket, e.dc);

                                }
                                else
                                {
                                    // When no job matches the id, materialJob is null, ms stays
                                    // null and the email goes out without an attachment.
                                    MaterialJobHelper.MaterialJobDetails materialJob = MaterialJobHelper.GetMaterialJobDetailed(e.dc.MaterialJobs.Where(x => x.Id == e.JobId).FirstOrDefault(), e.dc, e.dcImage);
                                    if (materialJob != null)
                                    {
                                        ms = TicketReportHelper.GetMaterialTicketPDFStream(materialJob, e.JobId, "Ticket", CompanyHelper.GetCompanyInfoFromOutletCode(materialJob.OutletCode, e.dc), e.dc, e.dcImage);
                                    }
                                }
                            }

                            // Recipients, subject and body all come from the event args. The email
                            // is typed as a customer email and its send is logged.
                            MailHelper.EmailParameters emailTemplate = new MailHelper.EmailParameters()
                            {
                                Type = EmailType.Customer,
                                ToAddressString = MailHelper.GetMailAddressCollectionAsString(e.EmailAddresses),
                                User = "Zalronia External App Service",
                                LogMailSend = true,
                                MailMessage = new MailMessage
                                {
                                    Subject = e.EmailSubject,
                                    Body = e.EmailBody,
                                    Priority = MailPriority.Normal
                                }
                            };

                   

                            MailHelper.EmailAcknowlegment mailSendAck = null;
                            // When a stream was produced it is attached under the fixed name
                            // MaterialTicket.pdf.
                            if (ms != null)
                                mailSendAck = MailHelper.SendMail(emailTemplate, ms, "MaterialTicket.pdf", e.dc);
                            else
                                mailSendAck = MailHelper.SendMail(emailTemplate, e.dc);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                WelteBexLogHelper.Log.Info(String.Format("error sending email on mobile complete, {0}, {1}", ex.Message, ex.StackTrace));
            }
        }
        #region "ProcessThe__MaterialJob_Mobile_ItemUnloadedList"
        /// <summary>
        /// Rounds to two decimals with midpoint values moved away from zero, and keeps null as
        /// null. Example: 2.345 becomes 2.35 and -2.345 becomes -2.35.
        /// </summary>
        private static decimal? RoundNullableDecimal(decimal? ValueToRoundTo2Decimals)
        {
            decimal? result = null;
            if (ValueToRoundTo2Decimals != null)
            {
                result = Math.Round((decimal)ValueToRoundTo2Decimals, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Updates the stored job items from the message's unloaded items. Only items marked as
        /// entered manually are changed. It inserts an associated-ticket record for each such item,
        /// sets the recorded quantity and weights by traffic direction and outlet type, and
        /// recalculates prices when the quantity differs. Nothing is submitted here; the caller
        /// submits afterwards.
        /// </summary>
        private static void ProcessThe__MaterialJob_Mobile_ItemUnloadedList(Zalronia_ZalroniaLiveMaterialJob_Mobile_Unloaded message, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            int forcedLoadQty = 1;
            // Defaults to true, which makes items sold by the load record a quantity of 1 whatever
            // quantity the handheld reports.
            bool forceLoadQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("extmatsetqtyrecbyload", dc), true);

            foreach (MaterialJob_Mobile_ItemUnloaded aUnloadedMaterialItem in message.MaterialJobItems)
            {
                // Matches by id among non-deleted items. An id that finds no item is skipped
                // silently.
                MaterialJobItem materialJobItem = dc.MaterialJobItems.Where(a => a.Deleted == false && a.Id == Convert.ToInt64(aUnloadedMaterialItem.MaterialJobItemId)).FirstOrDefault();
                if (materialJobItem != null)
                {
                    // Items not entered manually are ignored, so their quantities, weights and
                    // references keep the values from other sources.
                    if (aUnloadedMaterialItem.UnloadedDataEnteredManually == true)
                    {
                        string Value;
                        // The reference-only mode stores the bare unloading reference. The Ticket
                        // mode and any other mode store a summary of the reference and the tare,
                        // gross and nett weights.
                        JobAssociatedTicketNosValueModes mode = ServiceSettingsHelper.GetSettingsInstance(false, dc).AssociatedTicketNoStorageModeMaterials;
                        switch (mode)
                        {
                            case JobAssociatedTicketNosValueModes.Unloading_Reference:
                                Value = aUnloadedMaterialItem.UnloadedReference;
                                break;
                            case JobAssociatedTicketNosValueModes.Ticket:
                            default:
                                Value = string.Format("Item Unloading Ref: {0}, Tare Weight: {1}, Gross Weight: {2}, Net Weight: {3}",
                                    !string.IsNullOrWhiteSpace(aUnloadedMaterialItem.UnloadedReference) ? aUnloadedMaterialItem.UnloadedReference : "No item unloading ref",
                                    aUnloadedMaterialItem.UnloadedTareWeight,
                                    aUnloadedMaterialItem.UnloadedGrossWeight,
                                    aUnloadedMaterialItem.UnloadedNettWeight);
                                break;
                        }

                        //add to job associated references                    
                        JobAssociatedTicketNo jobAssTicket = new JobAssociatedTicketNo()
                        {
                            Location = true,
                            Created = DateTime.Now,
                            CreatedBy = "Handheld",
                            Value = Value,
                            Qty = aUnloadedMaterialItem.UnloadedQuantity,
                            MaterialJobId = materialJobItem.MaterialJobId,
                            MaterialJobItemId = materialJobItem.Id,
                            LocationType = LocationType.Unloading.ToInt32()
                        };
                        dc.JobAssociatedTicketNos.InsertOnSubmit(jobAssTicket);

                        // Outbound items, and inbound items in both outlet branches below, set
                        // quantity and weights only when the item is not linked to a weighbridge
                        // item. For linked items the weighbridge values are left in place.
                        if (materialJobItem.MaterialJob.TrafficDirection == TrafficDirection.Outbound)
                        {
                            if (materialJobItem.WeighbridgeJobItemId == null)
                            {
                                // Example: a reported 7.333 on an item whose unit code is "LOAD"
                                // or which is flagged IsLoad records 1. The same value on any
                                // other unit records 7.33.
                                if ((forceLoadQty) && (materialJobItem.UnitOfSale != null) && ((materialJobItem.UnitOfSale.Code.ToLower().CompareTo("load") == 0) || (materialJobItem.UnitOfSale.IsLoad)))
                                {
                                    materialJobItem.QtyRecorded = (1);
                                }
                                else
                                {
                                    materialJobItem.QtyRecorded = RoundNullableDecimal(aUnloadedMaterialItem.UnloadedQuantity);
                                }

                                // Weights are copied only when a nett weight was sent. The tare
                                // and gross values are copied as sent, even when null.
                                if (aUnloadedMaterialItem.UnloadedNettWeight != null && aUnloadedMaterialItem.UnloadedDataEnteredManually == true)
                                {
                                    materialJobItem.TareWeight = aUnloadedMaterialItem.UnloadedTareWeight;
                                    materialJobItem.TareWeightDateTime = aUnloadedMaterialItem.UnloadedTareWeightDateTime;
                                    materialJobItem.GrossWeight = aUnloadedMaterialItem.UnloadedGrossWeight;
                                    materialJobItem.GrossWeightDateTime = aUnloadedMaterialItem.UnloadedGrossWeightDateTime;
                                    materialJobItem.NetWeight = aUnloadedMaterialItem.UnloadedNettWeight;
                                }
                            }
                            // The whole additional-references string, pipe separators included,
                            // fills the external weighbridge ticket number, but only when that
                            // field is blank.
                            if (string.IsNullOrWhiteSpace(materialJobItem.ExternalWeighbridgeTicketNo) && !string.IsNullOrWhiteSpace(message.UnloadingAdditionalReferences))
                            {
                                materialJobItem.ExternalWeighbridgeTicketNo = message.UnloadingAdditionalReferences;
                            }
                        }
                        else
                        {
                            // An inbound job with no outlet, or whose outlet is not flagged
                            // external, gets the same quantity rule. Weights are copied when a
                            // nett weight is present, and the ticket number is not filled.
                            if ((materialJobItem.MaterialJob.Outlet == null) || (materialJobItem.MaterialJob.Outlet.ExternalOutlet != true))
                            {
                                if (materialJobItem.WeighbridgeJobItemId == null)
                                {
                                    if ((forceLoadQty) && (materialJobItem.UnitOfSale != null) && ((materialJobItem.UnitOfSale.Code.ToLower().CompareTo("load") == 0) || (materialJobItem.UnitOfSale.IsLoad)))
                                    {
                                        materialJobItem.QtyRecorded = (1);
                                    }
                                    else
                                    {
                                        materialJobItem.QtyRecorded = RoundNullableDecimal(aUnloadedMaterialItem.UnloadedQuantity);
                                    }
                                    if ((aUnloadedMaterialItem.UnloadedNettWeight != null) && (aUnloadedMaterialItem.UnloadedNettWeight != null))
                                    {
                                        materialJobItem.TareWeight = aUnloadedMaterialItem.UnloadedTareWeight;
                                        materialJobItem.TareWeightDateTime = aUnloadedMaterialItem.UnloadedTareWeightDateTime;
                                        materialJobItem.GrossWeight = aUnloadedMaterialItem.UnloadedGrossWeight;
                                        materialJobItem.GrossWeightDateTime = aUnloadedMaterialItem.UnloadedGrossWeightDateTime;
                                        materialJobItem.NetWeight = aUnloadedMaterialItem.UnloadedNettWeight;
                                    }
                                }
                            }
                            else
                            {
                                // An inbound job at an external outlet always has its weights
                                // copied, because every item reaching this point is manual, and
                                // its blank ticket number is filled from the additional
                                // references.
                                if (materialJobItem.WeighbridgeJobItemId == null)
                                {
                                    if ((forceLoadQty) && (materialJobItem.UnitOfSale != null) && ((materialJobItem.UnitOfSale.Code.ToLower().CompareTo("load") == 0) || (materialJobItem.UnitOfSale.IsLoad)))
                                    {
                                        materialJobItem.QtyRecorded = (1);
                                    }
                                    else
                                    {
                                        materialJobItem.QtyRecorded = RoundNullableDecimal(aUnloadedMaterialItem.UnloadedQuantity);
                                    }
                                    if (aUnloadedMaterialItem.UnloadedDataEnteredManually == true)
                                    {
                                        materialJobItem.TareWeight = aUnloadedMaterialItem.UnloadedTareWeight;
                                        materialJobItem.TareWeightDateTime = aUnloadedMaterialItem.UnloadedTareWeightDateTime;
                                        materialJobItem.GrossWeight = aUnloadedMaterialItem.UnloadedGrossWeight;
                                        materialJobItem.GrossWeightDateTime = aUnloadedMaterialItem.UnloadedGrossWeightDateTime;
                                        materialJobItem.NetWeight = aUnloadedMaterialItem.UnloadedNettWeight;
                                    }
                                }
                                if (!string.IsNullOrWhiteSpace(message.UnloadingAdditionalReferences) && string.IsNullOrWhiteSpace(materialJobItem.ExternalWeighbridgeTicketNo))
                                {
                                    materialJobItem.ExternalWeighbridgeTicketNo = message.UnloadingAdditionalReferences;
                                }
                            }
                        }

                        // Prices are recalculated and the change is logged only for non-cash sales
                        // whose recorded quantity now differs from the ordered quantity. Cash-sale
                        // prices are left as they were.
                        if ((!materialJobItem.MaterialJob.MaterialOrder.CashSale) && (materialJobItem.Qty != materialJobItem.QtyRecorded))
                        {
                            // recalc prices when manually edited - Not cash sale obviously
                            MaterialItemPriceHelper.CalculateMaterialJobItem(materialJobItem, null, dc);
                            LogHelper.Log(LogAction.Update, "Prices recalculated when message received from handheld as qty recorded is different", null, null, materialJobItem.Id.ToString(), LogType.MaterialTicketEditTotals, dc);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
