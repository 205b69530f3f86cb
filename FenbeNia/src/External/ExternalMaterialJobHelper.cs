/*
 * Moves material jobs between the host database and vehicles marked as mobile, in both directions.
 * Going out, most Send methods load a MaterialJob and choose a channel with GetMessagingSystem
 * from the scheduled vehicle. They then either hand off to the MQ helpers, using the concrete
 * helper when any live item's product has an RMC aggregate type, or, for Mobile, build an
 * ExchangeItem of name/value fields with CreateHeaderSection and queue it with SaveToQue. Coming
 * in, UpdateJob loads a stored ExternalMsg and routes it by table name to the job or job-item
 * updater, then stamps it applied and may auto-complete the ticket. Settings decide which
 * completion, no-one-on-site, waiting-time and waste-analysis alerts go out, by email, SMS,
 * notification or the static RunTask event.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web.UI.WebControls;
using FenbeNia.Finance.Payment;
using FenbeNia.Lookups;
using FenbeNia.Messaging.Shared;
using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.DataBase;
using Core = Zalronia.Core;

namespace FenbeNia.External
{
    /// <summary>
    /// Holds only static members. CreateHeaderSection, SaveToQue and the ExchangeItem type come
    /// from ExternalBase, so the shape of a queued record is fixed there; this class only chooses
    /// the field names and values.
    /// </summary>
    public class ExternalMaterialJobHelper: ExternalBase
    {
        #region Private_Constants

        /// <summary>
        /// Each table name is used twice: as the header table on outgoing mobile records, and as a
        /// case label in UpdateJob. UpdateJob lower-cases the incoming table name before matching,
        /// so these values must stay lower case or inbound messages will not be recognised.
        /// </summary>
        private const string TableName_matjob = "matjob";
        private const string TableName_matjobitem = "matjobitem";

        #endregion Private_Constants

        #region Public Task Method

        /// <summary>
        /// Raised, with a null sender, only by MaterialJobCompletedSendNotifications once a
        /// completion email has a subject, a body and at least one recipient. The args also carry
        /// SendEmail = true and both data contexts for the handler. If nothing is subscribed, that
        /// email is skipped. Because the event is static, a subscription lasts as long as the class
        /// stays loaded.
        /// </summary>
        public static event EventTask RunTask;

        /// <summary>
        /// Lets callers check whether any handler is attached before relying on RunTask for
        /// completion emails.
        /// </summary>
        public static bool TaskHasEvent
        {
            get { return RunTask != null; }
        }

        /// <summary>
        /// The signature any RunTask subscriber must match; the args carry the job id, the status,
        /// the email fields and the data contexts.
        /// </summary>
        public delegate void EventTask(Object sender, ExternalEventArgs e);

        #endregion

        #region Public Enums

        /// <summary>
        /// Handheld job states, exchanged as names or numbers. Incoming text goes through
        /// Enum.Parse, which accepts either, so "4" and "OnDeliverSite" give the same member. No
        /// member has the value 5, and NotUsed and Unknown use negative codes. Unknown is the
        /// fallback when parsing fails. StatusMobile stores the numeric value, and UpdateJob treats
        /// 6 (Complete) as final.
        /// </summary>
        public enum MaterialHandHeldStatuses
        {
            Unknown = -99,
            New = 0,
            OnRouteToCollect = 1,
            OnCollectSite = 2,
            OnRouteToDeliver = 3,
            OnDeliverSite = 4,
            NotUsed = -97,
            Complete = 6,
            Cancelled = 7,
            OnHold = 8,
            Deleted = 9
        }

        /// <summary>
        /// Job states sent to the handheld as numbers through ToString("d"): Booked and Pending
        /// become "0", Complete becomes "3" and Deleted becomes "6". The remaining members are not
        /// sent by any method in this class.
        /// </summary>
        public enum MobileMaterialOrderJobStatusTypes
        {
            Unknown = -1,
            New = 0,
            EnRoute = 1,
            OnSite = 2,
            Complete = 3,
            Cancelled = 4,
            OnHold = 5,
            Deleted = 6,
            WeighbridgeComplete = 7
        }

        /// <summary>
        /// Ticket direction for the handheld. The numeric value indexes TicketTypes, so Delivery 0
        /// gives "D" and Collect 1 gives "C". SendJob also sends the first letter of the member
        /// name. Renaming or renumbering members therefore changes what the device receives.
        /// </summary>
        public enum MobileMaterialTicketTypes
        {
            Undefined = -1,
            Delivery = 0,
            Collect = 1
        }

        #endregion Public Enums

        #region Private Constants

        /// <summary>
        /// Day-first formats used for most date and time strings sent to the handheld. For example,
        /// the fifth day of the third month becomes "05-03-" followed by the four-digit year, and a
        /// quarter past two in the afternoon becomes "14:15:00".
        /// </summary>
        private const string DATE_FORMAT = "dd-MM-yyyy";
        private const string TIME_FORMAT = "HH:mm:ss";
        private const string TIMESTAMP_FORMAT = "dd-MM-yyyy HH:mm:ss";

        #endregion Private Constants

        #region Private_Fields

        /// <summary>
        /// Letters indexed by the numeric value of MobileMaterialTicketTypes. "U" sits at index 2,
        /// which no member maps to. Undefined (-1) is never used as an index, because only the
        /// delivery and collection helpers read this array.
        /// </summary>
        static private string[] TicketTypes =
        {
            "D", "C", "U"
        };

        #endregion Private_Fields

        #region Public Static Methods

        /// <summary>
        /// Entry point by id. It loads the job with no deleted filter and does nothing if the job
        /// is missing. A job with a vehicle schedule is sent with both flags false, and an
        /// unscheduled one with both flags true; the flags only reach
        /// ExternalMQMaterialJobHelper.SendJob.
        /// </summary>
        public static void SendJob(
                                    long jobId,
                                    string user,
                                    ZalroniaDataContext dc, 
                                    FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            var job = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);

            if (job != null)
            {

                if (job.VehicleScheduleId != null)
                {
                    ExternalMaterialJobHelper.SendJob(job, false, false, user, dc, mc);
                }
                else
                {
                    ExternalMaterialJobHelper.SendJob(job, true, true, user, dc, mc);
                }
            }
        }

        /// <summary>
        /// Sends the questionnaire result first, whenever the order has a questionnaire and
        /// whatever the channel, and then the job itself. For ZalroniaMessaging it delegates to a
        /// helper. For Mobile it builds one matjob header field by field, queues it, and then
        /// queues one item record for each live item that is not rebate hidden. MaterialOrder and
        /// its Account are dereferenced without checks, so the job must have both.
        /// </summary>
        public static void SendJob(
            MaterialJob job, 
            bool HideLoadingJob,
            bool ItCouldBeAFarReachingUpdate,
            string user,
            ZalroniaDataContext dc, 
            FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            if (job != null)
            {
                long? questionnaireId = job.MaterialOrder.QuestionnaireId;
                long? questionnaireResultId = null;

                if (questionnaireId != null)
                {
                    // The cast is applied to the result of FirstOrDefault, which is a plain long.
                    // When no questionnaire result matches, this is 0 rather than null. That 0 is
                    // what gets passed to the questionnaire helper and sent as
                    // zalroniaquestionnaireresultid.
                    questionnaireResultId = (long?)dc.QuestionnaireResults
                                                       .Where(a => a.Deleted == false
                                                                  && (long?)a.SystemId == job.MaterialOrderId
                                                                  && a.SystemType == (int)QuestionnaireType.MaterialOrder)
                                                       .Select(a => a.Id)
                                                       .FirstOrDefault();

                    // The vehicle id is null for unscheduled jobs. The questionnaire helper
                    // receives the job, order and questionnaire ids together with the result id
                    // worked out just above.
                    ExternalQuestionHelper.
                         SendQuestionaireResultAndResultItems(
                                                                job.Id,
                                                                job.TicketNo,
                                                                job.Vehicle,
                                                                job.VehicleSchedule == null ? (int?)null : job.VehicleSchedule.VehicleId,
                                                                job.MaterialOrderId,
                                                                QuestionnaireType.MaterialOrder,
                                                                job.MaterialOrder.QuestionnaireId,
                                                                questionnaireResultId,
                                                                user,
                                                                dc,
                                                                mc,
                                                                Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Update,
                                                                Zalronia_Questionnaire_Server_MessageHelper.Server_UPDATE_MODES.Replace);
                }

                // The channel comes from the scheduled vehicle. A job with no mobile vehicle gets
                // None, and then nothing happens beyond the questionnaire send.
                var MessageSystemEnum = GetMessagingSystem(job);

                if (MessageSystemEnum == MessagingSystem.ZalroniaMessaging)
                {
                    // A job with any non-deleted item whose product carries an RMC aggregate type
                    // goes through the concrete helper instead. The same predicate is repeated in
                    // SendDeAssign, SendReOrder, SendUpdateStatus, SendDelete and
                    // SendOutletChange, so a change to this rule has to be made in each of them.
                    if (job.MaterialJobItems.Any(a => !a.Deleted && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId != null))
                    {
                        ExternalMQConcreteHelper.SendJob(null,
                                                         job.Id,
                                                         user,
                                                         dc,
                                                         mc);
                    }
                    else
                    {
                        ExternalMQMaterialJobHelper.SendJob(job, HideLoadingJob, ItCouldBeAFarReachingUpdate, user, dc, mc);
                    }

                }
                else if (MessageSystemEnum == MessagingSystem.Mobile)
                {
                    // Stays Undefined unless the job has an outlet and an Outbound or Inbound
                    // direction. Its value decides the tickettype letter added after the outlet
                    // section.
                    ExternalMaterialJobHelper.MobileMaterialTicketTypes mobileMaterialTicketType = ExternalMaterialJobHelper.MobileMaterialTicketTypes.Undefined;
                    // Filled only in the scheduled-vehicle branch below and passed to every item
                    // record, so an unscheduled job sends its items without tare weights.
                    TareWeight myTareWeight = null;

                    // The header record is keyed by the job id under the matjob table. Each field
                    // added below becomes one name/value pair on the queued record.
                    ExchangeItem item = CreateHeaderSection(job.Id, TableName_matjob, DataType.Normal);

                    item.Items.Add(new ExchangeRecordItem() { Name = "createdby", Value = job.CreatedBy });
                    // Uses the default ToString of the created time, so its format follows the
                    // server culture rather than TIMESTAMP_FORMAT.
                    item.Items.Add(new ExchangeRecordItem() { Name = "createddatetime", Value = job.Created.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketno", Value = job.TicketNo });
                    // hostsystemid carries the job id. When it comes back as HostSystemID,
                    // UpdateJob uses it to narrow its ticket-number lookup to this job.
                    item.Items.Add(new ExchangeRecordItem() { Name = "hostsystemid", Value = job.Id.ToString() });

                    if (job.MaterialOrder != null)
                    {
                        if (job.MaterialOrder.AreaCode != null)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "areacode", Value = job.MaterialOrder.AreaCode.Code });
                            item.Items.Add(new ExchangeRecordItem() { Name = "areadescription", Value = job.MaterialOrder.AreaCode.Description });
                        }
                    }

                    item.Items.Add(new ExchangeRecordItem() { Name = "sitecontacttel", Value = job.MaterialOrder.ContactTel });
                    item.Items.Add(new ExchangeRecordItem() { Name = "sitecontactname", Value = job.MaterialOrder.ContactName });
                    item.Items.Add(new ExchangeRecordItem() { Name = "sitecontactsurname", Value = job.MaterialOrder.ContactSurname });

                    if (job.TrafficDirection == TrafficDirection.Outbound)
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "journeyisoutbound", Value = "true" }); // Needed to Set the Driver "From/To Name" on Transaction Start
                    }

                    // Both weighbridge flags are sent as "1" or "0" in every case, so the device
                    // receives both fields whichever way the job is set.
                    if (job.WeighbridgeRequired_OnCollectMaterial)
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "weighbridgeoncollect", Value = "1" });
                    }
                    else
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "weighbridgeoncollect", Value = "0" });
                    }

                    if (job.WeighbridgeRequired_OnDeliverMaterial)
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "weighbridgeondeliver", Value = "1" });
                    }
                    else
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "weighbridgeondeliver", Value = "0" });
                    }
                    // Only Outbound weighs on collection. Any other direction, including one that
                    // is neither Outbound nor Inbound, weighs on delivery.
                    if (job.TrafficDirection == TrafficDirection.Outbound)
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "weighoncollect", Value = "1" });
                        item.Items.Add(new ExchangeRecordItem() { Name = "weighondeliver", Value = "0" });
                    }
                    else
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "weighoncollect", Value = "0" });
                        item.Items.Add(new ExchangeRecordItem() { Name = "weighondeliver", Value = "1" });
                    }


                    /////////////////////////////////////////////////////////////////
                    // Outlet
                    /////////////////////////////////////////////////////////////////

                    if (job.Outlet != null)
                    {
                        // The activity code is trimmed and upper-cased, so " skip " becomes
                        // "SKIP". An outlet without an activity code sends an empty string.
                        item.Items.Add(new ExchangeRecordItem() { Name = "activity", Value = job.Outlet.ActivityCode != null ? job.Outlet.ActivityCode.Code.Trim().ToUpper() : "" });

                        // Both helpers add their own tickettype field from TicketTypes, and
                        // another tickettype is added after this block from the enum name.
                        // Delivery and collection records therefore carry two tickettype entries
                        // with the same letter, while Undefined records carry a single "U".
                        if (job.TrafficDirection == TrafficDirection.Outbound) // This is a Delivery
                        {
                            mobileMaterialTicketType = MobileMaterialTicketTypes.Delivery;

                            SendJobIsADelivery(item, job, dc);
                        }
                        else if (job.TrafficDirection == TrafficDirection.Inbound)
                        {
                            mobileMaterialTicketType = MobileMaterialTicketTypes.Collect;

                            SendJobIsACollection(item, job, dc);
                        }
                        else
                        {
                            mobileMaterialTicketType = MobileMaterialTicketTypes.Undefined;
                        }
                    }
                    else
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "activity", Value = "" });
                        mobileMaterialTicketType = MobileMaterialTicketTypes.Undefined;
                    }

                    // Takes the first letter of the member name: Delivery gives "D", Collect gives
                    // "C" and Undefined gives "U".
                    item.Items.Add(new ExchangeRecordItem() { Name = "tickettype", Value = mobileMaterialTicketType.ToString().Substring(0, 1) });


                    /////////////////////////////////////////////////////////////////
                    /// Jobs
                    /// /////////////////////////////////////////////////////////////

                    item.Items.Add(new ExchangeRecordItem() { Name = "ismerchant", Value = job.IsMerchant ? "1" : "0" });
                    // The account name and number are read without a null check on Account.
                    // addressname repeats the account name rather than the delivery address name.
                    item.Items.Add(new ExchangeRecordItem() { Name = "account", Value = job.MaterialOrder.Account.Name });
                    item.Items.Add(new ExchangeRecordItem() { Name = "accountno", Value = job.MaterialOrder.Account.AccountNo.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "addressname", Value = job.MaterialOrder.Account.Name });

                    // The account's address lines are sent only when the account has an address;
                    // address4 takes the town.
                    if (job.MaterialOrder.Account.Address != null)
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "address1", Value = job.MaterialOrder.Account.Address.Line1 });
                        item.Items.Add(new ExchangeRecordItem() { Name = "address2", Value = job.MaterialOrder.Account.Address.Line2 });
                        item.Items.Add(new ExchangeRecordItem() { Name = "address3", Value = job.MaterialOrder.Account.Address.Line3 });
                        item.Items.Add(new ExchangeRecordItem() { Name = "address4", Value = job.MaterialOrder.Account.Address.Town });
                        item.Items.Add(new ExchangeRecordItem() { Name = "postcode", Value = job.MaterialOrder.Account.Address.Postcode });
                    }

                    // The external references come from the order's own Address record, not from
                    // the account address, and are left out when the order has no address.
                    if (job.MaterialOrder.Address != null)
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "externalreference1", Value = job.MaterialOrder.Address.ExternalReference1 });
                        item.Items.Add(new ExchangeRecordItem() { Name = "externalreference2", Value = job.MaterialOrder.Address.ExternalReference2 });
                        item.Items.Add(new ExchangeRecordItem() { Name = "externalreference3", Value = job.MaterialOrder.Address.ExternalReference3 });
                        item.Items.Add(new ExchangeRecordItem() { Name = "externalreference4", Value = job.MaterialOrder.Address.ExternalReference4 });
                    }

                    // paymentmethod is the enum member name. Only CardPayment adds further fields;
                    // the other cases and the default add nothing.
                    if (job.PaymentType != null)
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "paymentmethod", Value = ((Zalronia.Core.PaymentMethodType)job.PaymentType).ToString() });

                        switch ((Zalronia.Core.PaymentMethodType)job.PaymentType)
                        {
                            case PaymentMethodType.Cheque:
                                // Don't think we have anything to say on the matter for mobile right now
                                break;

                            case PaymentMethodType.CardPayment:

                                // The card amount is the job's PaymentTotal, not the payment's own
                                // value. The auth code comes from the first non-deleted
                                // transaction of the first non-deleted payment, without the
                                // Success filter that UpdatePaidAmount applies.
                                item.Items.Add(new ExchangeRecordItem() { Name = "amountreceivedcard", Value = job.PaymentTotal.ToString() });

                                Zalronia.DataBase.Payment payment = job.Payments.FirstOrDefault(a => !a.Deleted);

                                if (payment != null)
                                {
                                    Zalronia.DataBase.CreditCardTransaction creditCardTransaction = payment.CreditCardTransactions.FirstOrDefault(a => !a.Deleted);

                                    if (creditCardTransaction != null)
                                    {
                                        item.Items.Add(new ExchangeRecordItem() { Name = "cardauthcode", Value = creditCardTransaction.TxAuthNo });
                                    }
                                }

                                break;
                            case PaymentMethodType.Cash:
                                break;

                            case PaymentMethodType.Account:
                                // No need to do anything for mobile
                                break;

                            default:
                                break;
                        }
                    }

                    // Booked and Pending map to New ("0"), Complete to "3" and Deleted to "6". Any
                    // other job status adds no status field to the record.
                    switch ((Zalronia.Core.JobStatusType)job.Status)
                    {
                        case JobStatusType.Booked:
                        case JobStatusType.Pending:
                            item.Items.Add(new ExchangeRecordItem() { Name = "status", Value = MobileMaterialOrderJobStatusTypes.New.ToString("d") });
                            break;

                        case JobStatusType.Complete:
                            item.Items.Add(new ExchangeRecordItem() { Name = "status", Value = MobileMaterialOrderJobStatusTypes.Complete.ToString("d") });
                            break;

                        case JobStatusType.Deleted:
                            item.Items.Add(new ExchangeRecordItem() { Name = "status", Value = MobileMaterialOrderJobStatusTypes.Deleted.ToString("d") });
                            break;
                    }

                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketnotes", Value = job.Notes });
                    // note carries the order notes; delivernotes below sends the same order notes
                    // again.
                    item.Items.Add(new ExchangeRecordItem() { Name = "note", Value = job.MaterialOrder.Notes.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "cashsale", Value = (job.MaterialOrder.CashSale ? "1" : "0").ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "customermobile", Value = job.MaterialOrder.OrderedByTel });
                    item.Items.Add(new ExchangeRecordItem() { Name = "customerorderref", Value = job.MaterialOrder.CustOrderNo });
                    item.Items.Add(new ExchangeRecordItem() { Name = "ref", Value = "" }); // This is not used in handheld, it appears, and as a result just needs creating
                    // The date prefers the vehicle schedule date, then the job date, and is empty
                    // when neither is set. It is formatted day first.
                    item.Items.Add(new ExchangeRecordItem() { Name = "date", Value = (job.VehicleSchedule != null && job.VehicleSchedule.Date != null ? job.VehicleSchedule.Date.Value.ToString(DATE_FORMAT) : (job.Date == null ? "" : job.Date.Value.ToString(DATE_FORMAT))) });

                    item.Items.Add(new ExchangeRecordItem() { Name = "delivernotes", Value = job.MaterialOrder.Notes });
                    item.Items.Add(new ExchangeRecordItem() { Name = "deliverreference", Value = "" });
                    // eta is the job's raw Time text. AM and PM slots are not translated here the
                    // way GetPlannedDeliveryDateTime does it.
                    item.Items.Add(new ExchangeRecordItem() { Name = "eta", Value = job.Time });

                    // Picks the most recent completed, non-deleted material job in the whole
                    // table. It orders by schedule date when the job is scheduled and by the job's
                    // own date otherwise, and breaks ties by highest id. Nothing in the query ties
                    // it to this job's account, vehicle or order, so the result is the same
                    // whichever job is being sent.
                    MaterialJob lastjob = dc.MaterialJobs
                        .Where(j => j.Deleted == false
                            && j.Status == (int)JobStatusType.Complete)
                        .OrderByDescending(j => j.VehicleSchedule != null ? j.VehicleSchedule.Date : j.Date)
                        .ThenByDescending(j => j.Id)
                        .FirstOrDefault();

                    if (lastjob != null)
                    {
                        // lastdriver is empty when that job was unscheduled or its vehicle has no
                        // default driver. Otherwise it is the vehicle's default driver's name, not
                        // the schedule's driver.
                        item.Items.Add(new ExchangeRecordItem()
                        {
                            Name = "lastdriver",
                            Value = (lastjob.VehicleScheduleId == null ? "" : (lastjob.VehicleSchedule.Vehicle.DefaultDriverId != null ? lastjob.VehicleSchedule.Vehicle.Driver.Name : ""))
                        });
                    }

                    item.Items.Add(new ExchangeRecordItem() { Name = "nett", Value = job.PaymentNett.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "order", Value = job.MaterialOrder.OrderNo.ToString() });

                    // The questionnaire ids are sent only when the order has a questionnaire. The
                    // result id is whatever the lookup at the top of the method produced.
                    if (questionnaireId != null)
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "zalroniaquestionnaireid", Value = questionnaireId.ToString() });
                        item.Items.Add(new ExchangeRecordItem() { Name = "zalroniaquestionnaireresultid", Value = questionnaireResultId.ToString() });
                    }

                    // Outbound collection signatures follow IsMerchant, all "1" or all "0", and
                    // outbound delivery signatures are always required. Inbound collection
                    // signatures are always required, and inbound delivery signatures are turned
                    // off when the delivery leg needs a weighbridge. Every branch sends all eight
                    // signature flags.
                    if (job.TrafficDirection == TrafficDirection.Outbound)
                    {
                        if (job.IsMerchant)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureDriverOnCollectShow", Value = "1" });
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureDriverOnCollectRequired", Value = "1" });
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureSupplierOnCollectShow", Value = "1" });
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureSupplierOnCollectRequired", Value = "1" });
                        }
                        else
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureDriverOnCollectShow", Value = "0" });
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureDriverOnCollectRequired", Value = "0" });
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureSupplierOnCollectShow", Value = "0" });
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureSupplierOnCollectRequired", Value = "0" });
                        }

                        item.Items.Add(new ExchangeRecordItem() { Name = "SignatureDriverOnDeliverShow", Value = "1" });
                        item.Items.Add(new ExchangeRecordItem() { Name = "SignatureDriverOnDeliverRequired", Value = "1" });
                        item.Items.Add(new ExchangeRecordItem() { Name = "SignatureCustomerOnDeliverShow", Value = "1" });
                        item.Items.Add(new ExchangeRecordItem() { Name = "SignatureCustomerOnDeliverRequired", Value = "1" });

                        // The hide flag is added only when the helper returns true; no "0" is sent
                        // otherwise. The inbound branch below does the same for the delivery leg.
                        if (MaterialJobHelper.DoNotWaitForAWeighbridgeOrCaptureWeightsForAnInternalOutboundLoad(job, dc))
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "HideProductAndWeightsScreenOnCollect", Value = "1" });
                        }
                    }
                    else
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "SignatureDriverOnCollectShow", Value = "1" });
                        item.Items.Add(new ExchangeRecordItem() { Name = "SignatureDriverOnCollectRequired", Value = "1" });
                        item.Items.Add(new ExchangeRecordItem() { Name = "SignatureSupplierOnCollectShow", Value = "1" });
                        item.Items.Add(new ExchangeRecordItem() { Name = "SignatureSupplierOnCollectRequired", Value = "1" });

                        if (job.WeighbridgeRequired_OnDeliverMaterial)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureDriverOnDeliverShow", Value = "0" });
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureDriverOnDeliverRequired", Value = "0" });
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureCustomerOnDeliverShow", Value = "0" });
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureCustomerOnDeliverRequired", Value = "0" });
                        }
                        else
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureDriverOnDeliverShow", Value = "1" });
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureDriverOnDeliverRequired", Value = "1" });
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureCustomerOnDeliverShow", Value = "1" });
                            item.Items.Add(new ExchangeRecordItem() { Name = "SignatureCustomerOnDeliverRequired", Value = "1" });
                        }

                        if (MaterialJobHelper.DoNotWaitForAWeighbridgeOrCaptureWeightsForAnInternalInboundLoad(job, dc))
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "HideProductAndWeightsScreenOnDeliver", Value = "1" });
                        }

                    }


                    // sortorder is the job's position on the vehicle schedule. SendReOrder resends
                    // just this field when that position changes.
                    item.Items.Add(new ExchangeRecordItem() { Name = "sortorder", Value = job.VehicleScheduleOrder.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketoutletcode", Value = job.Outlet == null ? "" : job.Outlet.Code });
                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketoutletname", Value = job.Outlet == null ? "" : job.Outlet.Name });
                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketoutlettelephone", Value = job.Outlet == null ? "" : job.Outlet.Telephone });
                    // The timestamp uses the server's local time at the moment the record is
                    // built.
                    item.Items.Add(new ExchangeRecordItem() { Name = "timestamp", Value = DateTime.Now.ToString(TIMESTAMP_FORMAT) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "total", Value = job.PaymentTotal.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "vatamt", Value = job.PaymentVatt.ToString() });
                    // VAT code and rate are blank at header level; each item record carries its
                    // own rate, worked out in SendJobItem.
                    item.Items.Add(new ExchangeRecordItem() { Name = "vatcode", Value = "" });
                    item.Items.Add(new ExchangeRecordItem() { Name = "vatrate", Value = "" });

                    /////////////////////////////////////////////////////////////////
                    /// vehicle schedule
                    /// /////////////////////////////////////////////////////////////

                    if (job.VehicleScheduleId != null && job.VehicleScheduleId != null)
                    {
                        // Scheduled jobs take their vehicle and driver from the schedule.
                        // Unscheduled jobs fall back to the linked weighbridge job, and send no
                        // vehicle or driver fields when there is none.
                        Zalronia.DataBase.Vehicle vehicle = (job.VehicleSchedule != null ? (job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle : null) : null);

                        if (vehicle != null)
                        {
                            // Spaces are stripped from the registration, so "AB12 CDE" is sent as
                            // "AB12CDE". A vehicle without a registration sends an empty string.
                            item.Items.Add(new ExchangeRecordItem() { Name = "vehid", Value = vehicle.Registration == null ? "" : job.VehicleSchedule.Vehicle.Registration.Replace(" ", "") });
                            item.Items.Add(new ExchangeRecordItem() { Name = "vehicletypecode", Value = vehicle.VehicleType == null ? "" : vehicle.VehicleType.Code });
                            item.Items.Add(new ExchangeRecordItem() { Name = "vehicletypedescription", Value = vehicle.VehicleType == null ? "" : vehicle.VehicleType.Description });

                            if (vehicle.TareWeights != null)
                            {
                                // Takes the latest non-deleted tare weight by creation time. The
                                // same value is reused for every item record of this job.
                                myTareWeight = vehicle.TareWeights.Where(a => !a.Deleted).OrderByDescending(a => a.Created).FirstOrDefault();
                            }
                        }
                        else
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "vehid", Value = "" });
                        }

                        string driverName = "";
                        string driverId = "";

                        // Driver precedence is the schedule's driver first, then the vehicle's
                        // default driver. If neither exists, both fields are sent empty.
                        if (job.VehicleSchedule != null && job.VehicleSchedule.Driver != null)
                        {
                            driverName = job.VehicleSchedule.Driver.Name;
                            driverId = job.VehicleSchedule.DriverId.ToString();
                        }
                        else if (job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && job.VehicleSchedule.Vehicle.Driver != null)
                        {
                            driverName = job.VehicleSchedule.Vehicle.Driver.Name;
                            driverId = job.VehicleSchedule.Vehicle.DefaultDriverId.ToString();
                        }

                        item.Items.Add(new ExchangeRecordItem() { Name = "driverid", Value = driverId });
                        item.Items.Add(new ExchangeRecordItem() { Name = "drivername", Value = driverName });
                    }
                    else
                    {
                        // With a vehicle on the weighbridge job, the record gets its registration,
                        // its default driver id, and a driver name taken from the vehicle's
                        // driver, else the weighbridge driver, else the typed driver override.
                        // Without a vehicle, the typed vehicle and driver overrides are used when
                        // present, and no driverid is sent.
                        if (job.WeighbridgeJob != null)
                        {
                            if (job.WeighbridgeJob.Vehicle != null)
                            {
                                item.Items.Add(new ExchangeRecordItem() { Name = "vehid", Value = job.WeighbridgeJob.Vehicle.Registration.Replace(" ", "") });
                                item.Items.Add(new ExchangeRecordItem() { Name = "driverid", Value = job.WeighbridgeJob.Vehicle.DefaultDriverId.ToString() });
                                item.Items.Add(new ExchangeRecordItem() { Name = "drivername", Value = job.WeighbridgeJob.Vehicle.Driver != null ? job.WeighbridgeJob.Vehicle.Driver.Name : (job.WeighbridgeJob.Driver != null ? job.WeighbridgeJob.Driver.Name : job.WeighbridgeJob.DriverOverride) });
                            }
                            else if (!string.IsNullOrEmpty(job.WeighbridgeJob.VehicleOverride))
                            {
                                item.Items.Add(new ExchangeRecordItem() { Name = "vehid", Value = job.WeighbridgeJob.VehicleOverride.Replace(" ", "") });
                            }

                            if (job.WeighbridgeJob.Vehicle == null && !string.IsNullOrEmpty(job.WeighbridgeJob.DriverOverride))
                            {
                                item.Items.Add(new ExchangeRecordItem() { Name = "drivername", Value = job.WeighbridgeJob.DriverOverride });
                            }
                        }
                    }

                    // Adds a comma-joined list of hauliers when at least one is found; adds
                    // nothing otherwise.
                    SetHaulierName(item, job, dc);

                    // The header is queued before the items, and all of them are queued under the
                    // same ticket number.
                    SaveToQue(TargetType.Mobile, item, job.TicketNo, user, dc);

                    if (job.MaterialJobItems != null)
                    {
                        // Deleted and rebate-hidden items are left out. SendJobItem repeats the
                        // rebate check for callers that use it directly.
                        foreach (MaterialJobItem MyJobItem in job.MaterialJobItems.Where(a => !a.Deleted && !a.RebateHidden))
                        {
                            SendJobItem(job, MyJobItem, job.Id, user, dc, myTareWeight);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a stored status code to a member name: null gives "Unknown" and 4 gives
        /// "OnDeliverSite". Enum.Parse also accepts numbers with no member, so 5 comes back as "5".
        /// </summary>
        internal static string GetJobStatusForMobile(int? status)
        {
            return System.Enum.Parse(typeof(MaterialHandHeldStatuses),
                                                (status == null ? "Unknown" : status.Value.ToString())).ToString();
        }

        #region SendJobHelpers

        /// <summary>
        /// Weighbridge-job variant. It adds hauliername only when a supplier with the job's
        /// HualierId exists and has a non-empty name.
        /// </summary>
        private static void SetHaulierName(ExternalBase.ExchangeItem item, WeighbridgeJob job, ZalroniaDataContext dc)
        {
            var haulier = dc.Suppliers.FirstOrDefault(h => h.Id == job.HualierId);

            if (haulier != null) // Not mandatory so best check ;)
            {
                if (!string.IsNullOrEmpty(haulier.Name))
                {
                    item.Items.Add(new ExchangeRecordItem() { Name = "hauliername", Value = haulier.Name });
                }
            }
        }

        /// <summary>
        /// Builds one hauliername from the distinct, non-empty supplier names found across the
        /// job's non-deleted items. Names are joined with ", " in first-seen order, so A, B, A
        /// gives "A, B". No field is added when the job has no items or no names are found.
        /// </summary>
        private static void SetHaulierName(ExternalBase.ExchangeItem item, MaterialJob job, ZalroniaDataContext dc)
        {
            if (job.MaterialJobItems != null)
            {
                var haulierName = new StringBuilder();
                string haulierNameString = "";
                string divider = "";
                var listHaulierNames = new List<string>();

                foreach (var JobItem in job.MaterialJobItems.Where(a => !a.Deleted))
                {
                    Zalronia.DataBase.Supplier haulier = null;

                    // Each item is resolved through its own MaterialJob reference. When HaulierRef
                    // is set, the supplier comes from HaulierIdSetOnVehicleAssign; otherwise it
                    // comes from HaulierId when that is present.
                    if (JobItem.MaterialJob.HaulierRef != null)
                        haulier = dc.Suppliers.FirstOrDefault(h => h.Id == JobItem.MaterialJob.HaulierIdSetOnVehicleAssign);
                    else if (JobItem.MaterialJob.HaulierId != null)
                        haulier = dc.Suppliers.FirstOrDefault(h => h.Id == JobItem.MaterialJob.HaulierId.Value);

                    if (haulier != null) // Not mandatory so best check ;)
                    {
                        if (!string.IsNullOrEmpty(haulier.Name))
                        {
                            if (!listHaulierNames.Contains(haulier.Name))
                            {
                                listHaulierNames.Add(haulier.Name);
                                haulierName.AppendFormat("{0}{1}", divider, haulier.Name);
                                divider = ", ";
                            }
                        }
                    }
                }

                haulierNameString = haulierName.ToString();

                if (!string.IsNullOrEmpty(haulierNameString) && haulierNameString.Length > 0)
                {
                    item.Items.Add(new ExchangeRecordItem() { Name = "hauliername", Value = haulierNameString });
                }
            }
        }

        /// <summary>
        /// Outbound job: the material is collected from the outlet and delivered to the order's
        /// delivery address. Outlet and MaterialOrder must both be non-null. The caller checks
        /// Outlet, and the order is dereferenced before the null check near the end.
        /// </summary>
        private static void SendJobIsADelivery(ExchangeItem item, MaterialJob job, ZalroniaDataContext dc)
        {
            item.Items.Add(new ExchangeRecordItem() { Name = "tickettype", Value = TicketTypes[Convert.ToInt32(MobileMaterialTicketTypes.Delivery.ToString("d"))] });

            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromaddress1", Value = job.Outlet.Address1 });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromaddress2", Value = job.Outlet.Address2 });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromaddress3", Value = job.Outlet.Address3 });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromaddress4", Value = job.Outlet.Town });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromaddress5", Value = job.Outlet.Postcode });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromcode", Value = job.Outlet.Code });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromname", Value = job.Outlet.Name });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectaddresspostcode", Value = job.Outlet.Postcode });

            item.Items.Add(new ExchangeRecordItem() { Name = "delivername", Value = "" }); // Handheld mobile app requires this

            item.Items.Add(new ExchangeRecordItem() { Name = "deliverinvoicename", Value = job.MaterialOrder.DeliveryAddressName });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoname", Value = job.MaterialOrder.DeliveryAddressName });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoaddress1", Value = job.MaterialOrder.DeliveryAddressLine1 });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoaddress2", Value = job.MaterialOrder.DeliveryAddressLine2 });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoaddress3", Value = job.MaterialOrder.DeliveryAddressLine3 });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoaddress4", Value = job.MaterialOrder.DeliveryAddressLine4 });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoaddress5", Value = job.MaterialOrder.DeliveryAddressPostcode });
            item.Items.Add(new ExchangeRecordItem() { Name = "deliveraddresspostcode", Value = job.MaterialOrder.DeliveryAddressPostcode });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertocodes", Value = "" });

            // The SIC code comes from the order first. Without one, it is looked up on the address
            // whose AddressNo equals the order's DeliveryAddressNo. If neither gives a code, no
            // siccode fields are sent.
            if (job.MaterialOrder != null)
            {
                if (job.MaterialOrder.SicCode != null)
                {
                    item.Items.Add(new ExchangeRecordItem() { Name = "siccode", Value = job.MaterialOrder.SicCode.Code });
                    item.Items.Add(new ExchangeRecordItem() { Name = "siccodedescription", Value = job.MaterialOrder.SicCode.Description });
                }
                else if (job.MaterialOrder.DeliveryAddressNo != null)
                {
                    var myAddress = dc.Addresses.FirstOrDefault(cust => cust.AddressNo.CompareTo(job.MaterialOrder.DeliveryAddressNo) == 0);
                    if (myAddress != null)
                    {
                        if (myAddress.SicCode != null)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "siccode", Value = myAddress.SicCode.Code });
                            item.Items.Add(new ExchangeRecordItem() { Name = "siccodedescription", Value = myAddress.SicCode.Description });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inbound job, the mirror of the delivery case: collect from the order's delivery address
        /// and deliver to the outlet. The outlet's invoice name and code fill the delivery fields,
        /// and collectfromcode is left blank.
        /// </summary>
        private static void SendJobIsACollection(ExchangeItem item, MaterialJob job, ZalroniaDataContext dc)
        {
            item.Items.Add(new ExchangeRecordItem() { Name = "tickettype", Value = TicketTypes[Convert.ToInt32(MobileMaterialTicketTypes.Collect.ToString("d"))] });

            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromname", Value = job.MaterialOrder.DeliveryAddressName });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromaddress1", Value = job.MaterialOrder.DeliveryAddressLine1 });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromaddress2", Value = job.MaterialOrder.DeliveryAddressLine2 });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromaddress3", Value = job.MaterialOrder.DeliveryAddressLine3 });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromaddress4", Value = job.MaterialOrder.DeliveryAddressLine4 });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromaddress5", Value = job.MaterialOrder.DeliveryAddressPostcode });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromcode", Value = "" });
            item.Items.Add(new ExchangeRecordItem() { Name = "collectaddresspostcode", Value = job.MaterialOrder.DeliveryAddressPostcode });

            item.Items.Add(new ExchangeRecordItem() { Name = "deliverinvoicename", Value = job.Outlet.InvoiceName });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivername", Value = job.Outlet.Name });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoname", Value = job.Outlet.Name });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoaddress1", Value = job.Outlet.Address1 });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoaddress2", Value = job.Outlet.Address2 });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoaddress3", Value = job.Outlet.Address3 });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoaddress4", Value = job.Outlet.Town });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoaddress5", Value = job.Outlet.Postcode });
            item.Items.Add(new ExchangeRecordItem() { Name = "deliveraddresspostcode", Value = job.Outlet.Postcode });
            item.Items.Add(new ExchangeRecordItem() { Name = "delivertocodes", Value = job.Outlet.Code });

            if (job.MaterialOrder != null)
            {
                if (job.MaterialOrder.SicCode != null)
                {
                    item.Items.Add(new ExchangeRecordItem() { Name = "siccode", Value = job.MaterialOrder.SicCode.Code });
                    item.Items.Add(new ExchangeRecordItem() { Name = "siccodedescription", Value = job.MaterialOrder.SicCode.Description });
                }
                else if (job.MaterialOrder.DeliveryAddressNo != null)
                {
                    var myAddress = dc.Addresses.FirstOrDefault(cust => cust.AddressNo.CompareTo(job.MaterialOrder.DeliveryAddressNo) == 0);

                    if (myAddress != null)
                    {
                        if (myAddress.SicCode != null)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "siccode", Value = myAddress.SicCode.Code });
                            item.Items.Add(new ExchangeRecordItem() { Name = "siccodedescription", Value = myAddress.SicCode.Description });
                        }
                    }
                }
            }
        }
        
        #endregion SendJobHelpers




        /// <summary>
        /// Builds and queues one matjobitem record keyed by the item id. Product, UnitOfSale and
        /// the job's MaterialOrder are dereferenced without checks, and the VAT step needs a
        /// schedule date or a job date. The same unit code is sent as the sale, collect and deliver
        /// unit.
        /// </summary>
        public static void SendJobItem(MaterialJob Job,
                                       MaterialJobItem JobItem, 
                                       long jobId, 
                                       string user, 
                                       ZalroniaDataContext dc, 
                                       TareWeight MyTareWeight)
        {
            if (Job != null && JobItem != null)
            {
                if(!JobItem.RebateHidden)
                {
                    ExchangeItem item = CreateHeaderSection(JobItem.Id, TableName_matjobitem, DataType.Normal);

                    #region Basic_Material_Job_Items_Data
                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketno", Value = Job.TicketNo.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "hostsystemid", Value = JobItem.Id.ToString() });

                    item.Items.Add(new ExchangeRecordItem() { Name = "product", Value = JobItem.Product.Code });
                    item.Items.Add(new ExchangeRecordItem() { Name = "productdesc", Value = JobItem.Product.Description });
                    item.Items.Add(new ExchangeRecordItem() { Name = "unit", Value = JobItem.UnitOfSale.Code });
                    item.Items.Add(new ExchangeRecordItem() { Name = "unitdesc", Value = JobItem.UnitOfSale.Description });
                    item.Items.Add(new ExchangeRecordItem() { Name = "collectunit", Value = JobItem.UnitOfSale.Code });
                    item.Items.Add(new ExchangeRecordItem() { Name = "collectunitdesc", Value = JobItem.UnitOfSale.Description });
                    item.Items.Add(new ExchangeRecordItem() { Name = "deliverunit", Value = JobItem.UnitOfSale.Code });
                    item.Items.Add(new ExchangeRecordItem() { Name = "deliverunitdesc", Value = JobItem.UnitOfSale.Description });
                    // recalcpercent defaults to "5" when the product has no handheld price update
                    // percentage.
                    item.Items.Add(new ExchangeRecordItem() { Name = "recalcpercent", Value = (JobItem.Product.HandheldPriceUpdatePercenatge == null ? "5" : JobItem.Product.HandheldPriceUpdatePercenatge.ToString()) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "ppu", Value = JobItem.UnitPrice.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "qty", Value = JobItem.Qty.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "ewccode", Value = (JobItem.EWCCode == null ? "" : JobItem.EWCCode.Code) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "ewcdescription", Value = (JobItem.EWCCode == null ? "" : JobItem.EWCCode.Description) });
                    #endregion Basic_Material_Job_Items_Data

                    #region Tare_Weight_When_We_Know_It
                    // The vehicle's tare weight is copied into the collect, deliver and general
                    // tare fields. The date and time fields follow only when its Created value is
                    // set. SendJob passes null for unscheduled jobs, so none of these fields are
                    // sent then.
                    if (MyTareWeight != null && MyTareWeight.Value != null)
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "collecttareweight", Value = MyTareWeight.Value.ToString() });
                        item.Items.Add(new ExchangeRecordItem() { Name = "delivertareweight", Value = MyTareWeight.Value.ToString() });
                        item.Items.Add(new ExchangeRecordItem() { Name = "tareweight", Value = MyTareWeight.Value.ToString() });

                        if (MyTareWeight.Created != null && MyTareWeight.Created != null)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "collecttareweightdate", Value = MyTareWeight.Created.Value.ToString(DATE_FORMAT) });
                            item.Items.Add(new ExchangeRecordItem() { Name = "collecttareweighttime", Value = MyTareWeight.Created.Value.ToString(TIME_FORMAT) });
                            item.Items.Add(new ExchangeRecordItem() { Name = "delivertareweightdate", Value = MyTareWeight.Created.Value.ToString(DATE_FORMAT) });
                            item.Items.Add(new ExchangeRecordItem() { Name = "delivertareweighttime", Value = MyTareWeight.Created.Value.ToString(TIME_FORMAT) });
                            item.Items.Add(new ExchangeRecordItem() { Name = "tareweightdate", Value = MyTareWeight.Created.Value.ToString(DATE_FORMAT) });
                            item.Items.Add(new ExchangeRecordItem() { Name = "tareweighttime", Value = MyTareWeight.Created.Value.ToString(TIME_FORMAT) });
                        }
                    }
                    #endregion Tare_Weight_When_We_Know_It

                    item.Items.Add(new ExchangeRecordItem() { Name = "timestamp", Value = System.DateTime.Now.ToString(TIMESTAMP_FORMAT) });

                    // unique repeats the item id that hostsystemid already carries.
                    item.Items.Add(new ExchangeRecordItem() { Name = "unique", Value = JobItem.Id.ToString() });

                    item.Items.Add(new ExchangeRecordItem() { Name = "nett", Value = JobItem.Nett.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "vat", Value = JobItem.Vatt.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "total", Value = JobItem.Total.ToString() });

                    // The vatcode field is the item's own code only, while the rate below uses the
                    // full fallback chain.
                    item.Items.Add(new ExchangeRecordItem() { Name = "vatcode", Value = (JobItem.VATCode != null ? JobItem.VATCode.Code : "") });

                    // The VAT code falls back from the item's code to the order address's code and
                    // then to the product's code. An empty result is still passed to the rate
                    // lookup.
                    string vatCode = (JobItem.VATCode != null ? JobItem.VATCode.Code : "");

                    if (string.IsNullOrEmpty(vatCode))
                    {
                        vatCode = (JobItem.MaterialJob.MaterialOrder.Address != null ? (JobItem.MaterialJob.MaterialOrder.Address.VATCode != null ? JobItem.MaterialJob.MaterialOrder.Address.VATCode.Code : "") : "");
                    }
                    if (string.IsNullOrEmpty(vatCode))
                    {
                        vatCode = (JobItem.Product != null ? (JobItem.Product.VATCode != null ? JobItem.Product.VATCode.Code : "") : "");
                    }
                    // The rate is taken on the schedule date when the job is scheduled and on the
                    // job date otherwise. Reading Value on a missing date throws
                    // InvalidOperationException, so the relevant date must be set.
                    decimal vatRate = FinanceHelper.
                                        GetVatRate(null, 
                                                    vatCode, 
                                                    (JobItem.MaterialJob.VehicleSchedule != null ? JobItem.MaterialJob.VehicleSchedule.Date.Value.Date : JobItem.MaterialJob.Date.Value.Date), 
                                                    dc);

                    item.Items.Add(new ExchangeRecordItem() { Name = "vatrate", Value = vatRate.ToString() });

                    // Queued under the parent job's ticket number, the same key the header used.
                    SaveToQue(TargetType.Mobile, item, Job.TicketNo.ToString(), user, dc);
                }
            }
        }

        /// <summary>
        /// The caller supplies the channel; it is not worked out from the job here. On Mobile, a
        /// short record marks the job deleted, with a blank vehicle and mobilereceived set to
        /// false. The method then clears MobileReceived on the job and saves at once, which no
        /// other send in this class does.
        /// </summary>
        public static void SendDeAssign(long jobId, string user, MessagingSystem messagingSystem, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            MaterialJob myJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);

            if (myJob != null)
            {
                if (messagingSystem == MessagingSystem.ZalroniaMessaging)
                {
                    if (myJob.MaterialJobItems.Any(a => !a.Deleted && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId != null))
                    {
                        ExternalMQConcreteHelper.SendDeAssign(null, jobId, user, dc, mc);
                    }
                    else
                    {
                        ExternalMQMaterialJobHelper.SendDeAssign(jobId, user, dc, mc);
                    }
                }
                else if (messagingSystem == MessagingSystem.Mobile)
                {
                    ExchangeItem item = CreateHeaderSection(jobId, TableName_matjob, DataType.Normal);

                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketno", Value = myJob.TicketNo.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "hostsystemid", Value = myJob.Id.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "status", Value = MobileMaterialOrderJobStatusTypes.Deleted.ToString("d") });
                    item.Items.Add(new ExchangeRecordItem() { Name = "vehid", Value = "" });
                    item.Items.Add(new ExchangeRecordItem() { Name = "mobilereceived", Value = "false" });

                    SaveToQue(TargetType.Mobile, item, myJob.TicketNo.ToString(), user, dc);

                    myJob.MobileReceived = false;
                    dc.SubmitChanges();
                }
            }
        }

        public static void SendOpsScreenUpdates(long jobId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc, SkipJobHelper.PaymentDetails PayInfo = null)
        {
        } 

        /// <summary>
        /// The MQ path clears the given payment. The mobile path ignores the payment and sends
        /// blank card amount and auth code fields, overwriting the values SendJob sends for card
        /// payments.
        /// </summary>
        public static void ClearAnExistingPayment(long jobId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc, Payment Payment)
        {
            MaterialJob myJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);

            if (myJob != null)
            {
                var MessageSystemEnum = GetMessagingSystem(myJob);

                if (MessageSystemEnum == MessagingSystem.ZalroniaMessaging)
                {
                    ExternalMQMaterialJobHelper.ClearAnExistingPayment(Payment, dc, mc);
                }
                else if (MessageSystemEnum == MessagingSystem.Mobile)
                {
                    ExchangeItem item = CreateHeaderSection(jobId, TableName_matjob, DataType.Normal);


                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketno", Value = myJob.TicketNo.ToString() });

                    item.Items.Add(new ExchangeRecordItem() { Name = "amountreceivedcard", Value = "" });
                    item.Items.Add(new ExchangeRecordItem() { Name = "cardauthcode", Value = "" });

                    SaveToQue(TargetType.Mobile, item, myJob.TicketNo.ToString(), user, dc);
                }

            }


        }

        /// <summary>
        /// On Mobile, when a payment with a transaction collection is given, the record carries its
        /// value and the auth code of the first non-deleted, successful transaction. With a null
        /// payment the queued record carries only the ticket number.
        /// </summary>
        public static void UpdatePaidAmount(long jobId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc, Payment Payment)
        {

            MaterialJob myJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);

            if (myJob != null)
            {
                var MessageSystemEnum = GetMessagingSystem(myJob);

                if (MessageSystemEnum == MessagingSystem.ZalroniaMessaging)
                {
                    ExternalMQMaterialJobHelper.SendPayment(Payment, dc, mc);
                }
                else if (MessageSystemEnum == Zalronia.Core.MessagingSystem.Mobile)
                {
                    ExchangeItem item = CreateHeaderSection(jobId, TableName_matjob, DataType.Normal);


                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketno", Value = myJob.TicketNo.ToString() });

                    if (Payment != null && Payment.CreditCardTransactions != null)
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "amountreceivedcard", Value = Convert.ToString(Payment.Value) });

                        if (Payment.CreditCardTransactions != null)
                        {
                            CreditCardTransaction transaction = Payment.CreditCardTransactions.FirstOrDefault(a => !a.Deleted && a.Success);
                            if (transaction != null)
                            {
                                item.Items.Add(new ExchangeRecordItem() { Name = "cardauthcode", Value = transaction.TxAuthNo });
                            }
                        }
                    }

                    SaveToQue(TargetType.Mobile, item, myJob.TicketNo.ToString(), user, dc);
                }
            }
        }

        /// <summary>
        /// Only the schedule position is resent to the mobile device.
        /// </summary>
        public static void SendReOrder(long jobId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            MaterialJob myJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);

            if (myJob != null)
            {

                var MessageSystemEnum = GetMessagingSystem(myJob);

                if (MessageSystemEnum == MessagingSystem.ZalroniaMessaging)
                {
                    if (myJob.MaterialJobItems.Any(a => !a.Deleted && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId != null))
                    {
                        ExternalMQConcreteHelper.SendReOrder(null, jobId, user, dc, mc);
                    }
                    else
                    {
                        ExternalMQMaterialJobHelper.SendReOrder(jobId, user, dc, mc);
                    }
                }
                else if (MessageSystemEnum == MessagingSystem.Mobile)
                {
                    ExchangeItem item = CreateHeaderSection(jobId, TableName_matjob, DataType.Normal);

                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketno", Value = myJob.TicketNo.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "sortorder", Value = myJob.VehicleScheduleOrder.ToString() });

                    SaveToQue(TargetType.Mobile, item, myJob.TicketNo.ToString(), user, dc);
                }
            }
        }

        /// <summary>
        /// Uses the same status mapping as SendJob, and a deleted job also turns the record into a
        /// Delete. Any other status still queues a record, just without a status field.
        /// </summary>
        public static void SendUpdateStatus(long jobId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            MaterialJob myJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);

            if (myJob != null)
            {
                MessagingSystem messageSystem = GetMessagingSystem(myJob);

                if (messageSystem == Core.MessagingSystem.ZalroniaMessaging)
                {
                    if (myJob.MaterialJobItems.Any(a => !a.Deleted && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId != null))
                    {
                        ExternalMQConcreteHelper.SendUpdateStatus(null, jobId, user, dc, mc);
                    }
                    else
                    {
                       ExternalMQMaterialJobHelper.SendUpdateStatus(jobId, user, dc, mc);
                    }
                }
                else if (messageSystem == MessagingSystem.Mobile)
                {
                    ExchangeItem item = CreateHeaderSection(jobId, TableName_matjob, DataType.Normal);

                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketno", Value = myJob.TicketNo.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "hostsystemid", Value = myJob.Id.ToString() });

                    switch ((JobStatusType)myJob.Status)
                    {
                        case JobStatusType.Booked:
                        case JobStatusType.Pending:
                            item.Items.Add(new ExchangeRecordItem() { Name = "status", Value = MobileMaterialOrderJobStatusTypes.New.ToString("d") });

                            break;

                        case JobStatusType.Complete:
                            item.Items.Add(new ExchangeRecordItem() { Name = "status", Value = MobileMaterialOrderJobStatusTypes.Complete.ToString("d") });
                            break;

                        case JobStatusType.Deleted:
                            item.Type = DataType.Delete;
                            item.Items.Add(new ExchangeRecordItem() { Name = "status", Value = MobileMaterialOrderJobStatusTypes.Deleted.ToString("d") });
                            break;
                    }

                    SaveToQue(TargetType.Mobile, item, myJob.TicketNo.ToString(), user, dc);
                }
            }
        }

        /// <summary>
        /// The MQ path reuses the de-assign calls. On Mobile, the header is created as a Delete
        /// record from the start and carries the deleted status code.
        /// </summary>
        public static void SendDelete(long jobId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            MaterialJob myJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);

            if (myJob != null)
            {
                var MessageSystemEnum = GetMessagingSystem(myJob);

                if (MessageSystemEnum == MessagingSystem.ZalroniaMessaging)
                {
                    if (myJob.MaterialJobItems.Any(a => !a.Deleted && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId != null))
                    {
                        ExternalMQConcreteHelper.SendDeAssign(null, jobId, user, dc, mc);
                    }
                    else
                    {
                        ExternalMQMaterialJobHelper.SendDeAssign(jobId, user, dc, mc);
                    }
                }
                else if (MessageSystemEnum == MessagingSystem.Mobile)
                {

                    ExchangeItem item = CreateHeaderSection(jobId, TableName_matjob, DataType.Delete);

                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketno", Value = myJob.TicketNo.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "status", Value = MobileMaterialOrderJobStatusTypes.Deleted.ToString("d") });
                    item.Items.Add(new ExchangeRecordItem() { Name = "hostsystemid", Value = myJob.Id.ToString() });

                    SaveToQue(TargetType.Mobile, item, myJob.TicketNo.ToString(), user, dc);
                }
            }
        }

        /// <summary>
        /// Outbound jobs collect from the outlet, so its code and name go into the collect fields;
        /// any other direction puts them into the delivery fields. Without an outlet, only the
        /// ticket number and host id are queued.
        /// </summary>
        public static void SendOutletChange(long jobId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            MaterialJob myJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);

            if (myJob != null)
            {
                var MessageSystemEnum = GetMessagingSystem(myJob);

                if (MessageSystemEnum == MessagingSystem.ZalroniaMessaging)
                {
                    if (myJob.MaterialJobItems.Any(a => !a.Deleted && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId != null))
                    {
                        ExternalMQConcreteHelper.SendOutletChange(null, jobId, user, dc, mc);
                    }
                    else
                    {
                        ExternalMQMaterialJobHelper.SendOutletChange(jobId, user, dc, mc);
                    }
                  
                }
                else if (MessageSystemEnum == MessagingSystem.Mobile)
                {
                    ExchangeItem item = CreateHeaderSection(jobId, TableName_matjob, DataType.Normal);

                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketno", Value = myJob.TicketNo.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "hostsystemid", Value = myJob.Id.ToString() });

                    if (myJob.Outlet != null)
                    {
                        if (myJob.TrafficDirection == Zalronia.Core.External.TrafficDirection.Outbound)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromcode", Value = myJob.Outlet.Code });
                            item.Items.Add(new ExchangeRecordItem() { Name = "collectfromname", Value = myJob.Outlet.Name });
                        }
                        else
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "delivertocode", Value = myJob.Outlet.Code });
                            item.Items.Add(new ExchangeRecordItem() { Name = "delivertoname", Value = myJob.Outlet.Name });
                            item.Items.Add(new ExchangeRecordItem() { Name = "deliverinvoicename", Value = myJob.Outlet.InvoiceName });
                        }

                        item.Items.Add(new ExchangeRecordItem() { Name = "ticketoutletcode", Value = myJob.Outlet.Code });
                        item.Items.Add(new ExchangeRecordItem() { Name = "ticketoutletname", Value = myJob.Outlet.Name });

                    }
                    SaveToQue(TargetType.Mobile, item, myJob.TicketNo.ToString(), user, dc);
                }
            }
        }

        /// <summary>
        /// Sends the weighbridge weights for one item. Nothing happens unless both weighbridge
        /// objects and a linked material job item exist and that item is not rebate hidden. MatJob
        /// must be non-null. Every channel other than ZalroniaMessaging, None included, builds a
        /// Mobile update record.
        /// </summary>
        public static void SendWeighbridgeData(MaterialJob MatJob, WeighbridgeJob wbJob, WeighbridgeJobItem wbJobItem, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            if (wbJob != null && wbJobItem != null && wbJobItem.MaterialJobItem != null && !wbJobItem.MaterialJobItem.RebateHidden)
            {
                MessagingSystem messageSystem = GetMessagingSystem(MatJob);

                if (messageSystem == MessagingSystem.ZalroniaMessaging)
                {
                    // The concrete check runs on the weighbridge item's MaterialJobItems
                    // collection, not on the job's item list.
                    if (wbJobItem.MaterialJobItems.Any(a => !a.Deleted && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId != null))
                    {
                        // DO Nothing - this updates and will update the math.
                    }
                    else
                    {
                        ExternalMQMaterialJobHelper.SendWeighbridgeData(MatJob, wbJobItem, user, dc, mc);
                    }
                   
                }
                else
                {
                    // An Update record keyed by the material job item id, the same id SendJobItem
                    // used for this item.
                    ExchangeItem item = CreateHeaderSection(wbJobItem.MaterialJobItem.Id, TableName_matjobitem, DataType.Update);

                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketno", Value = wbJobItem.MaterialJobItem.MaterialJob.TicketNo.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "product", Value = wbJobItem.MaterialJobItem.Product.Code });
                    item.Items.Add(new ExchangeRecordItem() { Name = "unit", Value = wbJobItem.MaterialJobItem.UnitOfSale.Code });
                    item.Items.Add(new ExchangeRecordItem() { Name = "hostsystemid", Value = wbJobItem.MaterialJobItem.Id.ToString() });

                    if (wbJobItem.MaterialJobItem.WeighbridgeJobItem != null && wbJobItem.MaterialJobItem.WeighbridgeJobItem.EWCCode != null)
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "ewccode", Value = wbJobItem.MaterialJobItem.WeighbridgeJobItem.EWCCode.Code });
                        item.Items.Add(new ExchangeRecordItem() { Name = "ewcdescription", Value = wbJobItem.MaterialJobItem.WeighbridgeJobItem.EWCCode.Description });
                    }

                    // Outbound weights fill the collect fields and anything else fills the deliver
                    // fields. Both branches also send the generic gross and nett weight fields.
                    // The quantity falls back to the item's ordered Qty when the weighbridge item
                    // has no QtyUnits.
                    if (wbJobItem.MaterialJobItem.MaterialJob.TrafficDirection == TrafficDirection.Outbound)
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "collectionweightnoted", Value = "1" });
                        item.Items.Add(new ExchangeRecordItem() { Name = "collectgrossweight", Value = wbJobItem.GrossWeight.ToString() });

                        if (wbJobItem.GrossWeightDateTime != null)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "collectgrossweightdate", Value = wbJobItem.GrossWeightDateTime.Value.ToString(DATE_FORMAT) });
                            item.Items.Add(new ExchangeRecordItem() { Name = "collectgrossweighttime", Value = wbJobItem.GrossWeightDateTime.Value.ToString(TIME_FORMAT) });
                        }

                        item.Items.Add(new ExchangeRecordItem() { Name = "collecttareweight", Value = wbJobItem.TareWeight.ToString() });

                        if (wbJobItem.TareWeightDateTime != null)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "collecttareweightdate", Value = wbJobItem.TareWeightDateTime.Value.ToString(DATE_FORMAT) });
                            item.Items.Add(new ExchangeRecordItem() { Name = "collecttareweighttime", Value = wbJobItem.TareWeightDateTime.Value.ToString(TIME_FORMAT) });
                        }

                        item.Items.Add(new ExchangeRecordItem() { Name = "collectnettweight", Value = wbJobItem.NettWeight.ToString() });
                        item.Items.Add(new ExchangeRecordItem() { Name = "collectqty", Value = (wbJobItem.QtyUnits == null ? wbJobItem.MaterialJobItem.Qty.ToString() : wbJobItem.QtyUnits.ToString()) });


                        item.Items.Add(new ExchangeRecordItem() { Name = "grossweight", Value = wbJobItem.GrossWeight.ToString() });

                        if (wbJobItem.GrossWeightDateTime != null)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "grossweightdate", Value = wbJobItem.GrossWeightDateTime.Value.ToString(DATE_FORMAT) });
                            item.Items.Add(new ExchangeRecordItem() { Name = "grossweighttime", Value = wbJobItem.GrossWeightDateTime.Value.ToString(TIME_FORMAT) });
                        }

                        item.Items.Add(new ExchangeRecordItem() { Name = "nettweight", Value = wbJobItem.NettWeight.ToString() });
                    }
                    else
                    {
                        item.Items.Add(new ExchangeRecordItem() { Name = "deliverweightnoted", Value = "1" });
                        item.Items.Add(new ExchangeRecordItem() { Name = "delivergrossweight", Value = wbJobItem.GrossWeight.ToString() });

                        if (wbJobItem.GrossWeightDateTime != null)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "delivergrossweightdate", Value = wbJobItem.GrossWeightDateTime.Value.ToString(DATE_FORMAT) });
                            item.Items.Add(new ExchangeRecordItem() { Name = "delivergrossweighttime", Value = wbJobItem.GrossWeightDateTime.Value.ToString(TIME_FORMAT) });
                        }

                        item.Items.Add(new ExchangeRecordItem() { Name = "delivernettweight", Value = wbJobItem.NettWeight.ToString() });
                        item.Items.Add(new ExchangeRecordItem() { Name = "deliverqty", Value = (wbJobItem.QtyUnits == null ? wbJobItem.MaterialJobItem.Qty.ToString() : wbJobItem.QtyUnits.ToString()) });


                        item.Items.Add(new ExchangeRecordItem() { Name = "deliverytareweight", Value = wbJobItem.TareWeight.ToString() });

                        if (wbJobItem.TareWeightDateTime != null)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "deliverytareweightdate", Value = wbJobItem.TareWeightDateTime.Value.ToString(DATE_FORMAT) });
                            item.Items.Add(new ExchangeRecordItem() { Name = "deliverytareweighttime", Value = wbJobItem.TareWeightDateTime.Value.ToString(TIME_FORMAT) });
                        }

                        item.Items.Add(new ExchangeRecordItem() { Name = "grossweight", Value = wbJobItem.GrossWeight.ToString() });

                        if (wbJobItem.GrossWeightDateTime != null)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "grossweightdate", Value = wbJobItem.GrossWeightDateTime.Value.ToString(DATE_FORMAT) });
                            item.Items.Add(new ExchangeRecordItem() { Name = "grossweighttime", Value = wbJobItem.GrossWeightDateTime.Value.ToString(TIME_FORMAT) });
                        }

                        item.Items.Add(new ExchangeRecordItem() { Name = "nettweight", Value = wbJobItem.NettWeight.ToString() });
                    }

                    // The money fields come from the weighbridge item's totals and replace the
                    // item values SendJobItem sent.
                    item.Items.Add(new ExchangeRecordItem() { Name = "nett", Value = wbJobItem.NettTotal.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "vat", Value = wbJobItem.VatTotal.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "total", Value = wbJobItem.Total.ToString() });

                    SaveToQue(TargetType.Mobile, item, wbJobItem.MaterialJobItem.MaterialJob.TicketNo.ToString(), user, dc);
                }
            }
        }

        /// <summary>
        /// Unlike the other Mobile sends, which require exactly Mobile, any messaging system other
        /// than ZalroniaMessaging and None builds this record. Field names here are capitalised
        /// (TicketNo, HostSystemID), while the other records use lower case.
        /// </summary>
        public static void SendWeighbridgeComplete(WeighbridgeJob job, MaterialJob MatJob, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            if (job != null)
            {
                if (MatJob != null)
                {
                    MessagingSystem messageSystem = GetMessagingSystem(MatJob);

                    if (messageSystem == MessagingSystem.ZalroniaMessaging)
                    {
                        ExternalMQMaterialJobHelper.SendWeighbridgeComplete(MatJob, job, user, dc, mc);
                    }
                    else if (messageSystem != MessagingSystem.None)
                    {
                        // An Update record on the job header, keyed by the material job id.
                        ExchangeItem item = CreateHeaderSection(MatJob.Id, TableName_matjob, DataType.Update);

                        item.Items.Add(new ExchangeRecordItem() { Name = "TicketNo", Value = MatJob.TicketNo.ToString() });
                        item.Items.Add(new ExchangeRecordItem() { Name = "HostSystemID", Value = MatJob.Id.ToString() });

                        if (MatJob.TrafficDirection == TrafficDirection.Outbound)
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "WeighBridgeOnCollectComplete", Value = "1" });
                        }
                        else
                        {
                            item.Items.Add(new ExchangeRecordItem() { Name = "WeighbridgeOnDeliverComplete", Value = "1" });
                        }

                        // {0:C} follows the current culture. Only the pound sign is stripped and
                        // group separators stay, so under a UK culture 1234.5 becomes "1,234.50".
                        // Under a culture with a different currency symbol, nothing is stripped.
                        item.Items.Add(new ExchangeRecordItem() { Name = "nett", Value = string.Format("{0:C}", job.PaymentNett).Replace("£", "") });
                        item.Items.Add(new ExchangeRecordItem() { Name = "total", Value = string.Format("{0:C}", job.PaymentTotal).Replace("£", "") });
                        item.Items.Add(new ExchangeRecordItem() { Name = "vatamt", Value = string.Format("{0:C}", job.PaymentVatt).Replace("£", "") });

                        // Uses the weighbridge job's haulier, not the hauliers reached through the
                        // material job's items.
                        SetHaulierName(item, job, dc);

                        SaveToQue(TargetType.Mobile, item, MatJob.TicketNo.ToString(), user, dc);
                    }
                }
            }
        }



        /// <summary>
        /// Get a Material Job export message and apply the date to the material job dependant on the header type
        /// </summary>
        /// <param name="msgId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void UpdateJob(long msgId, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            // Starts true, and only the job-item branch sets it to false. Unknown tables, missing
            // jobs and jobs rejected by the status checks are therefore still stamped Applied.
            bool processed = true;
            string invoiceMaterialTicketNo = "";
            // When this setting is on, messages also update jobs that are already Complete or
            // Cancelled, and the ticket may be auto-completed afterwards.
            bool autoComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbautocompletematerialticket", dc), false);

            ExternalMsg msg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();

            if (msg != null)
            {
                switch (msg.Table.ToLower())
                {
                    case TableName_matjob:

                        // The key match is case-sensitive. The job is found by a ticket number
                        // equal to the message identifier, and narrowed to the sent host id when
                        // the message carries one.
                        ExternalMsgItem jobIdProp = msg.ExternalMsgItems.FirstOrDefault(m => m.Key == "HostSystemID");

                        IQueryable<MaterialJob> initialJobQuery = dc.MaterialJobs.Where(a => a.Deleted == false && a.TicketNo == msg.Identifier);

                        if (jobIdProp != null) initialJobQuery = initialJobQuery.Where(j => j.Id == Convert.ToInt64(jobIdProp.Value));

                        MaterialJob existingJob = initialJobQuery.FirstOrDefault();

                        // && binds tighter than ||, so this reads: the job is found, and it is
                        // neither Complete nor Cancelled or autoComplete is on, and its handheld
                        // status is unset or not Complete (6). A Complete job is skipped when
                        // autoComplete is off; with autoComplete on and StatusMobile 4, it is
                        // updated.
                        if (existingJob != null && (existingJob.Status != (int)JobStatusType.Complete && existingJob.Status != (int)JobStatusType.Cancelled || autoComplete) && ((existingJob.StatusMobile == null || existingJob.StatusMobile != (int)MaterialHandHeldStatuses.Complete)))
                        {
                            UpdateMaterialOrderFromExternal(msgId, user, dc, dcImage, existingJob, msg);

                            invoiceMaterialTicketNo = existingJob.TicketNo;

                            // The alert runs after the message has been applied to the job, so it
                            // sees the WaitingTime value just received.
                            if (ParseHelper.ParseBool(SettingsHelper.LoadSetting("materialmobilewaitingtimeenabled", dc)))
                            {
                                SendMobileWaitingTimeAlert(existingJob, dc);
                            }

                            // Logs that data was re-applied to a finished ticket, which can only
                            // happen here when autoComplete is on.
                            if ((existingJob.Status == (int)JobStatusType.Complete || existingJob.Status == (int)JobStatusType.Cancelled) && autoComplete)
                            {
                                LoggedDataHelper.Log(LogAction.Added, string.Format("{0} material ticket has had its data added again when status {1}", existingJob.TicketNo, existingJob.Status), existingJob.MaterialOrder.AccountId, existingJob.MaterialOrder.AddressId, existingJob.Id.ToString(), LogType.MaterialJob, dc, true);
                            }
                        }

                        break;

                    case TableName_matjobitem:

                        ExternalMsgItem hostSystemIdMsgItem = msg.ExternalMsgItems.Where(mi => mi.Key == "HostSystemID").FirstOrDefault();

                        // A missing or empty HostSystemID marks the message failed. Because
                        // processed becomes false, this method neither stamps Applied nor calls
                        // SubmitChanges, so the failure details are saved only if the context is
                        // submitted elsewhere.
                        if (hostSystemIdMsgItem == null)
                        {
                            msg.FailedReason = string.Format("Failed to find jobItem for msgId = {0} where hosted system id is empty", msgId);
                            msg.Failed = DateTime.Now;
                            LogHelper.LogErrorTo4Net(msg.FailedReason);
                            processed = false;
                            break;
                        }

                        if (string.IsNullOrEmpty(hostSystemIdMsgItem.Value))
                        {
                            msg.FailedReason = string.Format("Failed to find jobItem for msgId = {0} where hosted system id {1}", msgId, hostSystemIdMsgItem.Value);
                            msg.Failed = DateTime.Now;
                            LogHelper.LogErrorTo4Net(msg.FailedReason);
                            processed = false;
                            break;
                        }

                        MaterialJobItem existingJobItem = dc.MaterialJobItems.Where(a => a.Deleted == false && a.Id == Convert.ToInt64(hostSystemIdMsgItem.Value)).FirstOrDefault();

                        if (existingJobItem != null)
                        {
                            // Unlike the job branch, this one requires StatusMobile to be set. An
                            // item message for a job with no handheld status yet is not applied,
                            // but the message is still marked Applied.
                            if ((existingJobItem.MaterialJob.Status != (int)JobStatusType.Complete && existingJobItem.MaterialJob.Status != (int)JobStatusType.Cancelled || autoComplete) && (existingJobItem.MaterialJob.StatusMobile != null && existingJobItem.MaterialJob.StatusMobile != (int)MaterialHandHeldStatuses.Complete))
                            {
                                UpdateMaterialOrderItemFromExternal(msgId, user, dc, existingJobItem, msg);

                                invoiceMaterialTicketNo = existingJobItem.MaterialJob.TicketNo;

                                if ((existingJobItem.MaterialJob.Status == (int)JobStatusType.Complete || existingJobItem.MaterialJob.Status == (int)JobStatusType.Cancelled) && autoComplete)
                                {
                                    LoggedDataHelper.Log(LogAction.Added, string.Format("{0} material ticket has had its item data added again when status {1}", existingJobItem.MaterialJob.TicketNo, existingJobItem.MaterialJob.Status), existingJobItem.MaterialJob.MaterialOrder.AccountId, existingJobItem.MaterialJob.MaterialOrder.AddressId, existingJobItem.MaterialJob.Id.ToString(), LogType.MaterialJob, dc, true);
                                }
                            }
                        }
                        else
                        {
                            msg.FailedReason = string.Format("Failed to find jobItem for msgId = {0} where hosted system id {1}", msgId, hostSystemIdMsgItem.Value);
                            msg.Failed = DateTime.Now;
                            LogHelper.LogErrorTo4Net(msg.FailedReason);
                            processed = false;
                        }

                        break;

                    default:
                        break;
                }


                // Applied is stamped, and all pending changes from the update are saved together
                // here.
                if (processed)
                {
                    msg.Applied = DateTime.Now;
                    dc.SubmitChanges();

                    // Auto-completion needs both settings, wbautocompletematerialticket (off by
                    // default) and externalmaterialinboundautocomplete (on by default), plus a
                    // ticket number set by one of the branches above.
                    if (autoComplete && !string.IsNullOrEmpty(invoiceMaterialTicketNo) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("externalmaterialinboundautocomplete", dc), true))
                    {
                        AutoCompleteSecondaryCompleteTransaction(invoiceMaterialTicketNo, user, dc, dcImage);
                    }
                }
            }
        }


        /// <summary>
        /// Completes the ticket only when it is Complete or MobileComplete, a matching material
        /// ticket transaction exists, and none of that transaction's non-deleted items is invoiced.
        /// The else branch also runs when no transaction matches, and writes the same not-completed
        /// log entry.
        /// </summary>
        public static void AutoCompleteSecondaryCompleteTransaction(string ticketNo, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            MaterialJob matJob = dc.MaterialJobs.FirstOrDefault(a => a.Deleted == false && a.TicketNo == ticketNo);

            if (matJob != null && (matJob.Status == (int)JobStatusType.Complete || matJob.Status == (int)JobStatusType.MobileComplete))
            {
                Transaction transaction = dc.Transactions.FirstOrDefault(a => a.Deleted == false && a.EventTypeId == (int)Core.Transaction.EventType.MaterialTicket && a.TicketNo == ticketNo && a.MaterialTicketId == matJob.Id);

                if (transaction != null && !transaction.TransactionItems.Any(a => !a.Deleted && a.InvoiceId != null))
                {
                    MaterialJobHelper.Complete(matJob.Id, user, false, true, null, dc, dcImage);

                    LoggedDataHelper.Log(LogAction.Completed, string.Format("{0} material ticket has been auto completed", matJob.TicketNo), matJob.MaterialOrder.AccountId, matJob.MaterialOrder.AddressId, matJob.Id.ToString(), LogType.MaterialJob, dc, true);
                }
                else
                {
                    LoggedDataHelper.Log(LogAction.Completed, string.Format("{0} material ticket job has not been auto completed as it has invoiced transactions", matJob.TicketNo), matJob.MaterialOrder.AccountId, matJob.MaterialOrder.AddressId, matJob.Id.ToString(), LogType.MaterialJob, dc, true);
                }
            }
        }

        /// <summary>
        /// Applies a job-level message from the handheld. Each non-deleted item is handled by its
        /// lower-cased key, in message order, and keys with no case are ignored. Most changes are
        /// saved later by UpdateJob; mobilereceived and handheldstatus submit straight away.
        /// </summary>
        private static void UpdateMaterialOrderFromExternal(long msgId, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage, MaterialJob Job, ExternalMsg Msg)
        {
            bool wasFromHandHeldDevice = false;

            // Read before the loop so that the handheldcalc totals below follow it whatever order
            // the items arrive in. Convert.ToBoolean accepts only "True" or "False" in any case,
            // so a value of "1" throws FormatException.
            ExternalMsgItem handHeldCalcPrice = Msg.ExternalMsgItems.FirstOrDefault(a => a.Key.ToLower() == "handheldcalcprices");


            if (handHeldCalcPrice != null)
            {
                if (!string.IsNullOrEmpty(handHeldCalcPrice.Value))
                {
                    wasFromHandHeldDevice = Convert.ToBoolean(handHeldCalcPrice.Value);
                }
            }

            // An exact-case DriverName lookup, used only to attribute the status log entry.
            string driverName = Msg.ExternalMsgItems.Where(m => m.Key == "DriverName")
                                                    .Select(m => m.Value)
                                                    .FirstOrDefault();


            foreach (var item in Msg.ExternalMsgItems.Where(a => !a.Deleted))
            {
                switch (item.Key.ToLower())
                {
                    case "driveractual":
                        Job.DriverHandheldActual = item.Value;
                        break;

                    case "mobilereceived":

                        Job.MobileReceived = Convert.ToBoolean(item.Value);
                        dc.SubmitChanges();

                        break;

                    case "handheldstatus":
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            MaterialHandHeldStatuses status;
                            try
                            {
                                // Accepts a member name or a number. Any parse failure becomes
                                // Unknown (-99), which is still stored in StatusMobile.
                                status = (MaterialHandHeldStatuses)System.Enum.Parse(typeof(MaterialHandHeldStatuses), item.Value);
                            }
                            catch
                            {
                                status = MaterialHandHeldStatuses.Unknown;
                            }

                            Job.StatusMobile = Convert.ToInt32(status.ToString("d"));

                            // Status is left alone once the job is Complete, but the handheld
                            // status is still recorded.
                            if (Job.Status != (int)JobStatusType.Complete)
                            {
                                // New maps to Booked. Either on-site status maps to Collecting,
                                // and either on-route status maps to Delivering and also sends the
                                // on-route email. Cancelled maps to OnHold and Complete maps to
                                // MobileComplete. OnHold, Deleted, Unknown and NotUsed leave
                                // Status unchanged.
                                switch (status)
                                {
                                    case MaterialHandHeldStatuses.New:
                                        Job.Status = (int)JobStatusType.Booked;
                                        break;

                                    case MaterialHandHeldStatuses.OnCollectSite:
                                    case MaterialHandHeldStatuses.OnDeliverSite:
                                        Job.Status = (int)JobStatusType.Collecting;
                                        break;

                                    case MaterialHandHeldStatuses.OnRouteToCollect:
                                    case MaterialHandHeldStatuses.OnRouteToDeliver:
                                        Job.Status = (int)JobStatusType.Delivering;

                                        MaterialJobHelper.SendJobHandheldOnRouteEmail(Job, dc);

                                        break;

                                    case MaterialHandHeldStatuses.Cancelled:
                                        Job.Status = (int)JobStatusType.OnHold;
                                        break;

                                    case MaterialHandHeldStatuses.Complete:
                                        // originalStatus lets a repeated Complete skip the
                                        // notifications: if the job is already MobileComplete,
                                        // nothing is sent again. The tracking update, by contrast,
                                        // is sent every time for a tracked vehicle.
                                        int? originalStatus = Job.Status;
                                        Job.Status = (int)JobStatusType.MobileComplete;

                                        // Sent when fleet tracking is requested
                                        if (Job.VehicleSchedule != null && Job.VehicleSchedule.Vehicle != null)
                                        {
                                            if (Job.VehicleSchedule.Vehicle.IsTracking)
                                            {
                                                ExternalTrackingHelper.SendUpdateStatus(Job.Id, user, dc);
                                            }
                                        }

                                        if (originalStatus != Job.Status)
                                        {
                                            MaterialJobCompletedSendNotifications(user, dc, dcImage, Job);
                                        }

                                        break;
                                }
                            }

                            // Saved here, mid-loop, so the status change and its log entry are
                            // written before any later keys are processed.
                            dc.SubmitChanges();
                            LoggedDataHelper.Log(LogAction.Updated, "Material Job TicketNo " + Job.TicketNo + " status updated to " + status.ToString() + " Via Mobile", Job.MaterialOrder.AccountId, Job.MaterialOrder.AddressId, Job.Id.ToString(), LogType.MaterialJob, driverName, dc, true);
                        }

                        break;

                    case "cancelledreason":
                        // Keeps both the matched cancellation type id and the raw reason text.
                        Job.MobileCancellationTypeId = CancellationTypeHelper.GetCancellationIdFromString(item.Value, dc);
                        Job.CancelledMobileReason = item.Value;
                        break;

                    case "amtcash":

                        // A mobile payment is recorded once, only while PaymentMobileTotal is
                        // null, the value is positive and the order has an account. If one message
                        // carries both amtcash and amtcheque, whichever comes first wins. A
                        // non-numeric value throws in Convert.ToDecimal.
                        if (Job.PaymentMobileTotal == null)
                        {
                            if (!string.IsNullOrEmpty(item.Value) && Job.MaterialOrder.AccountId != null && Convert.ToDecimal(item.Value) > 0)
                            {
                                Job.PaymentMobileType = (int)Zalronia.Core.PaymentMethodType.Cash;
                                Job.PaymentMobileTotal = Convert.ToDecimal(item.Value);

                                // Creates the payment, links it to this material job and writes a
                                // ledger payment activity, in that order, since the later two
                                // calls use the new payment's id.
                                Zalronia.DataBase.Payment myPayment = PaymentHelper.CreateBasePayment((long)Job.MaterialOrder.AccountId, "cash", item.Value, "W5 DataExchange", DateTime.Now.ToString(), "", "W5 DataExchange", false, "", dc);

                                PaymentHelper.AssociatePaymentToJob(false, Job.Id, myPayment.Id, Zalronia.Core.OperationJobType.Material, dc);

                                LedgerHelper.InsertActivity(Zalronia.Core.LedgerActType.Payment, myPayment.Date, null, myPayment.Id, myPayment.AccountId, myPayment.Value, "", myPayment.Reference, null, "W5 DataExchange", dc);
                            }
                        }

                        break;

                    // Cheque payments follow the same once-only rule and the same three steps as
                    // cash.
                    case "amtcheque":

                        if (Job.PaymentMobileTotal == null)
                        {
                            if (!string.IsNullOrEmpty(item.Value) && Job.MaterialOrder.AccountId != null && Convert.ToDecimal(item.Value) > 0)
                            {
                                Job.PaymentMobileType = (int)Zalronia.Core.PaymentMethodType.Cheque;
                                Job.PaymentMobileTotal = Convert.ToDecimal(item.Value);

                                Zalronia.DataBase.Payment myPayment = PaymentHelper.CreateBasePayment((long)Job.MaterialOrder.AccountId, "cheque", item.Value, "W5 DataExchange", DateTime.Now.ToString(), "", "W5 DataExchange", false, "", dc);

                                PaymentHelper.AssociatePaymentToJob(false, Job.Id, myPayment.Id, Zalronia.Core.OperationJobType.Material, dc);

                                LedgerHelper.InsertActivity(Zalronia.Core.LedgerActType.Payment, myPayment.Date, null, myPayment.Id, myPayment.AccountId, myPayment.Value, "", myPayment.Reference, null, "W5 DataExchange", dc);
                            }
                        }
                        break;

                    case "collectiondone":
                        break;

                    case "collectionimage1":

                        if (item.ImageData != null)
                        {
                            // Images are stored under the message key. An image already stored
                            // under that key for the job is not added again, so a resent message
                            // does not duplicate it.
                            if (!ImageHelper.DoesExist(item.Key, Job.Id, Core.StoreType.Material, dcImage))
                            {
                                ImageHelper.AddImage(item.Key, "Collect Image 1", Job.Id, null, item.ImageData, Core.StoreType.Material, user, dc, dcImage);
                            }
                        }
                        break;

                    case "collectionimage2":

                        if (item.ImageData != null)
                        {
                            if (!ImageHelper.DoesExist(item.Key, Job.Id, Core.StoreType.Material, dcImage))
                            {
                                ImageHelper.AddImage(item.Key, "Collect Image 2", Job.Id, null, item.ImageData, Core.StoreType.Material, user, dc, dcImage);
                            }
                        }
                        break;

                    // Signatures are assigned straight from ImageData, so a signature key that
                    // arrives with no image sets the stored signature to null.
                    case "driversignatureoncollect":
                        Job.FromEmployeeSignature = item.ImageData;
                        break;

                    case "collectsignature":
                        Job.FromOtherSignature = item.ImageData;
                        break;

                    case "driversignatureondeliver":
                        Job.ToEmployeeSignature = item.ImageData;
                        break;

                    case "deliversignature":
                        Job.ToOtherSignature = item.ImageData;
                        break;

                    case "collectname":
                        Job.FromOtherSignatureSignedBy = item.Value;
                        // Setting the collection signer also checks for the no-one-on-site phrase;
                        // delivername does the same for the delivery signer.
                        SendNoOneOnSiteEmailAsRequired(user, dc, dcImage, Job, Job.FromOtherSignatureSignedBy);
                        break;

                    case "customerorderref":
                        break;

                    case "collectnotes":
                        Job.MobileCollectionNotes = item.Value;
                        break;

                    case "delivernotes":
                        Job.MobileDeliveryNotes = item.Value;
                        break;

                    case "delivername":
                        Job.ToOtherSignatureSignedBy = item.Value;
                        SendNoOneOnSiteEmailAsRequired(user, dc, dcImage, Job, Job.ToOtherSignatureSignedBy);
                        break;

                    case "deliveryimage1":

                        if (item.ImageData != null)
                        {
                            if (!ImageHelper.DoesExist(item.Key, Job.Id, Core.StoreType.Material, dcImage))
                            {
                                ImageHelper.AddImage(item.Key, "Delivery Image 1", Job.Id, null, item.ImageData, Core.StoreType.Material, user, dc, dcImage);
                            }
                        }
                        break;

                    case "deliveryimage2":

                        if (item.ImageData != null)
                        {
                            if (!ImageHelper.DoesExist(item.Key, Job.Id, Core.StoreType.Material, dcImage))
                            {
                                ImageHelper.AddImage(item.Key, "Delivery Image 2", Job.Id, null, item.ImageData, Core.StoreType.Material, user, dc, dcImage);
                            }
                        }
                        break;

                    case "driverfeedback":
                        Job.DriverFeedback = item.Value;
                        break;

                    case "drivername":
                        // Sets both the driver and the handheld actual driver. When driveractual
                        // also appears, whichever comes later in the message decides the actual
                        // driver.
                        Job.Driver = item.Value;
                        Job.DriverHandheldActual = item.Value;
                        break;

                    case "gpslat":

                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            // The coordinates are copied onto the order as well. Parsing follows
                            // the server culture, so the decimal separator in the message must
                            // match it.
                            Job.Latitude = Convert.ToDecimal(item.Value);
                            if (Job.MaterialOrder != null)
                            {
                                Job.MaterialOrder.Latitude = Convert.ToDecimal(item.Value);
                            }
                        }
                        break;

                    case "gpslong":

                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            Job.Longitude = Convert.ToDecimal(item.Value);
                            if (Job.MaterialOrder != null)
                            {
                                Job.MaterialOrder.Longitude = Convert.ToDecimal(item.Value);
                            }
                        }
                        break;

                    case "parkingticket":
                        Job.ParkingTicket = item.Value;
                        break;

                    case "parkingticketvalue":
                        Job.ParkingTicketValue = item.Value;
                        break;

                    case "timecancelled":
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            // Timestamps are parsed with the server culture, and empty values
                            // leave the existing time untouched; the same applies to every time
                            // key below.
                            Job.CancelledMobileTime = Convert.ToDateTime(item.Value);
                        }
                        break;

                    case "timejobselect":
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            Job.TimeJobSelected = Convert.ToDateTime(item.Value);
                        }
                        break;

                    case "timeonroutetocollect":
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            Job.TimeOnRouteToCollect = Convert.ToDateTime(item.Value);
                        }
                        break;

                    case "timeoncollectsite":
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            Job.TimeOnCollectSite = Convert.ToDateTime(item.Value);
                        }
                        break;

                    case "timeonroutetodeliver":
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            Job.TimeOnRouteToDeliver = Convert.ToDateTime(item.Value);
                        }
                        break;

                    case "timeondeliversite":
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            Job.TimeOnDeliverSite = Convert.ToDateTime(item.Value);
                        }
                        break;

                    case "timedelivered":
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            Job.TimeDelivered = Convert.ToDateTime(item.Value);
                        }
                        break;

                    case "timecomplete":
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            Job.TimeComplete = Convert.ToDateTime(item.Value);
                        }
                        break;


                    case "collectreference":
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            // References are added only when the job has no live collection
                            // references yet, so a resent message does not duplicate them. "A|B"
                            // adds two rows, and "A||B" also adds a row with an empty value.
                            if (!Job.JobAssociatedTicketNos.Any(a => a.Deleted == false && a.Location == false))
                            {
                                string[] mult = item.Value.Split('|');

                                for (int i = 0; i < mult.Length; i++)
                                {
                                    string referenceValue = mult[i];

                                    Job.JobAssociatedTicketNos.Add(new JobAssociatedTicketNo() { Location = false, Created = DateTime.Now, CreatedBy = "Handheld", Value = referenceValue });
                                }
                            }
                        }
                        break;

                    case "deliverreference":
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            // Works the same as the collection case, except that Location true
                            // marks these as delivery references.
                            if (!Job.JobAssociatedTicketNos.Any(a => a.Deleted == false && a.Location == true))
                            {
                                string[] mult = item.Value.Split('|');

                                for (int i = 0; i < mult.Length; i++)
                                {
                                    string referenceValue = mult[i];

                                    Job.JobAssociatedTicketNos.Add(new JobAssociatedTicketNo() { Location = true, Created = DateTime.Now, CreatedBy = "Handheld", Value = referenceValue });
                                }
                            }
                        }
                        break;

                    case "waitingtime":
                        Job.WaitingTime = item.Value;
                        break;

                    case "waitingtimecharge":
                        Job.WaitingTimeCharge = item.Value;
                        break;

                    case "handheldcalcprices":
                        // Stores the flag read before the loop rather than parsing this item
                        // again.
                        Job.HandheldCalcPrices = wasFromHandHeldDevice;
                        break;

                    case "handheldcalcnett":
                        // The handheld totals replace the job's payment figures only when the
                        // device says it calculated the prices. For example, "True" together with
                        // a total of "12.50" sets PaymentTotal to 12.50.
                        if (wasFromHandHeldDevice)
                        {
                            Job.PaymentNett = Convert.ToDecimal(item.Value);
                        }
                        break;

                    case "handheldcalcvat":
                        if (wasFromHandHeldDevice)
                        {
                            Job.PaymentVatt = Convert.ToDecimal(item.Value);
                        }

                        break;

                    case "handheldcalctotal":
                        if (wasFromHandHeldDevice)
                        {
                            Job.PaymentTotal = Convert.ToDecimal(item.Value);
                        }

                        break;

                    default:
                        break;
                }
            }
        }



        /// <summary>
        /// Sends the no-one-on-site alert when the signer name contains that phrase, in any letter
        /// case. The email also needs the MaterialNooneonsiteTo setting, while the mobile
        /// notification is tried either way and any failure from it is swallowed.
        /// </summary>
        public static void SendNoOneOnSiteEmailAsRequired(string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage, MaterialJob Job, string SignatureName)
        {
            if (!string.IsNullOrEmpty(SignatureName))
            {
                if (SignatureName.ToLower().Contains("no one on site"))
                {
                    string noOneOnSiteTo = SettingsHelper.LoadSetting("MaterialNooneonsiteTo", dc);
                    string noOnOnSiteContents = SettingsHelper.LoadSetting("MaterialNooneonsiteContents", dc);

                    if (!string.IsNullOrEmpty(noOneOnSiteTo))
                    {
                        // The placeholders are replaced in turn, and a null replacement simply
                        // removes its placeholder. "@delivery1" does not match inside
                        // "@deliverypostcode", so the order of these replacements causes no clash.
                        noOnOnSiteContents = noOnOnSiteContents.Replace("@ticketno", Job.TicketNo.ToString());
                        noOnOnSiteContents = noOnOnSiteContents.Replace("@account", Job.MaterialOrder.Account != null ? Job.MaterialOrder.Account.Name : "");
                        noOnOnSiteContents = noOnOnSiteContents.Replace("@delivery1", Job.MaterialOrder.DeliveryAddressName);
                        noOnOnSiteContents = noOnOnSiteContents.Replace("@delivery2", Job.MaterialOrder.DeliveryAddressLine1);
                        noOnOnSiteContents = noOnOnSiteContents.Replace("@deliverypostcode", Job.MaterialOrder.DeliveryAddressPostcode);

                        MailHelper.EmailParameters myEmailParameters = new MailHelper.EmailParameters()
                        {
                            Type = Core.EmailType.NoAddress,
                            ToAddressString = noOneOnSiteTo,
                            User = user,
                            MaterialJobId = Job.Id,
                            LogMailSend = true,
                            MailMessage = new System.Net.Mail.MailMessage()
                            {
                                Subject = "No one on site ticket",
                                Body = noOnOnSiteContents,
                                Priority = System.Net.Mail.MailPriority.Normal
                            }
                        };

                        string companyCode = MaterialJobHelper.GetCompanyCodeForJob(Job, dc);

                        MailHelper.SendMail(myEmailParameters, companyCode, dc);
                    }

                    try
                    {
                        bool b = NotificationHelper.SendMobileNoOneOnSiteNotification(NotificationHelper.GetNoOneOnSiteMaterialJobData(Job), user, dc);
                    }
                    catch
                    {
                       // Trying for no reason here.. Cannot see why this would fail
                    }
                }
            }
        }

        /// <summary>
        /// Runs when a handheld Complete first moves the job to MobileComplete. The email is built
        /// only when MaterialJobHandheldCompleteEmailEnable is on, and it is handed out through
        /// RunTask. The SMS depends on textingservicesendonjobmobilecomplete.
        /// </summary>
        public static void MaterialJobCompletedSendNotifications(string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage, MaterialJob Job)
        {
            //texting:

            string textingIncludeMobileComplete = SettingsHelper.LoadSetting("textingservicesendonjobmobilecomplete", dc);

            //email:

            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MaterialJobHandheldCompleteEmailEnable", dc), false))
            {
                        // The args carry the status and the job id from the start. The subject,
                        // body and addresses are filled next, and the data contexts and SendEmail
                        // only when the event is about to be raised.
                        ExternalEventArgs e = new ExternalEventArgs();
                        e.EmailJobStatusType = JobStatusType.MobileComplete;
                        e.JobId = Job.Id;

                        // Blank settings fall back to a built-in subject and body, and the
                        // placeholders in both are then replaced from the job.
                        string emailSubject = SettingsHelper.LoadSetting("MaterialMobileCompleteEmailSubject", dc);
                        string emailContent = SettingsHelper.LoadSetting("MaterialMobileCompleteEmailContent", dc);

                        if (string.IsNullOrEmpty(emailContent))
                        {
                            emailContent = "@jobno - @productcode has been completed on @timestamp";
                        }

                        if (string.IsNullOrEmpty(emailSubject))
                        {
                            emailSubject = "Job Mobile Complete";
                        }


                        emailSubject = MaterialJobHelper.SubstituteMaterialJobFields(emailSubject, Job, null, dc);
                        emailContent = MaterialJobHelper.SubstituteMaterialJobFields(emailContent, Job, null, dc);

                        e.EmailSubject = emailSubject;
                        e.EmailBody = emailContent;

                        string overrideMobileEmail = ContactHelper.CheckForOverrideEmail(Job.MaterialOrder.AccountId == null ? (long?)null : (long?)Job.MaterialOrder.AccountId,
                                                                                         Job.MaterialOrder.AddressId == null ? (long?)null : (long?)Job.MaterialOrder.AddressId,
                                                                                         ModuleType.Material,
                                                                                         dc);

                        // An override address replaces the contact and ordered-by addresses, but
                        // only when at least one of their send flags is on. Without an override,
                        // each address is added when its own flag is on and the address is not
                        // blank.
                        if (!string.IsNullOrEmpty(overrideMobileEmail) && (Job.MaterialOrder.ContactEmailSend || Job.MaterialOrder.OrderedByEmailSend))
                        {
                            MailHelper.AddAddresses(e.EmailAddresses, overrideMobileEmail);
                        }
                        else
                        {
                            if (Job.MaterialOrder.ContactEmailSend && !string.IsNullOrEmpty(Job.MaterialOrder.ContactEmail))
                            {
                                MailHelper.AddAddresses(e.EmailAddresses, Job.MaterialOrder.ContactEmail);
                            }

                            if (Job.MaterialOrder.OrderedByEmailSend && !string.IsNullOrEmpty(Job.MaterialOrder.OrderedByEmail))
                            {
                                MailHelper.AddAddresses(e.EmailAddresses, Job.MaterialOrder.OrderedByEmail);
                            }
                        }

                        // The event is raised only with at least one address and a subscriber;
                        // otherwise no completion email goes out.
                        if (e.EmailAddresses.Count > 0)
                        {
                            e.dc = dc;
                            e.dcImage = dcImage;
                            e.SendEmail = true;
                            if (RunTask != null) RunTask(null, e);
                        }
            }

            if (!string.IsNullOrEmpty(textingIncludeMobileComplete))
            {
                // Convert.ToBoolean accepts only true or false text, so any other non-empty value
                // of this setting throws.
                if(Convert.ToBoolean(textingIncludeMobileComplete))
                {
                    string smsMessage = SettingsHelper.LoadSetting("MaterialJobHandheldCompleteSmsMessage", dc);


                    if (string.IsNullOrEmpty(smsMessage))
                    {
                        smsMessage = "Your order for @deliveryaddressname has been completed";
                    }

                    smsMessage = MaterialJobHelper.SubstituteMaterialJobFields(smsMessage, Job, null, dc);

                    string overrideMobileTel = ContactHelper.CheckForOverrideMobileTel(Job.MaterialOrder.AccountId == null ? (long?)null : (long?)Job.MaterialOrder.AccountId,
                                                                                       Job.MaterialOrder.AddressId == null ? (long?)null : (long?)Job.MaterialOrder.AddressId,
                                                                                       ModuleType.Material,
                                                                                       dc);

                    // Uses the same override rule as the email. Without an override, both the
                    // ordered-by and contact numbers can be texted, even when they are the same
                    // number.
                    if (!string.IsNullOrEmpty(overrideMobileTel) && (Job.MaterialOrder.OrderedBySMSSend || Job.MaterialOrder.ContactSMSSend))
                    {
                        SMSHelper.Send(Job.MaterialOrder.AccountId, Job.MaterialOrder.AddressId, smsMessage, overrideMobileTel, dc);
                    }
                    else
                    {
                        if (Job.MaterialOrder.OrderedBySMSSend && !string.IsNullOrEmpty(Job.MaterialOrder.OrderedByTel))
                        {
                            SMSHelper.Send(Job.MaterialOrder.AccountId, Job.MaterialOrder.AddressId, smsMessage, Job.MaterialOrder.OrderedByTel, dc);
                        }

                        if (Job.MaterialOrder.ContactSMSSend && !string.IsNullOrEmpty(Job.MaterialOrder.ContactTel))
                        {
                            SMSHelper.Send(Job.MaterialOrder.AccountId, Job.MaterialOrder.AddressId, smsMessage, Job.MaterialOrder.ContactTel, dc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies weights and quantities from the handheld to one item. Collect values are applied
        /// only when CollectWeightNoted is true, and deliver values only when DeliverWeightNoted is
        /// true; all other keys are ignored.
        /// </summary>
        private static void UpdateMaterialOrderItemFromExternal(Int64 msgId, string user, ZalroniaDataContext dc, MaterialJobItem JobItem, ExternalMsg Msg)
        {
            int defaultLoadQuantity = 1;

            
            // These two keys are matched case-sensitively, unlike the loop below, which
            // lower-cases keys. A flag sent with different casing therefore counts as not noted.
            ExternalMsgItem collectWeightNoted = Msg.ExternalMsgItems.FirstOrDefault(a => a.Key.CompareTo("CollectWeightNoted") == 0);
            ExternalMsgItem deliverWeightNoted = Msg.ExternalMsgItems.FirstOrDefault(a => a.Key.CompareTo("DeliverWeightNoted") == 0);

            bool collectWeightNotedBool;
            if (collectWeightNoted != null)
            {
                collectWeightNotedBool = ParseHelper.ParseBool(collectWeightNoted.Value);
            }
            else
            {
                collectWeightNotedBool = false;
            }


            bool deliverWeightNotedBool;
            if (deliverWeightNoted != null)
            {
                deliverWeightNotedBool = ParseHelper.ParseBool(deliverWeightNoted.Value);
            }
            else
            {
                deliverWeightNotedBool = false;
            }



            foreach (var item in Msg.ExternalMsgItems.Where(a => !a.Deleted))
            {
                switch (item.Key.ToLower())
                {
                    case "collectqty":
                        if (collectWeightNotedBool)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                // Rounded to two places with halves away from zero, so 2.345
                                // becomes 2.35 and -2.345 becomes -2.35.
                                JobItem.QtyRecorded = Math.Round(Convert.ToDecimal(item.Value), 2, MidpointRounding.AwayFromZero);
                            }
                        }
                        break;

                    case "deliverqty":
                        if (deliverWeightNotedBool)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                // The unit is taken from DeliverUnit or CollectUnit, whichever
                                // comes first in the message, matched by exact key.
                                var deliverUnit = item.ExternalMsg.ExternalMsgItems.Where(x => (x.Key == "DeliverUnit" || x.Key == "CollectUnit")
                                                                                         && x.Deleted == false).Select(x => x.Value).FirstOrDefault();

                                // With extmatsetqtyrecbyload on (the default) and a load unit, the
                                // recorded quantity is 1 whatever was sent. For example,
                                // DeliverQty 7.5 with unit "LOAD" records 1.
                                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("extmatsetqtyrecbyload", dc), true) && !string.IsNullOrEmpty(deliverUnit) && (deliverUnit.ToLower() == "load" || UnitOfSaleHelper.UnitIsLoad(deliverUnit, dc, true)))
                                {
                                    JobItem.QtyRecorded = defaultLoadQuantity;
                                }
                                else
                                {
                                    JobItem.QtyRecorded = Math.Round(Convert.ToDecimal(item.Value), 2, MidpointRounding.AwayFromZero);
                                }

                               
                            }
                        }
                        break;

                    case "collecttareweight":
                        if (collectWeightNotedBool)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                // Collect tare is kept only for outbound jobs, and deliver tare
                                // only for inbound ones. Gross, nett and the date fields have no
                                // direction check, so when both legs are noted the later item in
                                // the message wins. Convert.ToInt32 rejects fractional text such
                                // as "12.5".
                                if (JobItem.MaterialJob != null && JobItem.MaterialJob.TrafficDirection == TrafficDirection.Outbound)
                                {
                                    JobItem.TareWeight = Convert.ToInt32(item.Value);
                                }
                            }
                        }
                        break;

                    case "delivertareweight":
                        if (deliverWeightNotedBool)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                if (JobItem.MaterialJob != null && JobItem.MaterialJob.TrafficDirection == TrafficDirection.Inbound)
                                {
                                    JobItem.TareWeight = Convert.ToInt32(item.Value);
                                }
                            }
                        }
                        break;

                    case "collecttareweightdatetime":
                        if (collectWeightNotedBool)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                JobItem.TareWeightDateTime = Convert.ToDateTime(item.Value);
                            }
                        }
                        break;

                    case "delivertareweightdatetime":
                        if (deliverWeightNotedBool)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                JobItem.TareWeightDateTime = Convert.ToDateTime(item.Value);
                            }
                        }
                        break;

                    case "collectgrossweight":
                        if (collectWeightNotedBool)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                JobItem.GrossWeight = Convert.ToInt32(item.Value);
                            }
                        }
                        break;

                    case "delivergrossweight":
                        if (deliverWeightNotedBool)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                JobItem.GrossWeight = Convert.ToInt32(item.Value);
                            }
                        }
                        break;

                    case "collectgrossweightdatetime":
                        if (collectWeightNotedBool)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                JobItem.GrossWeightDateTime = Convert.ToDateTime(item.Value);
                            }
                        }
                        break;

                    case "delivergrossweightdatetime":
                        if (deliverWeightNotedBool)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                JobItem.GrossWeightDateTime = Convert.ToDateTime(item.Value);
                            }
                        }
                        break;

                    case "collectnettweight":
                        if (collectWeightNotedBool)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                JobItem.NetWeight = Convert.ToInt32(item.Value);
                            }
                        }
                        break;

                    case "delivernettweight":
                        if (deliverWeightNotedBool)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                JobItem.NetWeight = Convert.ToInt32(item.Value);
                            }
                        }
                        break;

                    case "notes":
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Only a scheduled vehicle marked as mobile gets a channel. A stored None on such a
        /// vehicle means Mobile, and any other stored value is cast straight across. A non-mobile
        /// vehicle, or no schedule at all, gives None.
        /// </summary>
        public static MessagingSystem GetMessagingSystem(MaterialJob materialJob)
        {
            if (materialJob.VehicleSchedule != null && materialJob.VehicleSchedule.Vehicle != null && materialJob.VehicleSchedule.Vehicle.IsMobile)
            {
                if (materialJob.VehicleSchedule.Vehicle.MessagingSystem == (int)MessagingSystem.None)
                {
                    return MessagingSystem.Mobile;
                }
                else
                {
                    return (MessagingSystem)materialJob.VehicleSchedule.Vehicle.MessagingSystem;
                }
            }
            else
            {
                return MessagingSystem.None;
            }
        }

        /// <summary>
        /// AM and PM slots give that text, Custom gives the job's Time, and anything else gives an
        /// empty string.
        /// </summary>
        public static string GetPlannedDeliveryDateTime(MaterialJob job)
        {
            string plannedDeliveryDateTime = "";

            switch (job.TimeType)
            {
                case (int)TimeType.AM:
                    plannedDeliveryDateTime = "AM";
                    break;

                case (int)TimeType.PM:
                    plannedDeliveryDateTime = "PM";
                    break;

                case (int)TimeType.Custom:
                    plannedDeliveryDateTime = job.Time;
                    break;

                default:
                    break;
            }

            return plannedDeliveryDateTime;
        }

        /// <summary>
        /// Null gives Unknown; any other value goes through the string overload, so 6 gives
        /// Complete.
        /// </summary>
        public static MaterialHandHeldStatuses GetMaterialHandHeldStatuses(int? NullableIntStatus)
        {
            MaterialHandHeldStatuses status;

            if (NullableIntStatus != null)
            {
                status = GetMaterialHandHeldStatuses(NullableIntStatus.Value.ToString());
            }
            else
            {
                status = MaterialHandHeldStatuses.Unknown;
            }

            return status;
        }

        /// <summary>
        /// Empty or unparseable text gives Unknown. A number not defined in the enum, such as "5",
        /// parses without error into an unnamed value instead of Unknown.
        /// </summary>
        public static MaterialHandHeldStatuses GetMaterialHandHeldStatuses(string StatusAsString)
        {
            MaterialHandHeldStatuses status;

            if (string.IsNullOrEmpty(StatusAsString))
            {
                status = MaterialHandHeldStatuses.Unknown;
            }
            else
            {
                try
                {
                    status = (MaterialHandHeldStatuses)System.Enum.Parse(typeof(MaterialHandHeldStatuses), StatusAsString);
                }
                catch
                {
                    status = MaterialHandHeldStatuses.Unknown;
                }
            }

            return status;
        }

        /// <summary>
        /// Builds an HTML table describing the exception, for email or for an in-app notification.
        /// With forMail false, a row of relative links to the order and address screens is added.
        /// With a weighbridge job, the title notes it, and a ticket row is added when that job has
        /// a ticket number. A null exceptionType gives an empty description.
        /// </summary>
        public static string GetMaterialJobWasteAnalysisExceptionDetail(MaterialJob job, WeighbridgeJob wbJob, ExceptionType exceptionType, ZalroniaDataContext dc, bool forMail)
        {
            string exceptionDescription = "";

            if (exceptionType != null)
            {
                exceptionDescription = exceptionType.Description;
            }

            string title = "Material job waste analysis exception";
            string linksRow = "";

            if (!forMail)
            {
                linksRow = "<tr><td colspan='2'><a href='/Modules/Material/InputScreens/MaterialInputScreen0.aspx?orderId=" + job.MaterialOrderId.ToString() + "'>Order</a> | <a href='/Customers/Addresses/AddressDetails.aspx?AddressId=" + job.MaterialOrder.AddressId.ToString() + "'>Address</a></td></tr>";
            }

            string weighbridgeRow = "";
            string weighbridgeTicketNo = "";

            if (wbJob != null)
            {
                title += " (from weighbridge job)";

                if (wbJob.TicketNo != null)
                {
                    weighbridgeTicketNo = wbJob.TicketNo.ToString();
                    weighbridgeRow = "<tr><td>Weighbridge Ticket</td><td>" + weighbridgeTicketNo + "</td ></tr>";
                }
            }

            // Placeholder 9 is the exception description. The date is written with its default
            // ToString, not with DATE_FORMAT.
            string detail = string.Format(title + " :<br/><br/><table class='genericTable'><tr><td>Ticket No</td><td>{0}</td></tr><tr><td>Date</td><td>{1}</td></tr><tr><td>Vehicle</td><td>{2}</td></tr><tr><td>Driver</td><td>{3}</td></tr><tr><td>Exception Description</td><td class='highlight'>{9}</td></tr><tr><td>Account</td><td>{4}</td></tr><tr><td>Address</td><td>{5}, {6}</td></tr><tr><td><br/></td><td></td></tr>" + weighbridgeRow + linksRow + "</table>",
                                          job.TicketNo,
                                          job.VehicleSchedule != null ? job.VehicleSchedule.Date : job.Date,
                                          job.VehicleSchedule != null ? (job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "") : "",
                                          job.VehicleSchedule != null ? (job.VehicleSchedule.Driver != null ? job.VehicleSchedule.Driver.Name : "") : "",
                                          job.MaterialOrder.Account != null ? (object)job.MaterialOrder.Account.AccountNo : "",
                                          job.MaterialOrder.Address != null ? job.MaterialOrder.Address.Name : "",
                                          job.MaterialOrder.Address != null ? job.MaterialOrder.Address.Line1 : "",
                                          job.MaterialOrderId,
                                          job.MaterialOrder.AddressId,
                                          exceptionDescription);

            return detail;
        }

        /// <summary>
        /// exceptionType must be non-null here. The email goes to the addresses in
        /// wasteanalysisexceptionemails when EmailCustomer is set and the email setting is on. A
        /// notification goes to each user in the comma-separated wasteanalysisexceptionusers when
        /// RaiseNotification and nottificationsenabled are both set.
        /// </summary>
        public static void SendMobileWasteAnalysisExceptionNotification(MaterialJob job, WeighbridgeJob wbJob, ExceptionType exceptionType, string user, ZalroniaDataContext dc)
        {
            if (exceptionType.EmailCustomer)
            {
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wasteanalysisexceptionemailenable", dc), false))
                {
                    string exceptionEmails = SettingsHelper.LoadSetting("wasteanalysisexceptionemails", dc);

                    if (!string.IsNullOrEmpty(exceptionEmails))
                    {
                        string emailBody = GetMaterialJobWasteAnalysisExceptionDetail(job, wbJob, exceptionType, dc, true);

                        MailHelper.EmailParameters myEmailParameters = new MailHelper.EmailParameters()
                        {
                            Type = Core.EmailType.NoAddress,
                            ToAddressString = exceptionEmails,
                            User = user,
                            LogMailSend = true,
                            MailMessage = new System.Net.Mail.MailMessage()
                            {
                                Subject = "Waste Analysis Exception",
                                Body = emailBody,
                                Priority = System.Net.Mail.MailPriority.High
                            }
                        };

                        MailHelper.SendMail(myEmailParameters, MailHelper.GetEmailSettings(dc), dc);
                    }
                }
            }

            if (exceptionType.RaiseNotification)
            {
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), false))
                {
                    List<string> notifyUsers = StringHelper.ConvertToList(SettingsHelper.LoadSetting("wasteanalysisexceptionusers", dc), ',');

                    if (notifyUsers.Count > 0)
                    {
                        string notificationTitle = "Waste Analysis Exception";
                        string notificationMessage = GetMaterialJobWasteAnalysisExceptionDetail(job, wbJob, exceptionType, dc, false);

                        foreach (string notifyUser in notifyUsers)
                        {
                            NotificationHelper.Add(NotificationType.WasteAnalysisException, job.Id.ToString(), (DateTime?)null, notificationTitle, notificationMessage, notifyUser, user, dc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The MQ path uses the skip helper's delivery-time call. The mobile path resends the date
        /// and eta using the same rules as SendJob.
        /// </summary>
        public static void SendDeliveryTimeUpdate(long jobId, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            MaterialJob myJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);

            if (myJob != null)
            {
                var MessageSystemEnum = GetMessagingSystem(myJob);

                if (MessageSystemEnum == MessagingSystem.ZalroniaMessaging)
                {
                    ExternalMQSkipHelper.SendDeliveryTimeUpdate(myJob.Id, user, dc, mc);
                }
                else if (MessageSystemEnum == MessagingSystem.Mobile)
                {
                    ExchangeItem item = CreateHeaderSection(jobId, TableName_matjob, DataType.Normal);

                    item.Items.Add(new ExchangeRecordItem() { Name = "ticketno", Value = myJob.TicketNo.ToString() });
                    item.Items.Add(new ExchangeRecordItem() { Name = "date", Value = (myJob.VehicleSchedule != null && myJob.VehicleSchedule.Date != null ? myJob.VehicleSchedule.Date.Value.ToString(DATE_FORMAT) : (myJob.Date == null ? "" : myJob.Date.Value.ToString(DATE_FORMAT))) });
                    item.Items.Add(new ExchangeRecordItem() { Name = "eta", Value = myJob.Time });

                    SaveToQue(TargetType.Mobile, item, myJob.TicketNo.ToString(), user, dc);
                }
            }
        }

        /// <summary>
        /// Resends the full job by id, which means the job is loaded again from the context.
        /// </summary>
        public static void SendOpsScreenUpdates(MaterialJob job, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            if (job != null)
            {
                SendJob(job.Id, user, dc, mc);
            }
        }

        /// <summary>
        /// Emails an on-site time alert when WaitingTime reads as true, or as a number of minutes
        /// at or above the threshold. It returns early when no recipient is configured.
        /// VehicleSchedule and its Vehicle are dereferenced for the body, so the job must be
        /// scheduled.
        /// </summary>
        public static void SendMobileWaitingTimeAlert(MaterialJob job, ZalroniaDataContext dc)
        {
            MailHelper.EmailSettings emailSettings = MailHelper.GetEmailSettings(MaterialJobHelper.GetCompanyCodeForJob(job, dc), dc);

            bool driverIndicatedWaitingTime = ParseHelper.ParseBool(job.WaitingTime);
            bool thresholdExceeded = false;

            double thresholdMinutes = ParseHelper.TryParseDouble(SettingsHelper.LoadSetting("materialmobilewaitingtimealertthreshold", dc), 10);
            // The threshold falls back to 10 minutes, and both values are compared as ticks. Ten
            // minutes is 6,000,000,000 ticks, so a WaitingTime of "12" (7,200,000,000 ticks)
            // exceeds it and "9.5" does not.
            long? thresholdTicks = TimeSpan.FromMinutes(thresholdMinutes).Ticks;

            // A WaitingTime that is not a number leaves thresholdExceeded false, so then only the
            // true reading can trigger the alert.
            double? waitingMinutes = ParseHelper.TryParseDouble(job.WaitingTime);

            if (waitingMinutes != null)
            {
                long waitingTicks = TimeSpan.FromMinutes(waitingMinutes.Value).Ticks;
                thresholdExceeded = waitingTicks >= thresholdTicks;
            }

            if (!driverIndicatedWaitingTime && !thresholdExceeded) return;

            string alertEmailTo = SettingsHelper.LoadSetting("materialmobilewaitingtimealertemailto", dc);

            if (string.IsNullOrEmpty(alertEmailTo)) return;

            string emailBody = "Ticket: " + job.TicketNo + "<br/>Vehicle: " + job.VehicleSchedule.Vehicle.Registration + "<br/>"
                               + string.Format("Order: {0}<br/><br/>", job.MaterialOrder.OrderNo)
                               + string.Format("On Site Time: {0}<br/>", job.TimeOnCollectSite)
                               + string.Format("Complete Time: {0}<br/><br/>", job.TimeComplete)
                               + "Address: " + AddressHelper.GetAddressStringFromAddressDetails(job.MaterialOrder.DeliveryAddressName,
                                                                                                job.MaterialOrder.DeliveryAddressLine1,
                                                                                                job.MaterialOrder.DeliveryAddressLine2,
                                                                                                job.MaterialOrder.DeliveryAddressLine3,
                                                                                                job.MaterialOrder.DeliveryAddressLine4,
                                                                                                job.MaterialOrder.DeliveryAddressCounty,
                                                                                                job.MaterialOrder.DeliveryAddressPostcode) + "<br/><br/>";

            // This sentence is added whatever triggered the alert; the threshold sentence is added
            // only when the threshold was exceeded.
            emailBody += "The Driver has indicated there was a waiting time<br /><br />";

            if (thresholdExceeded) emailBody += "The Job time on site exceeded the given threshold";

            MailHelper.EmailParameters myEmailParameters = new MailHelper.EmailParameters()
            {
                Type = Core.EmailType.NoAddress,
                MaterialJobId = job.Id,
                LogMailSend = true,
                MailMessage = new System.Net.Mail.MailMessage()
                {
                    Subject = "Mobile Time on Site Alert",
                    Body = emailBody,
                    Priority = System.Net.Mail.MailPriority.Normal
                }
            };

            // The recipients from the alert setting are added to the message's To list before
            // sending.
            MailHelper.AddAddresses(myEmailParameters.MailMessage.To, alertEmailTo);

            MailHelper.SendMail(myEmailParameters, emailSettings, dc);
        }

        #endregion Public Static Methods

    }
}
