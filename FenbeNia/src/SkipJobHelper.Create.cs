/*
 * Creates or updates a skip job from a CreateUpdateJobParams, with a cash-job wrapper that sets
 * the payment method and reports the ticket number. The core method saves the job first so a new
 * job has an id, then adds the order charges given, copies the order's unattached product
 * components onto it, logs, and e-mails on creation when asked. New jobs copy the product, waste
 * type, tip outlet, haulier, position and prices from the order; updates leave those as they are
 * and overwrite only the entered fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        // An order charge to copy onto the job.
        public class ExtraChargeItem
        {
            public int OrderItemId { get; set; }
        }

        /// <summary>
        /// The input of CreateUpdateJobBase; JobId unset means a new job on OrderId.
        /// </summary>
        public class CreateUpdateJobParams
        {
            public long? JobId { get; set; }
            public int? AccountId { get; set; }
            public long OrderId { get; set; }
            public string TicketNo { get; set; }
            public int TypeId { get; set; }
            /// <summary>
            /// On a new job null gives Active; on an update null keeps the current status.
            /// </summary>
            public int? StatusTypeId { get; set; }
            public PaymentMethodType? PaymentType { get; set; }
            /// <summary>
            /// Parsed in the current culture; a string that does not parse leaves the job date
            /// unchanged.
            /// </summary>
            public string DateDue { get; set; }
            public int? TimeType { get; set; }
            public string Time { get; set; }
            public int? TimeSlotId { get; set; }
            public string ShortNotes { get; set; }
            public string Notes { get; set; }
            public string PrivateNotes { get; set; }
            /// <summary>
            /// Null takes the order's customer order number; an empty string is kept as given.
            /// </summary>
            public string CustomerOrderNo { get; set; }
            public string OrderedBy { get; set; }
            public string SiteContact { get; set; }
            public string SiteMobile { get; set; }
            public string JobEmailRecipient { get; set; }
            public string RequestedByEmail { get; set; }
            public string WasteAllocation { get; set; }
            /// <summary>
            /// Each OrderItemId is stored as the SkipOrderChargeId of a job charge.
            /// </summary>
            public List<ExtraChargeItem> ExtraCharges { get; set; }
            public decimal? PayNet { get; set; }
            public decimal? PayVat { get; set; }
            public decimal? PayTotal { get; set; }
            public bool IsProductExchange { get; set; }
            public bool IsUsingProductExchangePrices { get; set; }
            public bool IsProductExchangePriceChoice { get; set; }
            public bool WebPortalEnabled { get; set; }
            public bool SendMailOnJobCreated { get; set; }
            public bool AllowOrderNoJobChange { get; set; }
            public bool CreateOrderProductComponents { get; set; }
            public long? PortalJobId { get; set; }
            public bool PortalCreated { get; set; }
        }

        public class SkipJobCashCreationOut
        {
            /// <summary>
            /// Both null when the order or job was not found.
            /// </summary>
            public long? SkipJobId { get; set; }
            public string TicketNo { get; set; }
        }

        // Creates a job on the order (JobId unset) or updates the job given, and returns its id;
        // null when the order or job is not there. A new job takes the next system ticket number
        // unless one is given, and the order's product, waste type, tip outlet, haulier, position
        // and prices.
        public static long? CreateUpdateJobBase(CreateUpdateJobParams p, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, bool fromPortal)
        {
            // A deleted order counts as not found and nothing is written.
            SkipOrder order = dc.SkipOrders.FirstOrDefault(a => a.Id == p.OrderId && a.Deleted == false);
            if (order == null)
            {
                return null;
            }

            bool isNew = !p.JobId.HasValue;
            SkipJob job;
            if (isNew)
            {
                job = new SkipJob
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    OrderId = order.Id,
                    TicketNo = !string.IsNullOrEmpty(p.TicketNo) ? p.TicketNo : SettingsHelper.GetNextSystemTicketNo(dc).ToString(),
                    Status = p.StatusTypeId ?? (int)JobStatusType.Active,
                    ProductId = order.ProductId,
                    WasteTypeId = order.WasteTypeId,
                    TippOutletId = order.TipOutletId,
                    SupplierId = order.SupplierId,
                    Latitude = order.Latitude,
                    Longitude = order.Longitude,
                    Directions = order.Directions,
                    DeliveryPrice = order.DeliveryPrice,
                    ExchangePrice = order.ExchangePrice,
                    RepositionPrice = order.RepositionPrice,
                    WaitandLoadPrice = order.WaitandLoadPrice,
                    CHDeliveryPrice = order.CHDeliveryPrice,
                    CHExchangePrice = order.CHExchangePrice,
                    CHCollectionPrice = order.CHCollectionPrice,
                    CHRepositionPrice = order.CHRepositionPrice,
                    CHWaitandLoadPrice = order.CHWaitandLoadPrice,
                    CHTonnageChargeValue = order.CHTonnageChargeValue,
                    CHTonnageOverTNS = order.CHTonnageOverTNS
                };
                dc.SkipJobs.InsertOnSubmit(job);
            }
            else
            {
                // An update needs the job to exist and not be deleted.
                job = dc.SkipJobs.FirstOrDefault(a => a.Id == p.JobId.Value && a.Deleted == false);
                if (job == null)
                {
                    return null;
                }
                if (p.StatusTypeId.HasValue)
                {
                    job.Status = p.StatusTypeId.Value;
                }
            }

            job.Type = p.TypeId;
            DateTime due;
            if (DateTime.TryParse(p.DateDue, CultureInfo.CurrentCulture, DateTimeStyles.None, out due))
            {
                job.Date = due;
            }
            // These fields are overwritten on every call, with null when the params hold null, so
            // an update must pass every value it means to keep.
            job.TimeType = p.TimeType;
            job.Time = p.Time;
            job.TimeSlotId = p.TimeSlotId;
            job.ShortNotes = p.ShortNotes;
            job.Notes = p.Notes;
            job.NotesPrivate = p.PrivateNotes;
            job.CustOrderNo = p.CustomerOrderNo ?? order.CustOrderNo;
            job.OrderedBy = p.OrderedBy;
            job.SiteContact = p.SiteContact;
            job.SiteTel = p.SiteMobile;
            job.IsProductExchange = p.IsProductExchange;
            job.PaymentType = p.PaymentType.HasValue ? (int?)p.PaymentType.Value : null;
            job.PaymentNett = p.PayNet;
            job.PaymentVatt = p.PayVat;
            job.PaymentTotal = p.PayTotal;
            job.RequestedByEmail = p.RequestedByEmail;
            job.WasteAllocation = p.WasteAllocation;
            if (p.PortalJobId.HasValue)
            {
                job.PortalSkipJobId = p.PortalJobId;
            }
            // Portal creation is only ever set here, never cleared by a later update.
            if (p.PortalCreated || fromPortal)
            {
                job.PortalCreated = true;
            }
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;
            // Saving here gives a new job its id before the charges and components refer to it.
            dc.SubmitChanges();

            // Order charges are added once each.
            if (p.ExtraCharges != null)
            {
                foreach (ExtraChargeItem item in p.ExtraCharges)
                {
                    // Only a non-deleted charge on the job counts, so an order charge whose job
                    // charge was deleted is added again.
                    if (!job.SkipJobCharges.Any(a => a.Deleted == false && a.SkipOrderChargeId == item.OrderItemId))
                    {
                        dc.SkipJobCharges.InsertOnSubmit(new SkipJobCharge
                        {
                            SkipJobId = job.Id,
                            SkipOrderChargeId = item.OrderItemId,
                            LastModified = DateTime.Now,
                            LastModifiedBy = user
                        });
                    }
                }
                // One save covers all the added charges; it runs even when none were added.
                dc.SubmitChanges();
            }

            if (p.CreateOrderProductComponents)
            {
                // Only the order's components on no job yet are copied; the list is read in full
                // before AddComponentToJob writes.
                foreach (ProductComponent component in dc.ProductComponents.Where(a => a.SkipOrderId == order.Id && a.SkipJobId == null && a.Deleted == false).ToList())
                {
                    ProductComponentHelper.AddComponentToJob(job.Id, component.ProductComponentId, component.UnitOfSaleId, component.ValueOf, user, dc);
                }
            }

            // Logged after all saves, as a create or an update by isNew.
            LoggedDataHelper.Log(isNew ? LogAction.CREATE : LogAction.UPDATE, string.Format("Skip job ticket no {0} {1}", job.TicketNo, isNew ? "created" : "updated"),
                order.AccountId, order.AddressId, job.Id.ToString(), LogType.SkipJob, user, dc);

            // The e-mail goes only for a new job, to JobEmailRecipient.
            if (isNew && p.SendMailOnJobCreated)
            {
                SendSkipJobCreatedEmail(job, p.JobEmailRecipient, user, dc);
            }

            return job.Id;
        }

        // A cash job: paid by cash unless another method is given.
        public static SkipJobCashCreationOut CreateUpdateCashJob(CreateUpdateJobParams p, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // This changes the caller's params object too, so it reads Cash afterwards.
            if (!p.PaymentType.HasValue)
            {
                p.PaymentType = PaymentMethodType.Cash;
            }
            long? jobId = CreateUpdateJobBase(p, user, dc, dcStore, false);
            return new SkipJobCashCreationOut
            {
                SkipJobId = jobId,
                TicketNo = jobId.HasValue ? GetTicketNoFromJobId(jobId, dc) : null
            };
        }
    }
}
