/*
 * Builds a display model for one skip order, sends the order-created email and SMS, and picks the
 * company that owns an order. It also works out how much of an order is unpaid, fills @tag
 * templates from order fields, and saves order charges. The email and SMS paths both fill their
 * templates through SubstituteSkipOrderFields. That method's company tags, and the company code
 * passed to the mail sender, both come from GetCompanyForOrder, so they follow the same
 * outlet-then-account choice. Every method works on the caller's data context.
 * AddUpdateSkipOrderCharge commits its changes before it pushes the charge to the web portal,
 * writes logs and, for dated "permit" charges, creates or updates a permit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using ZalroniaStoreDatabase;
using System.Net.Mail;
using FenbeNia.External.WebPortal;

namespace FenbeNia
{
    public partial class SkipOrderHelper
    {

        // Get the full skip order details for a particular skip order
        public static OrderDetailsOut GetSkipOrderDetails(long id, bool allowPermitCopy, ZalroniaDataContext dc)
        {
            // The object is returned even when no order matches the id, with every field left at
            // its default value.
            OrderDetailsOut o = new OrderDetailsOut();

            // SingleOrDefault gives null when no order has this id and throws when more than one
            // does.
            SkipOrder so = dc.SkipOrders.SingleOrDefault(x => x.Id == id);

            if (so != null)
            {
                o.Id = so.Id;
                o.OrderNo = so.OrderNo;
                // The date is formatted as a short date in the current culture, and becomes an
                // empty string when the order has no date.
                o.Date = so.Date.HasValue ? so.Date.Value.ToShortDateString() : "";
                o.OrderedByName = so.OrderedBy;
                o.OrderedByTel = so.OrderedByTel;
                o.OrderedByEmail = so.OrderedByEmail;
                o.SiteContactName = so.ContactName;
                o.SiteContactTel = so.ContactTel;
                o.SiteContactEmail = so.ContactEmail;
                o.CustomerOrderNo = so.CustOrderNo;
                // Each linked record is null-checked, so a missing product, waste type, outlet,
                // area or supplier shows as an empty string rather than throwing. Product1 is the
                // link whose code and description fill the waste type fields.
                o.ProductCode = so.Product != null ? so.Product.Code : "";
                o.ProductDescription = so.Product != null ? so.Product.Description : "";
                o.WasteTypeCode = so.Product1 != null ? so.Product1.Code : "";
                o.WasteTypeDescription = so.Product1 != null ? so.Product1.Description : "";
                o.OutletCode = so.Outlet != null ? so.Outlet.Code : "";
                o.OutletName = so.Outlet != null ? so.Outlet.Name : "";
                o.Area = so.AreaCode != null ? so.AreaCode.Description : "";
                o.SupplierName = so.Supplier != null ? so.Supplier.Name : "";
                o.ContainerNo = so.ContainerNo;
                o.CashSale = so.CashSale;
                o.PrivateNotes = so.NotesPrivate;
                o.Notes = so.Notes;
                o.ExtRef1 = so.ExternalRef1;
                o.ExtRef2 = so.ExternalRef2;
                o.ExtRef3 = so.ExternalRef3;

                // The cross-hire flag depends only on a supplier being linked. The CH prices below
                // are copied whether or not that flag is set.
                o.ShowCrossHire = so.Supplier != null;
                o.DeliveryPrice = so.DeliveryPrice;
                o.ExchangePrice = so.ExchangePrice;
                o.CollectionPrice = so.CollectionPrice;
                o.WaitNLoadPrice = so.WaitandLoadPrice;
                o.RepositionPrice = so.RepositionPrice;

                o.CHDeliveryPrice = so.CHDeliveryPrice;
                o.CHExchangePrice = so.CHExchangePrice;
                o.CHCollectionPrice = so.CHCollectionPrice;
                o.CHWaitNLoadPrice = so.CHWaitandLoadPrice;
                o.CHRepositionPrice = so.CHRepositionPrice;

                // Without an account, AccountNo and AccountName keep their defaults.
                if (so.Account != null)
                {
                    o.AccountNo = so.Account.AccountNo;
                    o.AccountName = so.Account.Name;
                }

                List<string> addressBits = new List<string>();

                // The full address is built only when the order has a linked Address, but its
                // pieces come from the order's own delivery fields.
                if (so.Address != null)
                {
                    if (!string.IsNullOrEmpty(so.DeliveryAddressName))
                    {
                        addressBits.Add(so.DeliveryAddressName);
                    }
                    if (!string.IsNullOrEmpty(so.DeliveryAddressLine1))
                    {
                        addressBits.Add(so.DeliveryAddressLine1);
                    }
                    if (!string.IsNullOrEmpty(so.DeliveryAddressLine2))
                    {
                        addressBits.Add(so.DeliveryAddressLine2);
                    }
                    if (!string.IsNullOrEmpty(so.DeliveryAddressLine3))
                    {
                        addressBits.Add(so.DeliveryAddressLine3);
                    }
                    if (!string.IsNullOrEmpty(so.DeliveryAddressLine4))
                    {
                        addressBits.Add(so.DeliveryAddressLine4);
                    }
                    if (!string.IsNullOrEmpty(so.DeliveryAddressPostcode))
                    {
                        addressBits.Add(so.DeliveryAddressPostcode);
                    }

                    o.AddressFull = string.Join("\r\n", addressBits.ToArray());
                }

                // The last job's taken date prefers its vehicle schedule's date and falls back to
                // the job's own date.
                SkipJob sj = SkipJobHelper.GetLastJobForOrder(id, dc);

                if (sj != null)
                {
                    o.LastJobTicketNo = sj.TicketNo;
                    o.LastJobDateTaken = sj.VehicleSchedule != null ? sj.VehicleSchedule.Date : sj.Date;
                    o.LastJobTypeIn = sj.Type;
                    o.LastJobStatus = JobHelper.GetStatusTypeText(sj.Status);
                }

                // Extra charges come from GetSkipOrderCharges, with allowPermitCopy passed
                // straight through.
                o.ExtraCharges = GetSkipOrderCharges(so.Id, false, false, allowPermitCopy, dc);
            }

            return o;
        }

        // Send email to customer after skip order is created
        public static void SendSkipOrderCreatedEmail(SkipOrder order, string username, ZalroniaDataContext dc)
        {
            List<string> recipients = new List<string>();

            // An override address, when one is found for the account and address, replaces both
            // the ordered-by and site contact addresses.
            string overrideEmailAddress = ContactHelper.CheckForOverrideEmail(order.AccountId, order.AddressId, ModuleType.Skip, dc);
            
            string orderedbyEmail = !string.IsNullOrEmpty(overrideEmailAddress) ? overrideEmailAddress : (order.OrderedByEmail ?? "").Trim();
            string contactEmail = !string.IsNullOrEmpty(overrideEmailAddress) ? overrideEmailAddress : (order.ContactEmail ?? "").Trim();
            bool att = AppConfig.Value.Email.SendMailOnSkipOrderCreated;

            if (order.OrderedByEmailSend && !string.IsNullOrEmpty(orderedbyEmail))
            {
                recipients.Add(orderedbyEmail);
            }

            // When an override is in use, or both contacts share one address, the Contains check
            // stops the same address from being added twice. The match is exact, so the same
            // address in different letter case still counts as two.
            if (order.ContactEmailSend && !string.IsNullOrEmpty(contactEmail) && !recipients.Contains(contactEmail))
            {
                recipients.Add(contactEmail);
            }

            // Recipients are joined with semicolons into a single address string for the mail
            // helper.
            string totalAddress = string.Join(";", recipients.ToArray());

            // When neither contact is flagged to receive mail, or neither has an address, nothing
            // is loaded or sent.
            if (string.IsNullOrEmpty(totalAddress))
            {
                return;
            }

            string subject = SettingsHelper.LoadSetting("SkipOrderCreatedEmailSubject", dc);
            string body = SettingsHelper.LoadSetting("SkipOrderCreatedEmailBody", dc);

            // With no body setting, no mail is sent. The subject and body are both filled from the
            // order before sending.
            if (body != null)
            {
                subject = SubstituteSkipOrderFields(subject, order, dc);
                body = SubstituteSkipOrderFields(body, order, dc);

                MailHelper.EmailParameters emailParams = new MailHelper.EmailParameters
                {
                    Type = Zalronia.Core.EmailType.SkipOrder,
                    ToAddressString = totalAddress,
                    User = username,
                    LookupId = order.Id.ToString(),
                    LogMailSend = true,
                    MailMessage = new MailMessage()
                    {
                        Subject = subject,
                        Body = body,
                        Priority = MailPriority.Normal
                    }
                };

                // The company code passed to the mail helper comes from the outlet-then-account
                // lookup below.
                MailHelper.SendMail(emailParams, GetCompanyCodeForOrder(order, dc), dc);
            }
        }

        // Send SMS to customer after skip order is created
        public static void SendSkipOrderCreatedSMS(SkipOrder order, ZalroniaDataContext dc)
        {
            // The whole SMS path is gated by the textingservicesendonordercreated setting.
            bool smsTexting = ParseHelper.ParseBool(SettingsHelper.LoadSetting("textingservicesendonordercreated", dc));

            if (smsTexting)
            {
                string body = SettingsHelper.LoadSetting("SkipOrderCreatedSmsMessage", dc);
                if (body != null)
                {
                    body = SubstituteSkipOrderFields(body, order, dc);
                    string number = "";
                    string overrideMobile = ContactHelper.CheckForOverrideMobileTel(order.AccountId, order.AddressId, ModuleType.Skip, dc);
                    // An override mobile takes precedence. It receives exactly one message when
                    // either contact is flagged for SMS, and the contacts' own numbers are then
                    // ignored.
                    if (!string.IsNullOrEmpty(overrideMobile) && (order.OrderedBySMSSend || order.ContactSMSSend))
                    {
                        SMSHelper.Send(order.AccountId, order.AddressId, body, overrideMobile, dc);
                    }
                    else
                    {
                        // The ordered-by number is remembered so that the site contact is not
                        // texted again when both share the same number.
                        if (order.OrderedBySMSSend && !string.IsNullOrEmpty(order.OrderedByTel))
                        {
                            SMSHelper.Send(order.AccountId, order.AddressId, body, order.OrderedByTel, dc);
                            number = order.OrderedByTel;
                        }

                        // The comparison is exact text, so the same number written differently
                        // receives two messages.
                        if (order.ContactSMSSend && !string.IsNullOrEmpty(order.ContactTel) && order.ContactTel != number)
                        {
                            SMSHelper.Send(order.AccountId, order.AddressId, body, order.ContactTel, dc);
                        }
                    }
                }
            }
        }

        // Find the code for the company associated with the account/address on a skip booking
        public static string GetCompanyCodeForOrder(SkipOrder order, ZalroniaDataContext dc)
        {
            // A null order gives an empty code rather than an exception.
            if (order == null)
            {
                return "";
            }

            Company company = GetCompanyForOrder(order, dc);
            return company != null ? company.CompanyCode : "";
        }

        //Find the company associated with the account/address on a skip booking
        public static Company GetCompanyForOrder(SkipOrder order, ZalroniaDataContext dc)
        {
            if (order == null)
            {
                return null;
            }

            // The retrievecompanyviaoutletforskip setting is read with true as the fallback value.
            // When it is on and the outlet has a company, that company wins over the account's.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforskip", dc), true))
            {
                if (order.Outlet != null && order.Outlet.Company != null)
                {
                    return order.Outlet.Company;
                }
            }

            // The account's company is used when the outlet route is off or yields nothing. With
            // neither available, the result is null.
            if (order.Account != null && order.Account.Company != null)
            {
                return order.Account.Company;
            }

            return null;
        }

        /// <summary>
        /// Gives the job total minus net payments, so an overpaid order returns a negative value.
        /// </summary>
        public static decimal AnyPaymentOutstanding(SkipOrder order, ZalroniaDataContext dc)
        {
            // Only live jobs count: those not deleted, cancelled or unconfirmed. A job with no
            // payment total adds 0.
            decimal jobtotal = order.SkipJobs.Where(r => r.Deleted == false && r.Status != (int)JobStatusType.Cancelled && r.Status != (int)JobStatusType.UNCONFIRMED).Select(r => (r.PaymentTotal == null) ? 0 : r.PaymentTotal.Value).Sum();

            // Each successful, non-deleted payment on a non-deleted job of this order counts its
            // value minus its successful, non-deleted refunds. This filter does not exclude
            // cancelled jobs. For example, jobs of 100 and 50 and one payment of 80 with a 10
            // refund give 150 - 70 = 80.
            decimal? paymenttotal = (from o in dc.Payments
                                         where o.SkipJob.Deleted == false && o.SkipJob.SkipOrder == order && o.Deleted == false && o.Success == true
                                         select new { o, refunds = o.CreditCardTransactions.Where(x => x.Refund == true && x.Deleted == false && x.Success == true).Sum(x => x.RefundAmount) }).Sum(x => x.o.Value - (x.refunds == null ? 0 : x.refunds));

            // The nullable sum is null when no payments match, and that case is treated as 0 paid.
            return jobtotal - (paymenttotal.HasValue ? paymenttotal.Value : 0);
        }

        // Substitute @tags for figures on a skip booking
        public static string SubstituteSkipOrderFields(string s, SkipOrder order, ZalroniaDataContext dc)
        {
            // The waste type stays empty when the order has none. The lookup can also return null
            // when no product matches.
            string wastetype = "";

            if (order.WasteTypeId != null)
                wastetype = dc.Products.Where(p => p.Id == order.WasteTypeId).Select(p => p.Description).FirstOrDefault();

            // Each tag is replaced with a case-sensitive match. When a replacement value is null,
            // string.Replace removes the tag, so missing fields leave no placeholder behind.
            s = s.Replace("@orderid", order.Id.ToString());
            s = s.Replace("@orderno", order.OrderNo);
            s = s.Replace("@orderdate", order.Date.HasValue ? order.Date.Value.ToShortDateString() : "");
            s = s.Replace("@orderedby", order.OrderedBy);
            s = s.Replace("@createdby", order.CreatedBy);
            s = s.Replace("@createddate", order.Created.HasValue ? order.Created.Value.ToShortDateString() : "");
            s = s.Replace("@createdtime", order.Created.HasValue ? order.Created.Value.ToShortTimeString() : "");
            s = s.Replace("@productcode", order.Product != null ? order.Product.Code : "");
            s = s.Replace("@productdescription", order.Product != null ? order.Product.Description : "");

            // Only the delivery name, first address line and postcode have tags.
            s = s.Replace("@deliveryaddressname", order.DeliveryAddressName);
            s = s.Replace("@deliveryaddressline1", order.DeliveryAddressLine1);
            s = s.Replace("@deliveryaddresspostcode", order.DeliveryAddressPostcode);

            s = s.Replace("@wastetype", wastetype);
            // The friendlyname setting is read for the order's creator, not for the user sending
            // the message.
            s = s.Replace("@friendlyname", SettingsHelper.LoadSetting("friendlyname", order.CreatedBy, dc));

            // Prices use two decimals, so 75.5 becomes "75.50". A missing price removes its tag.
            s = s.Replace("@deliveryprice", order.DeliveryPrice.HasValue ? string.Format("{0:0.00}", order.DeliveryPrice) : "");
            s = s.Replace("@collectionprice", order.CollectionPrice.HasValue ? string.Format("{0:0.00}", order.CollectionPrice) : "");
            s = s.Replace("@exchangeprice", order.ExchangePrice.HasValue ? string.Format("{0:0.00}", order.ExchangePrice) : "");
            s = s.Replace("@repositionprice", order.RepositionPrice.HasValue ? string.Format("{0:0.00}", order.RepositionPrice) : "");
            s = s.Replace("@waitnloadprice", order.WaitandLoadPrice.HasValue ? string.Format("{0:0.00}", order.WaitandLoadPrice) : "");

            s = s.Replace("@customerorderno", order.CustOrderNo);

            // Without a tonnage charge, all four tonnage tags are blanked so that templates never
            // show raw tags.
            if (order.TonnageCharge)
            {
                s = s.Replace("@tonncharge", order.TonnageChargeValue.HasValue ? string.Format("{0:0.00}", order.TonnageChargeValue) : "");
                s = s.Replace("@tonnover", order.TonnageOverTNS.HasValue ? order.TonnageOverTNS.ToString() : "");
                s = s.Replace("@tonnmin", order.TonnageMin.HasValue ? order.TonnageMin.ToString() : "");
                s = s.Replace("@tonnmax", order.TonnageMax.HasValue ? order.TonnageMax.ToString() : "");
            }
            else
            {
                s = s.Replace("@tonncharge", "");
                s = s.Replace("@tonnover", "");
                s = s.Replace("@tonnmin", "");
                s = s.Replace("@tonnmax", "");
            }

            // Company tags are filled last, using the same outlet-then-account company as the mail
            // sender.
            string companyCode = SkipOrderHelper.GetCompanyCodeForOrder(order, dc);

            s = CompanyHelper.ReplaceCompanyTags(s, CompanyHelper.GetCompanyDetails("", companyCode, dc));

            return s;
        }

        /// <summary>
        /// Creates a charge when ChargeId is null, otherwise updates the stored one. It saves the
        /// charge, sends it to the web portal, logs it and returns the charge's id.
        /// </summary>
        public static long AddUpdateSkipOrderCharge(SkipOrderChargeParams param, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Quantity used when none is supplied.
            int qty = 1;

            SkipOrderCharge _charge = null;
            decimal? oldprice = null;
            decimal? newtotal = null;
            string tmplog;
            LogAction act = LogAction.CREATE;

            if (param.ChargeId == null)
            {
                _charge = new SkipOrderCharge
                {
                    Created = DateTime.Now,
                    LastModified = DateTime.Now,
                    LastModifiedBy = param.Username
                };
                tmplog = "Added Order Charge Id {0}";
            }
            else
            {
                _charge = dc.SkipOrderCharges.FirstOrDefault(a => a.Id == param.ChargeId.Value);
                tmplog = "Updated Order Charge Id {0}";
                act = LogAction.UPDATE;
            }

            _charge.OrderId = param.OrderId;
            _charge.Product = ProductHelper.GetProductFromCode(param.ExtraProduct, dc);
            _charge.ProductDescriptionOverride = param.ExtraProductDescription;
            _charge.UnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(param.ExtraUnit, dc, true); // Make sure we use the unit we have been passed on update rather than looking it up on the product
            _charge.OutletId = OutletHelper.GetOutletIdFromCode(param.ExtraOutlet, dc);
            _charge.LookupCode = param.ExtraLookup;
            _charge.Ref = param.ExtraRef;
            _charge.RequiredCharge = param.ExtraRequired;
            _charge.PreviousSystemPermit = param.PermitPreviousFlag;
            _charge.Hidden = param.HideOnOrder;
            // The previous recurrence flag is kept so that a change can be logged after saving. A
            // new charge starts with the entity's default.
            bool exRecurrenceUse = _charge.UseOnRecurrenceJobCreation;
            _charge.UseOnRecurrenceJobCreation = param.ExtraRecurrenceUseOnJobCreation;
            _charge.CustOrderNo = param.ExtraCustomerOrderNo;
            _charge.BuyOrSell = param.BuyOrSell;
            _charge.PeriodicChargeType = param.PeriodChargeTypeId;

            // The old unit price is kept to decide later whether a permit total must be
            // recalculated.
            oldprice = _charge.PPU;

            // An empty price sets the unit price to 0. Convert.ToDecimal uses the current culture
            // and throws on text it cannot parse. The Total assigned here is replaced by Qty * PPU
            // further down.
            if (!string.IsNullOrEmpty(param.ExtraPrice))
            {
                _charge.PPU = Convert.ToDecimal(param.ExtraPrice);
                _charge.Total = Convert.ToDecimal(param.ExtraPrice);
            }
            else
            {
                _charge.PPU = 0;
            }

            if (!string.IsNullOrEmpty(param.ExtraPriceCC))
            {
                _charge.CHPPU = Convert.ToDecimal(param.ExtraPriceCC);
            }

            if (!string.IsNullOrEmpty(param.ExtraDate))
            {
                _charge.AssociatedDate = Convert.ToDateTime(param.ExtraDate);
            }

            // A missing quantity defaults to 1.
            if (!String.IsNullOrEmpty(param.ExtraQty))
            {
                _charge.Qty = Convert.ToDecimal(param.ExtraQty);
            }
            else
            {
                _charge.Qty = qty;
            }

            // For example, quantity "3" and price "25" give a total of 75. With no price, the
            // total is 0.
            _charge.Total = _charge.Qty * _charge.PPU;

            // Only new charges are inserted. Updated ones are already tracked by the context.
            if (param.ChargeId == null)
            {
                dc.SkipOrderCharges.InsertOnSubmit(_charge);
            }

            // Changes are saved before the portal call and the logs, so a new charge's
            // database-generated Id is available to them.
            dc.SubmitChanges();

            WebPortalHelper.SendSkipOrderCharge(_charge, param.Username, dc, false);

            string operation = "Added";

            if (param.ChargeId != null)
            {
                operation = "Updated";
            }

            // The log text replaces the earlier tmplog value. It lists the product, unit and
            // outlet (or "no ..." when a link is missing), the quantity, the price as currency and
            // the charge id.
            tmplog = string.Format("{0} Order Charge for {1}, {2}, {3}, {4}, {5}, {6}", operation, _charge.Product != null ? _charge.Product.Code : "no product", _charge.UnitOfSale != null ? _charge.UnitOfSale.Code : "no unit", _charge.Outlet != null ? _charge.Outlet.Code : "no outlet", _charge.Qty, string.Format("{0:C}", _charge.PPU), _charge.Id);
            LogHelper.Log(act, tmplog, _charge.SkipOrder.AccountId, _charge.SkipOrder.AddressId, Convert.ToString(_charge.SkipOrder.Id), LogType.SKIP, dc);

            string eClit = string.Format("EC Product: {0}, Unit: {1}, Use on Recurrence", param.ExtraProduct, param.ExtraUnit);
            // The recurrence flag is written to the data log only when its value changed, as a
            // Yes/No pair.
            if (exRecurrenceUse != _charge.UseOnRecurrenceJobCreation)
            {
                LoggedDataHelper.LogValue(LogTableType.SKIP_CHARGES, _charge.SkipOrder.Id.ToString(), eClit, exRecurrenceUse ? "Yes" : "No", _charge.UseOnRecurrenceJobCreation ? "Yes" : "No", dc, true);
            }

            // A charge whose product code is "permit", in any letter case, also drives a permit
            // record.
            if (param.ExtraProduct.ToLower() == "permit")
            {
                // A new permit total is set for a new charge, or for an update whose unit price
                // changed. Otherwise it stays null. For example, an update that keeps a price of
                // 30 passes null.
                if (param.ChargeId != null && oldprice != _charge.PPU)
                {
                    newtotal = _charge.PPU * _charge.Qty;
                }
                else
                {
                    if (param.ChargeId == null)
                    {
                        newtotal = _charge.PPU * _charge.Qty;
                    }
                }

                // A permit is created or updated only when the charge has an associated date,
                // which becomes the permit's end date argument.
                if (_charge.AssociatedDate != null)
                {

                    int? existingpermitid = null;

                    // For an update, the existing live permit linked to this order and charge is
                    // looked up so it can be updated instead of duplicated.
                    if (param.ChargeId != null)
                    {
                        existingpermitid = dc.Permits.Where(a => a.Deleted == false && a.SkipOrderId == _charge.OrderId && a.SkipOrderCharge.Id == _charge.Id).Select(a => a.Id).FirstOrDefault();
                    }

                    // The start date is the order's CreatedUserDate when permituseorderdateasstart
                    // is on (false when unset) and that date exists. Otherwise it is the order
                    // date, and otherwise the current time.
                    DateTime orderdate = DateTime.Now;

                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("permituseorderdateasstart", dc), false) && _charge.SkipOrder != null && _charge.SkipOrder.CreatedUserDate.HasValue)
                    {
                        orderdate = _charge.SkipOrder.CreatedUserDate.Value;
                    }
                    else if (_charge.SkipOrder != null && _charge.SkipOrder.Date.HasValue)
                    {
                        orderdate = _charge.SkipOrder.Date.Value;
                    }

                    // The charge's lookup code, reference, unit price, quantity, previous-permit
                    // flag and the computed total are passed on, along with both data contexts.
                    PermitHelper.CreateUpdatePermit(existingpermitid, 
                        _charge.SkipOrder.AccountId, _charge.SkipOrder.AddressId, _charge.OrderId.Value, _charge.Id, null, _charge.LookupCode, orderdate, _charge.AssociatedDate.Value, param.Username, false, null, null, param.ExtraRef, "", newtotal, _charge.PPU, _charge.Qty, param.PermitPreviousFlag, dc, dcImage);
                }
            }

            // Returns the saved charge's id, which is the generated id for a new charge.
            return _charge.Id;
        }
    }
}
