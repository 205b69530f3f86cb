/*
 * Creates a new material order or updates an existing one from a flat set of form parameters,
 * saves it, and then handles contacts, copied lines, billing addresses, notifications and audit
 * logs. CreateUpdateMaterialOrder loads the order by id, or starts a new one with a fresh order
 * number. It copies and cleans the parameter values onto the order and resolves codes such as
 * area, zone, SIC code, account and address through the data context. It calls SubmitChanges more
 * than once because later steps need the database-generated order id. Existing orders log changes
 * to area, zone, SIC code and ordered-by before those values are overwritten. PPUEdited is a
 * separate small per-unit price calculation keyed on a haul sell code.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Zalronia.Core;
using FenbeNia;
using FenbeNia.Finance;
using FenbeNia.Lookups;
using FenbeNia.Lookups.Customers.Address;
using FenbeNia.Messaging;
using Zalronia.DataBase;
using FenbeNia.External;
using FenbeNia.External.WebPortal;

namespace FenbeNia
{
    public partial class MaterialOrderHelper
    {
        /// <summary>
        /// Returns the saved order, plus a coordinate script when geocoding succeeds. Most reads,
        /// writes and logs go through dc, while ldc is used only for the questionnaire change log.
        /// The method also writes back into param: AccountNo, Time and TransactionCutOffTime can
        /// all be rewritten.
        /// </summary>
        public static CreateUpdateOrderResult CreateUpdateMaterialOrder(NewOrderParameters param, string user, ZalroniaMessageContext mdc, ZalroniaDataContext dc, ZalroniaDataContext ldc)
        {
            var ret = new CreateUpdateOrderResult();
            MaterialOrder order = null;

            bool createNewOrder = false;
            if (param.OrderId.HasValue)
            {
                // An OrderId that matches no row leaves order null, so the block below creates a
                // brand-new order with a new order number rather than failing.
                order = dc.MaterialOrders.Where(x => x.Id == param.OrderId).FirstOrDefault();
            }

            if (order == null)
            {
                createNewOrder = true;
                // The order has no Id until the first SubmitChanges further down, so change
                // logging is skipped for new orders.
                order = new MaterialOrder()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    OrderNo = SettingsHelper.GetNextMaterialOrderNo(dc)
                };
            }
            // This is set on every save from the vehicle code, whether the order is new or
            // existing.
            order.RecurrenceScheduleVehicleId = VehicleHelper.GetVehicleIdFromCode(param.RecurrenceAutoScheduleVehicle, dc);

            //save old status to determine what actions to take 
            if (order.Status != GetStatusId(param.Status))
            {
                // Moving out of Deleted clears the Deleted flag, and moving into Deleted sets it.
                // Any other status change leaves the flag as it was.
                if (order.Status == (int)Zalronia.Core.Modules.Material.OrderStatusType.Deleted && GetStatusId(param.Status) != (int)Zalronia.Core.Modules.Material.OrderStatusType.Deleted)
                {
                    order.Deleted = false;
                }
                else if (GetStatusId(param.Status) == (int)Zalronia.Core.Modules.Material.OrderStatusType.Deleted)
                {
                    order.Deleted = true;
                }
                order.Status = GetStatusId(param.Status);
            }

            order.Pinned = param.Pinned;
            order.CustOrderNo = StringHelper.RemoveInvalidChrs(param.CustomerOrderNo);
            if (!string.IsNullOrEmpty(param.CustomerOrderNoExpires))
            {
                // Convert.ToDateTime parses using the current culture and throws a FormatException
                // on text it cannot read.
                order.CustOrderNoExpires = Convert.ToDateTime(param.CustomerOrderNoExpires);
            }
            else
            {
                order.CustOrderNoExpires = null;
            }
            if (!String.IsNullOrEmpty(param.CustOrderNoExpiresJobCount))
            {
                order.CustOrderNoExpiresJobCount = Convert.ToInt32(param.CustOrderNoExpiresJobCount);
            }
            else
            {
                order.CustOrderNoExpiresJobCount = null;
            }
            order.CashSale = param.CashSale;
            order.TTBC = param.TTBC;
            order.MoneyOutstanding = param.MoneyOutstanding;
            order.Flagged = param.Flagged;
            order.SplitJobsInGrouping = param.SplitJobsInGrouping;

            // Order spend is kept only when the feature is enabled and a value is given. The pound
            // sign is stripped before parsing, so "£120.50" becomes 120.50. Otherwise the spend is
            // cleared to null.
            if (param.EnableOrderSpend && !String.IsNullOrWhiteSpace(param.OrderSpend)) order.OrderSpend = Convert.ToDecimal(param.OrderSpend.Replace("£", ""));
            else order.OrderSpend = null;
            if (String.IsNullOrWhiteSpace(param.DefaultLoadSize))
            {
                order.LoadSize = null;
            }
            else
            {
                // A blank load size clears the value, and non-numeric text throws.
                order.LoadSize = Convert.ToInt32(param.DefaultLoadSize);
            }

            Address newAddress = null;

            // New order the account will need to be created and linked
            if (createNewOrder)
            {
                // get account id 
                order.AccountId = AccountHelper.GetOrCreateAccountIdFromAccountNo(StringHelper.RemoveInvalidChrs(param.AccountNo), StringHelper.RemoveInvalidChrs(param.AccountNo), StringHelper.RemoveInvalidChrs(param.OrderAddressDetail.AddressName), param.CashSale, null, user, dc);

                // When no account number was supplied but an account was resolved or created, its
                // code is written back into param and into both address details, so any address
                // created afterwards carries it.
                if (order.AccountId != null && String.IsNullOrEmpty(param.AccountNo))
                {
                    param.AccountNo = AccountHelper.GetAccountCodeFromAccountId((int)order.AccountId, dc);
                    param.OrderAddressDetail.AccountNo = param.AccountNo;
                    param.BillingAddressDetail.AccountNo = param.AccountNo;
                }

                // get address
                // create address if not already exist.  used for order by frontend
                // get address incl Area, sicCode, zone etc
                if (String.IsNullOrWhiteSpace(param.OrderAddressDetail.AddressNo))
                {
                    // new address
                    // check it doesnt exist before creating

                    var AddressExists = AddressHelper.AddressExists(order.AccountId, StringHelper.RemoveInvalidChrs(param.OrderAddressDetail.AddressName), StringHelper.RemoveInvalidChrs(param.OrderAddressDetail.Address1), param.OrderAddressDetail.PostCode, dc);
                    if (AddressExists == null)
                    {
                        newAddress = AddressHelper.CreateNewAddress(param.OrderAddressDetail, user, mdc, dc);
                    }
                    else
                    {
                        newAddress = AddressExists;
                    }
                }
                else
                {
                    // amend address - legacy
                    newAddress = AddressHelper.GetAddressFromAddressNo(param.OrderAddressDetail.AddressNo, dc);
                    // if primary address has changed create a new address
                    if ((newAddress != null && newAddress.Line1 != null ? newAddress.Line1.ToLower() : "") != (param.OrderAddressDetail.Address1 ?? "").ToLower())
                    {
                        //create new address
                        var AddressExists = AddressHelper.AddressExists(order.AccountId, param.OrderAddressDetail.AddressName, param.OrderAddressDetail.Address1, param.OrderAddressDetail.PostCode, dc);
                        if (AddressExists == null)
                        {
                            newAddress = AddressHelper.CreateNewAddress(param.OrderAddressDetail, user, mdc, dc);
                        }
                        else
                        {
                            newAddress = AddressExists;
                        }
                    }
                }

                // AddressId and DeliveryAddressNo are set only for new orders. Updates keep the
                // linked address even though the delivery text fields below are overwritten.
                order.AddressId = newAddress.Id;
                order.DeliveryAddressNo = newAddress.AddressNo.ToUpper();
            }

            //address
            order.DeliveryAddressName = param.OrderAddressDetail.AddressName.ToUpper();
            order.DeliveryAddressLine1 = param.OrderAddressDetail.Address1.ToUpper();
            order.DeliveryAddressLine2 = param.OrderAddressDetail.Address2.ToUpper();
            order.DeliveryAddressLine3 = param.OrderAddressDetail.Address3.ToUpper();
            order.DeliveryAddressLine4 = param.OrderAddressDetail.Address4.ToUpper();
            order.DeliveryAddressPostcode = param.OrderAddressDetail.PostCode.ToUpper();

            // The outlet override text is cleaned but not upper-cased, and the address number and
            // postcode are copied exactly as given.
            order.OutletOverrideAddressNo = param.OutletAddressDetail.AddressNo;
            order.OutletOverrideAddressName = StringHelper.RemoveInvalidChrs(param.OutletAddressDetail.AddressName);
            order.OutletOverrideAddressLine1 = StringHelper.RemoveInvalidChrs(param.OutletAddressDetail.Address1);
            order.OutletOverrideAddressLine2 = StringHelper.RemoveInvalidChrs(param.OutletAddressDetail.Address2);
            order.OutletOverrideAddressLine3 = StringHelper.RemoveInvalidChrs(param.OutletAddressDetail.Address3);
            order.OutletOverrideAddressLine4 = StringHelper.RemoveInvalidChrs(param.OutletAddressDetail.Address4);
            order.OutletOverrideAddressCounty = StringHelper.RemoveInvalidChrs(param.OutletAddressDetail.County);
            order.OutletOverrideAddressPostcode = param.OutletAddressDetail.PostCode;

            order.HaulageDirection = param.HaulageDirection;

            order.FromAddressAccessTime = AddressHelper.GetAccessTimeFromValue(param.OrderAddressDetail.FromAccessTime, dc);
            order.ToAddressAccessTime = AddressHelper.GetAccessTimeFromValue(param.OrderAddressDetail.ToAccessTime, dc);


            if (!String.IsNullOrWhiteSpace(param.BillingAddressDetail.Address1) && !String.IsNullOrWhiteSpace(param.BillingAddressDetail.PostCode))
            {
                var ExistingAddressId = AddressHelper.AddressIdExists(order.AccountId, param.BillingAddressDetail.AddressName, param.BillingAddressDetail.Address1, param.BillingAddressDetail.PostCode, dc);
                if (ExistingAddressId != null && ExistingAddressId > 0)
                {
                    order.AlternativeBillingAddressId = ExistingAddressId;
                }
                else
                {
                    order.AlternativeBillingAddressId = AddressHelper.CreateNewAddress(param.BillingAddressDetail, "ABA " + user, mdc, dc).Id;
                }
            }

            // Geocoding uses the upper-cased delivery fields. When it returns null, latitude and
            // longitude keep their previous values and the result's Geocode is left unset.
            var geocode = GeocodeHelper.GetPositionFromAddress(param.GeocodeUrl, order.DeliveryAddressName, order.DeliveryAddressLine1, order.DeliveryAddressLine2, order.DeliveryAddressLine3, order.DeliveryAddressLine4, order.DeliveryAddressPostcode, "", param.SearchCountry, param.GeocodeType, param.GeocodeKey);
            if (geocode != null)
            {
                order.Latitude = Convert.ToDecimal(geocode.Latitude);
                order.Longitude = Convert.ToDecimal(geocode.Longitude);
                // The postcode is JavaScript-encoded with surrounding quotes, so it lands in the
                // script as a string literal.
                ret.Geocode = string.Format("<script>var latitude={0};var longitude={1}; var searchPostcode={2};</script>", order.Latitude, order.Longitude, HttpUtility.JavaScriptStringEncode(order.DeliveryAddressPostcode, true));
            }

            if (order.AddressId != null)
            {
                // Whenever an address is linked, the account is re-derived from that address. This
                // overrides the account chosen above, and it also runs on updates.
                order.AccountId = AccountHelper.GetAccountIdFromAddressId((int)order.AddressId, dc);
            }


            // On updates only, the stored area code (or "" when there is none) is compared with
            // the requested code, and any difference is logged before the area is replaced.
            if ((order.AreaCode != null ? order.AreaCode.Code : "") != param.OrderAddressDetail.Area && !createNewOrder)
            {
                //Record changes
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, order.Id.ToString(), "Area", order.AreaCode != null ? order.AreaCode.Code : "", param.OrderAddressDetail.Area, dc, true);
            }
            // New orders set the foreign key id, while existing orders assign the looked-up
            // entity. The zone step below uses a different lookup helper in each case.
            if (createNewOrder)
            {
                order.AreaId = AreaHelper.GetAreaIdFromCode(param.OrderAddressDetail.Area, dc);
            }
            else
            {
                order.AreaCode = AreaHelper.GetAreaFromCode(param.OrderAddressDetail.Area, dc);
            }

            if ((order.Zone != null ? order.Zone.Code : "") != param.OrderAddressDetail.ZoneCode && !createNewOrder)
            {
                //Record changes
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, order.Id.ToString(), "Zone", order.Zone != null ? order.Zone.Code : "", param.OrderAddressDetail.ZoneCode, dc, true);
            }
            if (createNewOrder)
            {
                order.ZoneId = ZoneHelper.GetZoneIdFromCodeExclDeleted(param.OrderAddressDetail.ZoneCode, dc);
            }
            else
            {
                order.Zone = ZoneHelper.GetZoneFromCode(param.OrderAddressDetail.ZoneCode, dc);
            }

            if ((order.SicCode != null ? order.SicCode.Code : "") != param.OrderAddressDetail.SicCode && !createNewOrder)
            {
                //Record changes
                LoggedDataHelper.LogValue(LogTableType.MaterialOrder, order.Id.ToString(), "SIC Code", order.SicCode != null ? order.SicCode.Code : "", param.OrderAddressDetail.SicCode, dc, true);
            }
            // The SIC code is reassigned the same way for new and existing orders, after any
            // change has been logged above.
            order.SicCode = SicCodeHelper.GetSicCodeFromCode(param.OrderAddressDetail.SicCode, dc);

            order.AddressTypeId = AddressTypeHelper.GetIdFromCode(param.OrderAddressDetail.AddressTypeCode, dc);


            //HaulageCode
            if (String.IsNullOrWhiteSpace(param.HaulageCode))
            {
                order.HaulageRequired = null;
             }
            else
            {
                // Convert.ToChar(string) needs exactly one character: "L" works, but "LX" throws a
                // FormatException.
                order.HaulageRequired = Convert.ToChar(param.HaulageCode);
            }

            // The stored name is compared with the raw incoming value, before RemoveInvalidChrs is
            // applied below.
            if (order.OrderedBy != param.OrderedBy)
            {
                if (!createNewOrder)
                {
                    //Record changes
                    LoggedDataHelper.LogValue(LogTableType.MaterialOrder, order.Id.ToString(), "Ordered By", order.OrderedBy, param.OrderedBy, dc, true);
                }
            }
            // This takes the id from the hidden field; it may be replaced further down after the
            // ordered-by contact is created or updated.
            order.OrderedById = param.HiddenOrderedById;

            order.OrderedBy = StringHelper.RemoveInvalidChrs(param.OrderedBy);
            order.OrderedByTel = StringHelper.RemoveInvalidChrs(param.OrderedByTel);
            order.OrderedByEmail = StringHelper.RemoveInvalidChrs(param.OrderedByEmail);
            order.OrderedByEmailSend = param.OrderedByEmailSend;
            order.OrderedBySMSSend = param.OrderedBySMSSend;

            // Surnames are written only when they are saved separately; otherwise the earlier
            // values remain.
            if (param.SaveSurnameSeperately)
            {
                order.OrderedByContactSurname = StringHelper.RemoveInvalidChrs(param.OrderedBySurname);
                order.ContactSurname = StringHelper.RemoveInvalidChrs(param.ContactSurname);
            }

            // Contact types are set only when they are required and supplied, so a blank code
            // leaves the existing type unchanged.
            if (param.ContactTypeRequired)
            {
                if (!String.IsNullOrWhiteSpace(param.OrderedByContactType))
                {
                    order.OrderedByContactTypeId = ContactTypeHelper.GetContactTypeIdFromCode(param.OrderedByContactType, dc);
                }
                if (!String.IsNullOrWhiteSpace(param.AddressContactType))
                {
                    order.ContactTypeId = ContactTypeHelper.GetContactTypeIdFromCode(param.AddressContactType, dc);
                }
            }

            order.ContactId = param.ContactId;
            order.ContactName = StringHelper.RemoveInvalidChrs(param.ContactName);
            order.ContactTel = StringHelper.RemoveInvalidChrs(param.ContactTel);
            order.ContactEmail = StringHelper.RemoveInvalidChrs(param.ContactEmail);
            order.ContactEmailSend = param.ContactEmailSend;
            order.ContactSMSSend = param.ContactSMSSend;
            // An empty time defaults to midnight, so a date with Time "" is parsed as that date at
            // 00:00. This default is written back into param.
            if (param.Time == "") { param.Time = "00:00"; }
            if (string.IsNullOrEmpty(param.Date) == false)
            {
                order.Date = Convert.ToDateTime(param.Date + " " + param.Time);
            }
            else
            {
                order.Date = null;

            }
            if (!string.IsNullOrEmpty(param.Expires))
            {
                order.Expires = Convert.ToDateTime(param.Expires);
            }
            else
            {
                order.Expires = null;

            }

            order.Reference1 = param.Reference1;
            // Null external references become "" before cleaning, whereas Reference1 is copied
            // without cleaning.
            order.Reference2 = StringHelper.RemoveInvalidChrs(param.ExtRef1 != null ? param.ExtRef1 : "");
            order.Reference3 = StringHelper.RemoveInvalidChrs(param.ExtRef2 != null ? param.ExtRef2 : "");
            order.Reference4 = StringHelper.RemoveInvalidChrs(param.ExtRef3 != null ? param.ExtRef3 : "");


            // Parsing a time-only string such as "00:00" gives the current day's date at that
            // time.
            if (String.IsNullOrEmpty(param.TransactionCutOffTime)) param.TransactionCutOffTime = "00:00";
            order.CutOffTime = Convert.ToDateTime(param.TransactionCutOffTime);

            // Notes go through the XML character filter rather than RemoveInvalidChrs.
            order.Notes = StringHelper.RemoveInvalidXMLChrs(param.Notes);
            order.NotesPrivate = StringHelper.RemoveInvalidXMLChrs(param.NotesPrivate);
            order.ShortNotes = StringHelper.RemoveInvalidXMLChrs(param.ShortNotes);
            order.Analysis1 = StringHelper.RemoveInvalidChrs(param.Analysis1);
            order.Analysis2 = StringHelper.RemoveInvalidChrs(param.Analysis2);
            order.Analysis3 = StringHelper.RemoveInvalidChrs(param.Analysis3);

            // hook up more fields from db
            order.SourceId = SourceHelper.GetSourceIdFromCode(param.Source, dc);
            order.RepId = SalesRepHelper.GetSalesRepIdFromCode(param.Rep, dc);

            if (!string.IsNullOrWhiteSpace(param.Questionnaire))
            {
                // A changed questionnaire is logged to ldc. Non-numeric text throws, and a blank
                // value clears the link.
                if (order.QuestionnaireId != Convert.ToInt32(param.Questionnaire))
                {
                    LogHelper.Log(LogAction.Updated, string.Format("Order {0} Questionniare id changed to {1}", order.OrderNo, param.Questionnaire), order.AccountId, order.AddressId, order.Id.ToString(), LogType.Material, ldc);
                }
                order.QuestionnaireId = Convert.ToInt32(param.Questionnaire);
            }
            else
            {
                order.QuestionnaireId = null;
            }
            order.LicenceNumber = param.LicenceNumber;
            // The third-party contract number is overwritten only when one is supplied, so a blank
            // value keeps the old number.
            if (!String.IsNullOrEmpty(param.ThirdPartyContractNo)) order.ThirdPartyContractNo = param.ThirdPartyContractNo.ToUpper();

            order.ShowWBLoadingNotesTotals = param.ShowWBLoadingNotesTotals;

            if (createNewOrder)
                dc.MaterialOrders.InsertOnSubmit(order);

            // This first save inserts new orders and assigns order.Id, which the contact,
            // line-copy and logging steps below depend on.
            dc.SubmitChanges();

            if (param.AddOrderedByToContacts)
            {
                Contact newOrderedBy = null;
                if (param.SaveSurnameSeperately)
                {
                    // The ordered-by contact is tied to the order's account. Its full name joins
                    // first name and surname with a space, so "Jo" and "Smith" give "Jo Smith".
                    newOrderedBy = ContactHelper.CreateUpdateContact(order.AccountId, (int)order.AddressId, order.OrderedBy, order.OrderedByContactSurname, order.OrderedBy + ' ' + order.OrderedByContactSurname, order.OrderedByTel, "", order.OrderedByEmail, order.OrderedByContactTypeId, user, true, param.OrderedByCP, dc);
                }
                else
                {
                    newOrderedBy = ContactHelper.CreateUpdateContact(order.AccountId, (int)order.AddressId, "", "", order.OrderedBy, order.OrderedByTel, "", order.OrderedByEmail, order.OrderedByContactTypeId, user, true, param.OrderedByCP, dc);
                }
                if (newOrderedBy != null)
                {
                    order.OrderedById = newOrderedBy.Id;
                }
            }

            Contact newContact = null;

            if (param.SaveSurnameSeperately)
            {
                // The site contact is created or updated against the delivery address only, with
                // no account passed.
                newContact = ContactHelper.CreateUpdateContact(null, (int)order.AddressId, order.ContactName, order.ContactSurname, order.ContactName + ' ' + order.ContactSurname, order.ContactTel, "", order.ContactEmail, order.ContactTypeId, user, true, param.SiteContactByCP, dc);
            }
            else
            {
                newContact = ContactHelper.CreateUpdateContact(null, (int)order.AddressId, "", "", order.ContactName, order.ContactTel, "", order.ContactEmail, order.ContactTypeId, user, true, param.SiteContactByCP, dc);
            }
            if (newContact != null)
            {
                order.ContactId = newContact.Id;
            }

            // This second save stores the contact ids assigned above.
            dc.SubmitChanges();

            // This checks the incoming OrderId rather than createNewOrder. Non-deleted lines of
            // OldOrderId are copied onto the new order only when no OrderId was sent.
            if (!param.OrderId.HasValue)
            {
                if (param.OldOrderId.HasValue)
                {
                    var oldMatOrderLines = dc.MaterialOrderItems.Where(moi => moi.MaterialOrderId == param.OldOrderId && moi.Deleted == false);
                    if (param.UserCompanyId != null && param.RetrieveCompanyViaOutletForMaterial)
                    {
                        // Lines whose outlet has no company are kept; only lines whose outlet
                        // belongs to another company are dropped. For example, with UserCompanyId
                        // 3, an outlet with company 5 is excluded, but a line with no outlet is
                        // kept.
                        oldMatOrderLines = oldMatOrderLines.Where(a => ((a.Outlet != null && a.Outlet.CompanyId != null) ? a.Outlet.CompanyId == param.UserCompanyId : true));
                    }

                    if (oldMatOrderLines != null)
                    {
                        foreach (var moi in oldMatOrderLines)
                        {
                            // Each line is copied under the new order's id.
                            var newOilId = CopyMaterialOrderItem(Convert.ToInt32(moi.Id), user, order.Id, dc);
                        }
                    }
                }
            }

            // When asked, the billing address is added to the account, made the account's main
            // address, and saved in a third SubmitChanges.
            if (param.AlternativeCreateAsPrimaryAddress && order.AlternativeBillingAddressId != null && order.AccountId != null)
            {
                AccountAddressHelper.AddAddressToAccount((int)order.AlternativeBillingAddressId, (int)order.AccountId, true, user, dc);
                order.Account.Address = AddressHelper.GetAddressFromAddressId((int)order.AlternativeBillingAddressId, dc);
                dc.SubmitChanges();
            }

            // The web portal is sent the order only for web-enabled accounts when the portal
            // feature is on. The external send below runs on every save.
            if(order.Account != null && order.Account.WebEnabled && param.WebPortalEnabled)
            {
                WebPortalHelper.SendMaterialOrder(order.Id, user, true, dc, null);
            }

            ExternalMaterialOrderHelper.SendMaterialOrder(order.Id, dc, mdc);

            // New orders log a creation entry. Updates log "completed" when the status text is
            // exactly "Complete", and a general update entry otherwise.
            if (!param.OrderId.HasValue)
            {
                LoggedDataHelper.Log(LogAction.Created, "Material Order Created No: " + order.OrderNo, order.AccountId, order.AddressId, order.Id.ToString(), LogType.Material, dc, true);
            }
            else
            {
                if (param.Status == "Complete")
                    LoggedDataHelper.Log(LogAction.Updated, "Material Order No: " + order.OrderNo + " completed by: " + user, order.AccountId, order.AddressId, order.Id.ToString(), LogType.Material, dc, true);
                else
                    LoggedDataHelper.Log(LogAction.Updated, "Material Order Updated No: " + order.OrderNo + " updated by: " + user, order.AccountId, order.AddressId, order.Id.ToString(), LogType.Material, dc, true);
            }

            ret.Order = order;
            return ret;
        }


        /// <summary>
        /// Unless the code is "L" (case-insensitive), this returns the absolute difference between
        /// the two prices: ppu 12.50, haul 3.00 and code "T" give 9.50. With code "l" it returns
        /// 12.50. A null code throws.
        /// </summary>
        public static decimal PPUEdited(decimal ppu, decimal haulSellPPU, string haulSellCode)
        {
            if (haulSellCode.ToUpper() != "L")
            {
                return Math.Abs(ppu - haulSellPPU);
            }
            else
            {
                return Math.Abs(ppu);
            }
        }
    }

}
