/*
 * Writes portal orders into the skip database and dispatches a portal run by type. Run picks the
 * handler for the configured portal type, which is only skip.ie here, and wraps the whole run in a
 * logging catch. CreateUpdateSkipOrder finds or inserts a portal-created skip order by its
 * external reference. For new orders it resolves or creates the account and address, copies
 * delivery, contact, lookup and price fields, submits, and logs the result. CreateSkipJob then
 * attaches a cash job to a saved order id and, for a priced delivery, creates a payment linked to
 * that job. Callers must save the order first, because CreateSkipJob reloads it by id.
 */
using System;
using System.Linq;

using FenbeNia.Models.External.ThirdPartyPortal;
using FenbeNia.Models;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using Zalronia.Core.Modules.Skip;
using Zalronia.Core;
using Zalronia.Core.External.ThirdPartyPortal;
using SkipOrder = FenbeNia.Models.External.ThirdPartyPortal.SkipOrder;
using SkipJob = FenbeNia.Models.External.ThirdPartyPortal.SkipJob;
using Type = Zalronia.Core.External.ThirdPartyPortal.Type;
using FenbeNia.Settings.Objects;
using Common = FenbeNia;

namespace FenbeNia.External.ThirdPartyPortal
{
    public class ThirdPartyPortalHelper
    {
        /// <summary>
        /// Any exception from the handler is logged with its stack trace and not rethrown, so the
        /// caller always returns normally. A type other than SkipIE only logs start and finish.
        /// </summary>
        public static void Run(ThirdPartyPortalObject settings, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            try
            {
                LogHelper.LogEventTo4Net(string.Format("Third Party Portal - Start {0}", settings.Type));

                switch (settings.Type)
                {
                    case Type.SkipIE:
                        SkipieHelper.Run(settings, dc, dcStore);
                        break;
                }

                LogHelper.LogEventTo4Net(string.Format("Third Party Portal - Finish {0}", settings.Type));
            }
            catch (Exception e)
            {
                LogHelper.LogErrorTo4Net("Third Party Portal Run() error: " + e.Message + "\r\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Returns the saved order id, or null when the account or address cannot be obtained.
        /// </summary>
        public static long? CreateUpdateSkipOrder(SkipOrder model, Type type, ZalroniaDataContext dc)
        {
            // The lookup key matches the duplicate check in SkipieHelper: an undeleted,
            // portal-created order with ExternalRef1 equal to the model's order reference.
            Zalronia.DataBase.SkipOrder ent = dc.SkipOrders.FirstOrDefault(a => a.Deleted == false && a.PortalCreated == true && a.ExternalRef1 == model.OrderReference);
            bool isNewRec = false;

            if (ent == null)
            {
                ent = new Zalronia.DataBase.SkipOrder
                {
                    Created = DateTime.Now,
                    CreatedBy = type.ToString(),
                    OrderNo = SettingsHelper.GetNextSkipOrderNo(dc).ToString(),
                    CashSale = true,
                    PortalCreated = true
                };

                // The entity is queued for insert here but only written at the SubmitChanges call
                // further down.
                dc.SkipOrders.InsertOnSubmit(ent);
                isNewRec = true;
            }
            else
            {
                ent.LastModified = DateTime.Now;
                ent.LastModifiedBy = type.ToString();
                ent.Deleted = false;
            }

            // Account and address are resolved only for new records; an existing order keeps its
            // own AccountId and Address, which the check further down still requires.
            if (isNewRec)
            {
                // Account - create or get

                ent.AccountId = AccountHelper.GetOrCreateAccountIdFromAccountNo(model.AccountNo, model.AccountNo, model.AddressName, true, null, type.ToString(), dc);

                if (ent.AccountId == null)
                {
                    Common.LogHelper.LogEventTo4Net("Third Party Portal - skip.ie not creating skip order " + model.OrderReference + " as Account " + model.AccountNo + " did not create");
                    return null;
                }

                // Address

                bool isRecentlyCreatedAddress = false;
                // An existing address is matched on account, address name, first line and
                // postcode; only when none matches is a new one created with the next address
                // number.
                Address address = AddressHelper.AddressExists(ent.AccountId, model.AddressName, model.AddressLine1, model.Postcode, dc);

                if (address == null)
                {
                    ent.Address = AddressHelper.CreateUpdateAddress(
                        null,
                        ent.AccountId,
                        model.AddressName,
                        SettingsHelper.GetNextAddressNo(dc).ToString(),
                        model.AddressLine1,
                        model.AddressLine2,
                        model.AddressLine3,
                        model.Town,
                        model.County,
                        model.Postcode,
                        model.ZoneCode,
                        null,
                        null,
                        model.SICCode,
                        null, null, null, "", "", type.ToString(),
                        dc
                    );
                    isRecentlyCreatedAddress = true;
                }
                else
                {
                    ent.Address = address;
                }

                if (ent.Address == null)
                {
                    Common.LogHelper.LogEventTo4Net("Third Party Portal - skip.ie not creating skip order " + model.OrderReference + " as Address " + model.AddressLine1 + " did not create");
                    return null;
                }

                // Only an address created above is linked to the account; a matched address is
                // assumed to be linked already.
                if (isRecentlyCreatedAddress)
                {
                    AccountAddressHelper.AddAddressToAccount(ent.Address.Id, ent.AccountId.Value, false, type.ToString(), dc);
                }
            }

            if (ent.AccountId == null || ent.Address == null)
            {
                return null;
            }

            // The delivery fields are copied from the model rather than from the matched address,
            // so they show the incoming order's text even when an older address record was reused.
            ent.DeliveryAddressNo = ent.Address.AddressNo.ToUpper();
            ent.DeliveryAddressName = model.AddressName;
            ent.DeliveryAddressLine1 = model.AddressLine1;
            ent.DeliveryAddressLine2 = model.AddressLine2;
            ent.DeliveryAddressLine3 = model.AddressLine3;
            ent.DeliveryAddressLine4 = model.Town;
            ent.DeliveryAddressCounty = model.County;
            ent.DeliveryAddressPostcode = model.Postcode;

            ent.ExternalRef1 = model.OrderReference;
            ent.Date = model.Date;
            ent.CreatedUserDate = model.Date;

            // Order

            ent.ContactSMSSend = model.SendSiteContactSMS;
            ent.OrderedBySMSSend = model.SendOrderedBySMS;
            ent.ContactName = model.ContactFirstname + " " + model.ContactSurname;
            ent.ContactEmail = model.ContactEmail;
            ent.ContactTel = model.ContactPhone;
            ent.OrderedBy = model.ContactFirstname + " " + model.ContactSurname;
            ent.OrderedByEmail = model.ContactEmail;
            ent.OrderedByTel = model.ContactPhone;
            ent.CustOrderNo = model.CustomerOrderNo;

            ent.Notes = model.Notes;
            ent.ShortNotes = model.ShortNotes;
            ent.NotesPrivate = model.PrivateNotes;

            // A blank outlet code is replaced on the model with the default skip-order outlet
            // before the id lookup.
            if (string.IsNullOrWhiteSpace(model.OutletCode))
            {
                model.OutletCode = OutletHelper.GetDefaultSkipOrderOutletCode(null, dc);
            }

            ent.OutletId = OutletHelper.cq_GetOutletId_ByCode(model.OutletCode, dc);
            ent.ProductId = ProductHelper.cq_GetProductId_ByCode(model.ProductCode, dc);
            ent.WasteTypeId = ProductHelper.cq_GetProductId_ByCode(model.WasteTypeCode, dc);
            ent.SicCodeOverrideId = SicCodeHelper.cq_Get_SicCodeId_ByCode(model.SICCode, dc);
            ent.RepId = SalesRepHelper.cq_Get_SalesRepId_ByCode(model.SalesRepCode, dc);

            // If no ewc code, take from product code

            if (string.IsNullOrWhiteSpace(model.EWCCode))
            {
                // When no EWC code is given, it is derived from the waste type code.
                model.EWCCode = EWCHelper.GetEWCCodeFromProductCode(model.WasteTypeCode, dc);
            }

            ent.EWCCodeId = EWCHelper.GetEWCIdFromCode(model.EWCCode, dc);

            // Area and zone id - if specific codes not passed, then use postcode find lookup

            ent.AreaId = Lookups.AreaHelper.cq_Get_AreaCodeId_ByCode(model.AreaCode, dc);

            // Area and zone each try an explicit code first, then fall back to a lookup by
            // postcode when the code gives no id.
            if (ent.AreaId == null)
            {
                ent.AreaId = Lookups.AreaHelper.GetAreaIdFromPostcode(model.Postcode, dc);
            }

            ent.ZoneId = ZoneHelper.cq_GetZoneId_ByCode(model.ZoneCode, dc);

            if (ent.ZoneId == null)
            {
                ent.ZoneId = ZoneHelper.GetZoneIdFromPostCode(model.Postcode, dc);
            }

            // Prices

            ent.DeliveryPrice = model.DeliveryPrice;
            ent.CollectionPrice = model.CollectionPrice;
            ent.ExchangePrice = model.ExchangePrice;
            ent.WaitandLoadPrice = model.WaitAndLoadPrice;
            ent.RepositionPrice = model.RepositionPrice;

            if (isNewRec)
            {
                // The new entity's Id is used in the log entry, so the log call comes after
                // SubmitChanges, which fills in the generated identity.
                dc.SubmitChanges();

                LogHelper.Log(LogAction.Added, "Skip Order " + ent.OrderNo + " created by " + type.ToString(), null, ent.AddressId, ent.Id.ToString(), LogType.Order, dc);
            }
            else
            {
                // Log changes against the skip order

                LogHelper.LogAllTableChanges(ent.Id, LogTableType.Skip, null, dc);
                LogHelper.Log(LogAction.Updated, "Skip Order " + ent.OrderNo + " updated by " + type.ToString(), null, ent.AddressId, ent.Id.ToString(), LogType.Order, dc);

                // For updates, the change logging above runs before SubmitChanges, while the
                // context still holds the pending edits.
                dc.SubmitChanges();
            }

            return ent.Id;
        }

        /// <summary>
        /// Returns the new job id, or null when the order id is not found or job creation gives no
        /// id.
        /// </summary>
        public static long? CreateSkipJob(long skipOrderId, SkipJob model, Type type, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            Zalronia.DataBase.SkipOrder skipOrder = dc.SkipOrders.FirstOrDefault(a => a.Id == skipOrderId);

            if (skipOrder != null)
            {
                // Site contact, ordered-by name, phone and email come from the saved order; the
                // due date is passed as a short date string, so its format follows the current
                // culture.
                SkipJobHelper.CreateUpdateJobParams createUpdateParams = new SkipJobHelper.CreateUpdateJobParams
                {
                    PaymentType = model.PaymentMethod,
                    AccountId = skipOrder.AccountId,
                    OrderId = skipOrder.Id,
                    TypeId = (int)model.JobType,
                    StatusTypeId = (int)SkipJobStatus.JustCreated,
                    DateDue = model.Date.ToShortDateString(),
                    TimeType = model.TimeType,
                    Time = model.Time,
                    Notes = model.Notes,
                    ShortNotes = model.ShortNotes,
                    OrderedBy = skipOrder.OrderedBy,
                    SiteContact = skipOrder.ContactName,
                    SiteMobile = skipOrder.ContactTel,
                    PayNet = model.PaymentNet,
                    PayVat = model.PaymentVAT,
                    PayTotal = model.PaymentTotal,
                    JobEmailRecipient = skipOrder.ContactEmail,
                    PortalCreated = true
                };

                SkipJobHelper.SkipJobCashCreationOut createJob = SkipJobHelper.CreateUpdateCashJob(createUpdateParams, type.ToString(), dc, dcStore);

                // Create payment

                if (createJob != null && createJob.SkipJobId.HasValue)
                {
                    LogHelper.Log(LogAction.Added, "Skip Job ticket no " + createJob.TicketNo + " created by " + type.ToString(), null, null, createJob.SkipJobId.ToString(), LogType.SkipJob, dc);

                    // A payment is created only for delivery jobs with a positive total.
                    // Collections zeroed by SkipieHelper therefore create none, and when a payment
                    // is created, the link to the job is made only if the payment was returned.
                    if (model.JobType == JobType.Delivery && model.PaymentTotal > 0)
                    {
                        Payment payment = Finance.Payment.PaymentHelper.CreateBasePayment(skipOrder.AccountId.Value, Finance.Payment.PaymentHelper.GetPaymentTypeString((int)model.PaymentMethod, dc), model.PaymentTotal.ToString(), type.ToString(), model.Date.ToString(), skipOrder.ContactName, type.ToString(), false, "", dc);

                        if (payment != null)
                        {
                            Finance.Payment.PaymentHelper.AssociatePaymentToJob(false, createJob.SkipJobId.Value, payment.Id, OperationJobType.Skip_Order, dc);
                        }
                    }
                }

                return createJob != null ? createJob.SkipJobId : null;
            }

            return null;
        }
    }
}
