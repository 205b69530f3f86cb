/*
 * Static helpers that read material orders through the caller's ZalroniaDataContext. They check
 * that a reference is unique, build an OrderDetailsOut view with its item lines, look up ids and
 * order numbers, and pick the company that owns an order. They also send email and SMS notices
 * when an order is created, and work out how much payment is still due. The email and SMS senders
 * both take their templates from settings and pass them through SubstituteMaterialOrderFields.
 * Both try an override recipient from ContactHelper before falling back to the order's own
 * contacts, and the email path uses GetCompanyCodeForOrder to choose the sending company.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core.Modules;
using System.Net.Mail;
using Zalronia.Core;
using Material = Zalronia.Core.Modules.Material;

namespace FenbeNia
{
    public partial class MaterialOrderHelper
    {
        /// <summary>
        /// Counts non-deleted orders that share Reference1, leaving out the order being edited so
        /// that it cannot clash with itself.
        /// </summary>
        public static bool IsUniqueRef(long? currentOrderId, string reference, ZalroniaDataContext dc)
        {
            // With a null currentOrderId the conditional gives true, so every live order is
            // counted; this is the new-order case.
            int refCount = dc.MaterialOrders.Count(mo => !mo.Deleted && (currentOrderId.HasValue ? mo.Id != currentOrderId : true) && mo.Reference1 == reference);

            // Only a count of zero counts as unique; for example, one other live order with the
            // same reference gives false.
            return refCount > 0 ? false : true;
        }

        /// <summary>
        /// Returns an empty OrderDetailsOut rather than null when no order has the id; the lookup
        /// has no Deleted filter, so deleted orders are shown too.
        /// </summary>
        public static OrderDetailsOut GetMaterialOrderDetails(long id, ZalroniaDataContext dc)
        {
            OrderDetailsOut ret = new OrderDetailsOut();

            MaterialOrder order = dc.MaterialOrders.SingleOrDefault(mo => mo.Id == id);

            if (order != null)
            {
                ret.Id = order.Id;
                ret.OrderNo = Convert.ToString(order.OrderNo);
                // The date is blank when the order has none; ToShortDateString formats it in the
                // current culture.
                ret.Date = order.Date.HasValue ? order.Date.Value.ToShortDateString() : "";
                ret.OrderedByName = order.OrderedBy;
                ret.OrderedByTel = order.OrderedByTel;
                ret.OrderedByEmail = order.OrderedByEmail;
                ret.SiteContactName = order.ContactName;
                ret.SiteContactTel = order.ContactTel;
                ret.SiteContactEmail = order.ContactEmail;
                ret.AccountNo = order.Account != null ? order.Account.AccountNo : "";
                ret.AccountName = order.Account != null ? order.Account.Name : "";
                ret.DefaultLoadSize = order.LoadSize;
                // The integer status is cast to the enum and turned into its name; a value the
                // enum does not define comes out as its digits.
                ret.Status = Convert.ToString((Material.OrderStatusType)order.Status);
                ret.AddressType = order.AddressType != null ? order.AddressType.Description : "";
                ret.Area = order.AreaCode != null ? order.AreaCode.Description : "";
                ret.Zone = order.Zone != null ? order.Zone.Description : "";
                ret.SICCode = order.SicCode != null ? order.SicCode.Code : "";
                ret.Ref = order.Reference1;
                ret.CustomerOrderNo = order.CustOrderNo;

                List<string> addressLines = new List<string>();
                // Lines are built only when the Address navigation exists, but the text comes from
                // the order's own DeliveryAddress fields, with empty ones skipped; otherwise
                // AddressFull keeps its default.
                if (order.Address != null)
                {
                    if (!String.IsNullOrEmpty(order.DeliveryAddressName))
                    {
                        addressLines.Add(order.DeliveryAddressName);
                    }
                    if (!String.IsNullOrEmpty(order.DeliveryAddressLine1))
                    {
                        addressLines.Add(order.DeliveryAddressLine1);
                    }
                    if (!String.IsNullOrEmpty(order.DeliveryAddressLine2))
                    {
                        addressLines.Add(order.DeliveryAddressLine2);
                    }
                    if (!String.IsNullOrEmpty(order.DeliveryAddressLine3))
                    {
                        addressLines.Add(order.DeliveryAddressLine3);
                    }
                    if (!String.IsNullOrEmpty(order.DeliveryAddressLine4))
                    {
                        addressLines.Add(order.DeliveryAddressLine4);
                    }
                    if (!String.IsNullOrEmpty(order.DeliveryAddressPostcode))
                    {
                        addressLines.Add(order.DeliveryAddressPostcode);
                    }

                    ret.AddressFull = String.Join("\r\n", addressLines.ToArray());
                }

                MaterialJob lastJob = MaterialJobHelper.GetLastCompletedJobForOrder(order.Id, dc);

                if (lastJob != null)
                {
                    ret.LastJobTicketNo = lastJob.TicketNo;
                    // The date taken prefers the vehicle schedule's date and falls back to the
                    // job's own date.
                    ret.LastJobDateTaken = lastJob.VehicleSchedule != null ? lastJob.VehicleSchedule.Date : lastJob.Date;
                }

                // Live items are sorted by product code; items with no product sort as "" and so
                // come first.
                foreach (MaterialOrderItem moi in order.MaterialOrderItems.Where(moi => !moi.Deleted).OrderBy(moi => moi.Product != null ? moi.Product.Code : ""))
                {
                    OrderItemOut orderItem = new OrderItemOut();
                    orderItem.Id = moi.Id;
                    orderItem.Product = moi.Product != null ? moi.Product.Code : "";
                    orderItem.Unit = moi.UnitOfSale != null ? moi.UnitOfSale.Code : "";
                    orderItem.Outlet = moi.Outlet != null ? moi.Outlet.Code : "";
                    orderItem.Status = Convert.ToString((Material.OrderStatusType)moi.Status);
                    orderItem.CustomerOrderNo = moi.CustomerOrderNo;

                    orderItem.QuantityOrdered = moi.QtyReqd;
                    // Dispatched sums Qty over pending non-deleted jobs and Completed sums
                    // QtyRecorded over complete ones, so a job item counts towards at most one of
                    // the two.
                    orderItem.QuantityDispatched = moi.MaterialJobItems.Where(ji => ji.MaterialJob.Status == (int)JobStatusType.Pending && !ji.MaterialJob.Deleted).Sum(ji => ji.Qty);
                    orderItem.QuantityCompleted = moi.MaterialJobItems.Where(ji => ji.MaterialJob.Status == (int)JobStatusType.Complete && !ji.MaterialJob.Deleted).Sum(ji => ji.QtyRecorded);
                    orderItem.PPU = moi.UnitPrice;
                    orderItem.Net = moi.Nett;
                    orderItem.Vat = moi.Vat;
                    orderItem.Total = moi.Total;

                    // The setting is reloaded for every item, with true passed as the second
                    // argument to CastAsBool; when it holds, completed items are built but then
                    // skipped, so they are left out of OrderItems.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialprintorderincompleteitemsonly", dc), true))
                    {
                        if (moi.Status == (int)Material.OrderStatusType.Complete)
                        {
                            continue;
                        }
                    }

                    ret.OrderItems.Add(orderItem);
                }
            }

            return ret;
        }

        /// <summary>
        /// Gives the id of the first non-deleted order with this number, or null when there is
        /// none.
        /// </summary>
        public static long? GetMaterialOrderIdFromOrderNo(long orderNo, ZalroniaDataContext dc)
        {
            var order = dc.MaterialOrders.FirstOrDefault(mo => mo.OrderNo == orderNo && mo.Deleted == false);
            if (order != null)
            {
                return order.Id;
            }

            return null;
        }

        /// <summary>
        /// Returns "" both for a null order and for an order with no company that can be resolved.
        /// </summary>
        public static string GetCompanyCodeForOrder(MaterialOrder order, ZalroniaDataContext dc)
        {
            if (order == null)
            {
                return "";
            }

            Company comp = GetCompanyForOrder(order, dc);
            if (comp != null)
            {
                return comp.CompanyCode;
            }

            return "";
        }

        /// <summary>
        /// When the setting is on, the company comes from the first live item whose outlet has one,
        /// then from the account's company, else null; with the setting off it goes straight to the
        /// account.
        /// </summary>
        public static Company GetCompanyForOrder(MaterialOrder order, ZalroniaDataContext dc)
        {
            if (order == null)
            {
                return null;
            }

            // The Any check ensures that the FirstOrDefault below finds an item, so item is not
            // null when it is dereferenced.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletformaterial", dc), true) && order.MaterialOrderItems.Any(a => !a.Deleted && a.Outlet != null && a.Outlet.Company != null))
            {
                MaterialOrderItem item = order.MaterialOrderItems.FirstOrDefault(a => !a.Deleted && a.Outlet != null && a.Outlet.Company != null);
                return item.Outlet.Company;
            }
            else if (order.Account != null && order.Account.Company != null)
            {
                return order.Account.Company;
            }

            return null;
        }

        /// <summary>
        /// If an override address exists and either send flag is set, only that address is used,
        /// whatever SendMailOnMaterialOrderCreated says. Otherwise each contact address needs both
        /// that config flag and its own send flag.
        /// </summary>
        public static void SendMaterialOrderCreatedEmail(MaterialOrder order, string username, ZalroniaDataContext dc)
        {
            List<string> emailAddresses = new List<string>();
            string orderEmail = (order.OrderedByEmail ?? "").Trim();
            string siteEmail = (order.ContactEmail ?? "").Trim();
            bool sendGeneralEmail = AppConfig.Value.Email.SendMailOnMaterialOrderCreated;
            string emailAddressString = ContactHelper.CheckForOverrideEmail(order.AccountId, order.AddressId, ModuleType.Material, dc);
            if (!String.IsNullOrEmpty(emailAddressString) && (order.ContactEmailSend || order.OrderedByEmailSend))
            {
                emailAddresses.Add(emailAddressString);
            }
            else
            {
                if (sendGeneralEmail && order.OrderedByEmailSend && !string.IsNullOrEmpty(orderEmail))
                {
                    emailAddresses.Add(orderEmail);
                }

                // Contains is an exact, case-sensitive match on the trimmed strings, so if
                // ordered-by and site emails are the same text only one is added.
                if (sendGeneralEmail && order.ContactEmailSend && !string.IsNullOrEmpty(siteEmail) && emailAddresses.Contains(siteEmail) == false) // Stop duplicates
                {
                    emailAddresses.Add(siteEmail);
                }
            }

            string emailAddressesToString = string.Join(";", emailAddresses.ToArray());

            // When there are no recipients the method returns before any template is loaded.
            if (string.IsNullOrEmpty(emailAddressesToString))
            {
                return;
            }
            string subject = SettingsHelper.LoadSetting("MaterialOrderCreatedEmailSubject", dc);
            string body = SettingsHelper.LoadSetting("MaterialOrderCreatedEmailBody", dc);
            // A missing body setting becomes "" before substitution.
            if (body == null)
            {
                body = "";
            }

            // Do substitutions
            subject = SubstituteMaterialOrderFields(subject, order, dc);
            body = SubstituteMaterialOrderFields(body, order, dc);

            // The mail is logged against the order id, and the company code from
            // GetCompanyCodeForOrder goes to SendMail.
            MailHelper.EmailParameters ep = new MailHelper.EmailParameters
            {
                Type = EmailType.MaterialOrderCreated,
                ToAddressString = emailAddressesToString,
                User = username,
                LookupId = order.Id.ToString(),
                LogMailSend = true,
                MailMessage = new MailMessage
                {
                    Subject = subject,
                    Body = body,
                    Priority = MailPriority.Normal
                }
            };

            MailHelper.SendMail(ep, GetCompanyCodeForOrder(order, dc), dc);
        }

        public static string GetOrderNoFromId(long id, ZalroniaDataContext dc)
        {
            // Returns OrderNo as text, or null when there is no live order with that id.
            return dc.MaterialOrders.Where(a => a.Id == id && a.Deleted == false).Select(a => a.OrderNo.ToString()).FirstOrDefault();
        }

        public static string GetOrderNoFromJobId(long id, ZalroniaDataContext dc)
        {
            // Both the job and its order must be non-deleted for a number to be returned.
            return dc.MaterialJobs.Where(a => a.Id == id && a.Deleted == false && a.MaterialOrder.Deleted == false)
                .Select(a => a.MaterialOrder.OrderNo.ToString()).FirstOrDefault();
        }

        public static List<MaterialOrderItem> GetOrderItemsFromId(long orderId, ZalroniaDataContext dc)
        {
            List<MaterialOrderItem> items = dc.MaterialOrderItems.Where(moi => moi.Deleted == false && moi.MaterialOrderId == orderId).ToList();
            return items;
        }

        public static MaterialOrder GetOrderFromId(int id, ZalroniaDataContext dc)
        {
            // Takes an int id and applies no Deleted filter.
            return dc.MaterialOrders.Where(x => x.Id == id).FirstOrDefault();
        }

        public static string GetCustOrderNoFromOrderId(long? orderId, ZalroniaDataContext dc)
        {
            // A null orderId gives ""; otherwise the CustOrderNo of the first matching row is
            // returned.
            if (orderId != null)
                return dc.MaterialOrders.Where(x => x.Id == orderId).FirstOrDefault().CustOrderNo;
            return "";
        }
        public static void SendMaterialOrderCreatedSMS(MaterialOrder order, ZalroniaDataContext dc)
        {
            // Nothing is sent unless this setting parses as true, and a missing message template
            // also stops it.
            bool useService = ParseHelper.ParseBool(SettingsHelper.LoadSetting("textingservicesendonordercreated", dc));
            if (useService)
            {
                string message = SettingsHelper.LoadSetting("MaterialOrderCreatedSmsMessage", dc);
                if (message == null)
                {
                    return;
                }

                message = SubstituteMaterialOrderFields(message, order, dc);
                string ohTel = "";
                string phoneNumber = ContactHelper.CheckForOverrideMobileTel(order.AccountId, order.AddressId, ModuleType.Material, dc);
                // An override mobile is used only when either SMS flag is set; it then replaces
                // both contact numbers.
                if (!string.IsNullOrEmpty(phoneNumber) && (order.OrderedBySMSSend || order.ContactSMSSend))
                {
                    SMSHelper.Send(order.AccountId, order.AddressId, message, phoneNumber, dc);
                }
                else
                {
                    if (order.OrderedBySMSSend && !String.IsNullOrEmpty(order.OrderedByTel))
                    {
                        SMSHelper.Send(order.AccountId, order.AddressId, message, order.OrderedByTel, dc);
                        // ohTel records the number already texted so that the site contact is not
                        // sent a second text to the same phone.
                        ohTel = order.OrderedByTel;
                    }
                    // ohTel is set only when the ordered-by text went out, so a site number equal
                    // to the ordered-by number still gets a text when the ordered-by flag is off.
                    if (order.ContactSMSSend && !String.IsNullOrEmpty(order.ContactTel) && order.ContactTel != ohTel)
                    {
                        SMSHelper.Send(order.AccountId, order.AddressId, message, order.ContactTel, dc);
                    }
                }
            }
        }

        /// <summary>
        /// The amount due is job PaymentTotal over live jobs that are neither converted nor
        /// pending, minus successful live payments on this order's live jobs net of successful
        /// refunds. For example, a total of 100 and a payment of 80 with a refund of 10 gives 100 -
        /// 70 = 30.
        /// </summary>
        public static decimal AnyPaymentOutstanding(MaterialOrder order, ZalroniaDataContext dc)
        {
            decimal pmtTotal = order.MaterialJobs.Where(r => r.Deleted == false && r.Status != (int)JobStatusType.JobConverted && r.Status != (int)JobStatusType.Pending).Sum(r => r.PaymentTotal.HasValue ? r.PaymentTotal.Value : 0);
            // Refunds are cast to decimal? so that a payment with no refunds, which sums to null
            // in the query, counts as 0.
            decimal? refundTotal = dc.Payments.Select(o => new { o, refunds = (decimal?)o.CreditCardTransactions.Where(x => x.Refund == true && x.Deleted == false && x.Success == true).Sum(x => x.RefundAmount.HasValue ? x.RefundAmount.Value : 0) }).Where(z => z.o.MaterialJob.Deleted == false && z.o.MaterialJob.MaterialOrder == order && z.o.Deleted == false && z.o.Success == true).Sum(p => (p.o.Value - (p.refunds == null ? 0 : p.refunds)));
            // When no payments match, the sum is null and is treated as 0, so the whole job total
            // is returned.
            return (pmtTotal - (refundTotal.HasValue ? refundTotal.Value : 0));
        }

        public static string GetItemTaxCode(long id, ZalroniaDataContext dc)
        {
            // Gives "" for an item with no TaxCodeId, and null when no item has the id.
            return dc.MaterialOrderItems.Where(x => x.Id == id).Select(x => x.TaxCodeId.HasValue ? x.TaxCode.Code : "").FirstOrDefault();
        }
    }
}
