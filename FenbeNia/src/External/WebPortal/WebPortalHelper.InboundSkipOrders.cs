/*
 * Imports records sent from the web portal, held in stored external messages, into local skip
 * orders, skip order charges, permits and skip job charges. Each method loads the undeleted
 * message by id and looks for an undeleted local row with the same PortalId, building a new row if
 * none is found. It copies the message's values onto that row, inserts it when new and calls
 * SubmitChanges on the shared data context. Skip orders arrive as one serialized object; the other
 * three arrive as key/value items, and any foreign key given as a portal id is turned into a local
 * id by finding the row that carries that PortalId, so referenced records must be imported first
 * or the link is left as it was. Every method catches all exceptions and only logs them.
 */
using System;
using System.Linq;
using FenbeNia.Lookups;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.DataBase;
using LanbeZo;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        #region CreateSkipOrder
        /// <summary>
        /// Builds or updates a local skip order from the serialized "skiporderobject" item of
        /// message msgId, optionally creating a new site address first. After saving, it confirms
        /// the row to the portal, sends back the order number, and sends the new address when one
        /// was made.
        /// </summary>
        public static void CreateSkipOrderObject(Int64 msgId, string user, ZalroniaMessageContext mc, ZalroniaDataContext dc)
        {
            try
            {
                // Soft-deleted messages are ignored, so a message marked Deleted yields no order
                // at all.
                ExternalMsg externalMessage = dc.ExternalMsgs.FirstOrDefault(extMess => extMess.Deleted == false && extMess.Id == msgId);
                // The null-conditional chain makes a missing message and a message without an
                // undeleted "skiporderobject" item end the same way: skipOrderItem is null and the
                // method returns without writing anything.
                ExternalMsgItem skipOrderItem = externalMessage?.ExternalMsgItems.FirstOrDefault(keyObject => keyObject.Deleted == false && keyObject.Key == "skiporderobject");

                if (skipOrderItem == null) return;
               
                // The cast assumes the serialized payload is a SmallSkipOrder; any other type
                // throws InvalidCastException, which the catch below only logs.
                var skipOrder = (SmallSkipOrder) SerializationHelper.DeSerializeAnObject(skipOrderItem.Value, "skiporderobject");
                bool isNewObject = false;
                // Kept before the address step so the lookup below uses the portal id exactly as
                // it arrived.
                Int64? portalId = skipOrder.SkipOrderId;
                // If the helper returns null for an unknown account, reading AccountNo on the next
                // line throws, and the catch below logs it before anything has been saved.
                var account = AccountHelper.GetAccountFromAccountId((Int32)skipOrder.ZalroniaAccountId, dc);
                var AccNo = account.AccountNo;

                // Site Address - If new address is Y take address else use the address Id 
                if (skipOrder.NewAddress)
                {
                    // WS / WSP Error: If we have given permission to create a new Address then we should be asking Up and if not then reverting to finding the entry
                    var addr = new AddressHelper.AddressParams
                    {
                        AccountNo = AccNo,
                        AddressName = skipOrder.SiteName,
                        Address1 = skipOrder.SiteAddress1,
                        Address2 = skipOrder.SiteAddress2,
                        Address3 = skipOrder.SiteAddress3,
                        Address4 = skipOrder.SiteTown,
                        County = null, // `@County` nvarchar(50),
                        PostCode = skipOrder.SitePostcode,
                        AddressTypeCode = null, // `@AddressTypeCode` nvarchar(10),
                        ZoneCode = ZoneHelper.GetZoneCodeFromPostCode(skipOrder.SitePostcode, dc),
                        Area = AreaPostcodeHelper.GetAreaCodeFromPostcode(skipOrder.SitePostcode, dc), // 1-9 this allows it to be set to one of the 9 `AreaPostcode` or an `Area.Code`
                        Rep = null,
                        SicCode = null,
                        SicCodeId = null,
                        FromAccessTime = DateTime.Now.ToString(),
                        ToAccessTime = null,
                        CashSale = false,
                        WasteAnalyzerRequired = false
                    };
                    // The new address is created before the order is saved, so a failure later in
                    // this method leaves the address in place without an order.
                    var newAddress = AddressHelper.CreateNewAddress(addr, user, mc,dc);
                    // Overwrites the incoming address id so that the order, set from
                    // skipOrder.AddressId below, points at the address just created rather than
                    // one chosen on the portal.
                    skipOrder.AddressId = newAddress.Id;
                }
                // An existing undeleted order with this PortalId is updated in place; a resent
                // message therefore changes the same row instead of adding a duplicate.
                var skip = dc.SkipOrders.FirstOrDefault(x => x.PortalId == portalId && x.Deleted == false);
                if (skip == null)
                {
                    // Drives the InsertOnSubmit below; an order found by the lookup is already
                    // tracked and needs no insert.
                    isNewObject = true;
                    // Only new orders draw an order number from the settings sequence, so updates
                    // keep the number the order was first given.
                    skip = new SkipOrder()
                    {
                        OrderNo = SettingsHelper.GetNextSkipOrderNo(dc).ToString(),
                        Created = DateTime.Now,
                        CreatedUserDate = DateTime.Now,
                        
                    };
                }
                //== the "portalcreated" flag is just a way to improve performance, when the object was created because of the export, 
                //== we won't need to compare them programatically, just by calling the function against the DB 
                skip.AccountId = account.Id;
                // Setting the Account reference as well as AccountId keeps the tracked association
                // consistent with the foreign key before SubmitChanges.
                skip.Account = account;
                // After a new address is created this is newAddress.Id; otherwise it is the
                // address id supplied by the portal.
                skip.AddressId = skipOrder.AddressId.ToInt32();
                skip.OrderedBy = skipOrder.RequestedByName;
                skip.OrderedByTel = skipOrder.RequestedByTel;
                skip.OrderedByEmail = skipOrder.RequestedByEmail;
                skip.ContactName = skipOrder.SiteContactName;
                skip.ContactEmail = skipOrder.SiteContactEmail;
                skip.ContactTel = skipOrder.SiteContactTel;
                skip.CustOrderNo = skipOrder.CustomerOrderNumber;
                // The current time is passed to ToDefaultedDateTime as the default to use for the
                // expiry.
                skip.CustOrderNoExpiresDate = skipOrder.Expires.ToDefaultedDateTime(DateTime.Now);
                // The delivery address is copied as text onto the order from the site fields,
                // whether or not a new address row was created.
                skip.DeliveryAddressName = skipOrder.SiteName;
                skip.DeliveryAddressLine1 = skipOrder.SiteAddress1;
                skip.DeliveryAddressLine2 = skipOrder.SiteAddress2;
                skip.DeliveryAddressLine3 = skipOrder.SiteAddress3;
                skip.DeliveryAddressLine4 = skipOrder.SiteTown;
                skip.DeliveryAddressPostcode = skipOrder.SitePostcode;
                // The product is resolved from its code; the result is assigned whether or not the
                // helper found a match.
                skip.Product = ProductHelper.GetProductFromCode(skipOrder.ProductCode, dc);
                skip.PortalCreated = true;
                skip.PortalId = skipOrder.SkipOrderId;
                // Waste type is optional: with no code, or a code that matches no product,
                // WasteTypeId keeps its current value.
                if (skipOrder.WasteTypeCode != null)
                {
                    var wasteType = ProductHelper.GetProductFromCode(skipOrder.WasteTypeCode, dc);
                    if (wasteType != null) skip.WasteTypeId = wasteType.Id;
                }
                skip.Date = skipOrder.OrderDate;
                // Prefixing a space and trimming turns a null OrderTime into an empty string
                // instead of null; for example null becomes " " and then "", while " 09:30 "
                // becomes "09:30".
                skip.Time = (" " + skipOrder.OrderTime).Trim();
                // Only the exact, case-sensitive value "onroad" requires a permit; null, "OnRoad"
                // or any other location gives false.
                skip.PermitRequired = skipOrder.SkipLocation == "onroad";
                skip.Notes = skipOrder.Notes;
                // Every import, including an update of an existing order, resets the status to
                // unaccepted-from-portal.
                skip.Status = (int)(Zalronia.Core.Modules.Skip.OrderStatusType.UnacceptedPortal);
                // Created and CreatedBy are stamped only for new rows, so updates keep their
                // original audit values.
                if (isNewObject)
                {
                    skip.Created = DateTime.Now;
                    skip.CreatedBy = user;
                    dc.SkipOrders.InsertOnSubmit(skip);
                }
                // Saving here gives a new order its database Id, which the confirmation call below
                // sends back alongside the portal id.
                dc.SubmitChanges();

                // AreaPortcode is no longer used in the calculations, so here I'm adding the area code using the Postcode data from the user.
                if (skip.AreaId == null && !string.IsNullOrEmpty(skip.DeliveryAddressPostcode))
                {
                    // The value is read as an area code from the delivery postcode and then
                    // resolved to an area id.
                    string zoneCode = AreaPostcodeHelper.GetAreaCodeFromPostcode(skip.DeliveryAddressPostcode, dc);
                    if (!string.IsNullOrEmpty(zoneCode))
                    {
                        // AreaId is filled only when the order has none yet, so an area already on
                        // the order is not replaced; this assignment happens after the
                        // SubmitChanges above.
                        skip.AreaId = AreaHelper.GetAreaIdFromCode(zoneCode, dc);
                    }
                }
                // Orders with no PortalId are neither confirmed nor sent an order number.
                if (skip.PortalId.HasValue)
                {
                    // Reports the pair of portal id and local Id so the portal can match its row
                    // to the imported one.
                    SendRowConfirmationReceived("skiporder", (long)skip.PortalId, skip.Id, user, dc);
                    // Sends the local order number, which for a new order was drawn from the
                    // sequence when the row was built.
                    SendOrderNumberToPortal(skip.Id, "Portal User", dc, skip.OrderNo);
                }
                if (skipOrder.NewAddress)
                {
                    // Only addresses created in this call are sent back; GetValueOrDefault turns a
                    // null AddressId into 0.
                    SendAddress(skip.AddressId.GetValueOrDefault(), "Portal User", dc);
                }
            }
            catch (Exception ex)
            {
                // All failures, including bad data and database errors, end here and are only
                // logged; whatever was already submitted stays saved.
                LogHelper.LogErrorTo4Net($"An unexpected error occurred in the inbound Website updater. Message: {ex.Message}, Stack: {ex.StackTrace}");
            }
        }
        #endregion

        #region CreateSkipOrderCharge
        /// <summary>
        /// Builds or updates a local skip order charge from the key/value items of message msgId,
        /// then confirms it to the portal when it has a portal id.
        /// </summary>
        public static void CreateSkipOrderCharge(Int64 msgId, string user, ZalroniaDataContext dc)
        {
            try
            {
                // A missing or soft-deleted message makes the method do nothing.
                var externalMessage = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
                if (externalMessage != null)
                {
                    Int64? PortalId = null;
                    bool isNewObject = false;
                    // This pre-read matches the key "portalskiporderchargeid" exactly, whereas the
                    // loop below lowercases keys; it only decides which existing row, if any, is
                    // updated.
                    var temp = externalMessage.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalskiporderchargeid").Select(x => x.Value).FirstOrDefault();
                    if(!string.IsNullOrEmpty(temp))
                        PortalId = Convert.ToInt64(temp);
                    SkipOrderCharge skipOrderCharge = null;
                    // The lookup uses the portal id read above, so a resent message updates the
                    // same charge instead of adding another.
                    skipOrderCharge = dc.SkipOrderCharges.Where(x => x.PortalId == PortalId && x.Deleted == false).FirstOrDefault();
                    if (skipOrderCharge == null)
                    {
                        skipOrderCharge = new SkipOrderCharge();
                        isNewObject = true;
                    }
                    foreach (var item in externalMessage.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        // Lowercasing makes the item keys case-insensitive; keys with no case here
                        // are ignored.
                        switch (item.Key.ToLower())
                        {
                            case "portalskiporderchargeid":
                                // Marking the row as portal-created here is what allows the
                                // "orderid" case to resolve its link, so it must be processed
                                // before that item for a new charge.
                                skipOrderCharge.PortalId = Convert.ToInt64(item.Value);
                                skipOrderCharge.PortalCreated = true;
                                break;
                            case "associateddate":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    // Convert.ToDateTime parses with the current culture; an
                                    // unparseable value throws and aborts the whole message before
                                    // SubmitChanges.
                                    skipOrderCharge.AssociatedDate = Convert.ToDateTime(item.Value);
                                }
                                break;
                            case "chppu":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    skipOrderCharge.CHPPU = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "lookupcode":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    skipOrderCharge.LookupCode = item.Value;
                                }
                                break;
                            case "orderid":
                                // The portal sends its own order id, so it is only resolved on
                                // rows flagged as portal-created.
                                if (skipOrderCharge.PortalCreated == true)
                                {
                                    // FirstOrDefault on a long projection returns 0 when no
                                    // undeleted order has that PortalId; for example, if portal
                                    // order 57 has not been imported yet, this yields 0.
                                    long orderId = dc.SkipOrders.Where(x => x.PortalId == Convert.ToInt64(item.Value) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                    // A 0 result leaves OrderId unchanged, so an unresolved order
                                    // never overwrites an existing link.
                                    if (orderId != 0)
                                        skipOrderCharge.OrderId = orderId;
                                }
                                break;
                            case "outletid":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    skipOrderCharge.OutletId = Convert.ToInt32(item.Value);
                                }
                                break;
                            case "ppu":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    skipOrderCharge.PPU = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "previoussystempermit":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    // Convert.ToBoolean accepts "True" or "false" in any case;
                                    // values such as "1" throw FormatException and abort the
                                    // message.
                                    skipOrderCharge.PreviousSystemPermit = Convert.ToBoolean(item.Value);
                                }
                                break;
                            case "productid":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    skipOrderCharge.ProductId = Convert.ToInt32(item.Value);
                                }
                                break;
                            case "qty":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    skipOrderCharge.Qty = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "ref":
                                // Unlike most fields, Ref is copied even when empty or null, so an
                                // empty value clears the reference.
                                skipOrderCharge.Ref = item.Value;
                                break;
                            case "requiredcharge":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    skipOrderCharge.RequiredCharge = Convert.ToBoolean(item.Value);
                                }
                                break;
                            case "total":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    skipOrderCharge.Total = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "unitofsaleid":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    skipOrderCharge.UnitOfSaleId = Convert.ToInt32(item.Value);
                                }
                                break;
                            case "deleted":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    // The portal can soft-delete a charge this way; once Deleted
                                    // is true, later messages with the same portal id no longer
                                    // find it and build a new row instead.
                                    skipOrderCharge.Deleted = Convert.ToBoolean(item.Value);
                                }
                                break;
                            case "created":
                                // There is no empty check here: a null value converts to
                                // DateTime.MinValue, while an empty string throws FormatException
                                // and aborts the message.
                                skipOrderCharge.Created = Convert.ToDateTime(item.Value);
                                break;
                            case "lastedited":
                                skipOrderCharge.LastModified = Convert.ToDateTime(item.Value);
                                break;
                            default:
                                break;
                        }
                    }
                    // Only new rows are inserted; a row found by the lookup is already tracked and
                    // saved by SubmitChanges.
                    if (isNewObject)
                        dc.SkipOrderCharges.InsertOnSubmit(skipOrderCharge);
                    // Saving first gives a new charge its Id, which the confirmation below needs.
                    dc.SubmitChanges();
                                                              
                    if (skipOrderCharge.PortalId != null)
                    {
                        // Confirms the row to the portal by pairing its portal id with the local
                        // Id, as for skip orders.
                        SendRowConfirmationReceived("skipordercharge", (long)skipOrderCharge.PortalId, skipOrderCharge.Id, user, dc);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net($"An unexpected error occurred in the inbound Website updater. Message: {ex.Message}, Stack: {ex.StackTrace}");
            }
        }
        #endregion

        #region CreatePermit

        /// <summary>
        /// Builds or updates a local permit from the key/value items of message msgId. Account,
        /// address, payment, skip order and skip order charge are given as portal ids and resolved
        /// to local ids, and no confirmation is sent back afterwards.
        /// </summary>
        public static void CreatePermit(Int64 msgId, String user, ZalroniaDataContext dc)        {
            try
            {
                var externalMessage = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
                if (externalMessage != null)
                {
                    Int64? PortalId = null;
                    bool isNewObject = false;
                    // As with charges, this exact-key pre-read only selects the existing permit to
                    // update.
                    var temp = externalMessage.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalpermitid").Select(x => x.Value).FirstOrDefault();
                    if(!string.IsNullOrEmpty(temp))
                        PortalId = Convert.ToInt64(temp);
                    Permit permit = null;
                    // Finds an undeleted permit with this portal id so that resent messages update
                    // it in place.
                    permit = dc.Permits.Where(x => x.PortalId == PortalId && x.Deleted == false).FirstOrDefault();
                    if (permit == null)
                    {
                        permit = new Permit();
                        isNewObject = true;
                    }
                    foreach (var item in externalMessage.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        switch (item.Key.ToLower())
                        {
                            case "portalpermitid":
                                // Flags the permit as portal-created, which the linking cases
                                // below require; for a new permit this item must come before them
                                // in the loop.
                                permit.PortalId = Convert.ToInt64(item.Value);
                                permit.PortalCreated = true;
                                break;
                            case "accountid":
                                // The value is a portal account id, not a local one, so it is
                                // looked up by PortalId.
                                if (permit.PortalCreated == true)
                                {
                                    // An int projection with no match returns 0, which the next
                                    // line treats as not found and leaves AccountId unchanged.
                                    int accId = dc.Accounts.Where(x => x.PortalId == Convert.ToInt64(item.Value) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                    if(accId != 0)
                                        permit.AccountId = accId;
                                }
                                break;
                            case "addressid":
                                if (permit.PortalCreated == true)
                                {
                                    // Same pattern for the address: portal id in, local id out,
                                    // and 0 means the existing link is kept.
                                    int addId = dc.Addresses.Where(x => x.PortalId == Convert.ToInt64(item.Value) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                    if(addId != 0)
                                        permit.AddressId = addId;
                                }
                                break;
                            case "zalroniapermitareaid":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    // The permit area id is stored as given, with no lookup,
                                    // unlike the portal-id fields around it.
                                    permit.PermitAreaId = Convert.ToInt32(item.Value);
                                }
                                break;
                            case "fromdate":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    permit.FromDate = Convert.ToDateTime(item.Value);
                                }
                                break;
                            case "todate":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    permit.ToDate = Convert.ToDateTime(item.Value);
                                }
                                break;
                            case "paymentid":
                                if (permit.PortalCreated == true)
                                {
                                    // Payments are matched by their PortalId in the same way; the
                                    // result is a long.
                                    long payment = dc.Payments.Where(x => x.PortalId == Convert.ToInt64(item.Value) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                    if(payment != 0)
                                        permit.PaymentId = Convert.ToInt32(payment);
                                }
                                break;
                            case "skiporderid":
                                if (permit.PortalCreated == true)
                                {
                                    // Links the permit to the local skip order imported for that
                                    // portal order; if that order has not been imported yet the
                                    // link stays as it was.
                                    long skipOrder = dc.SkipOrders.Where(x => x.PortalId == Convert.ToInt64(item.Value) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                    if(skipOrder != 0)
                                        permit.SkipOrderId = skipOrder;
                                }
                                break;
                            case "skiporderchargeid":
                                if (permit.PortalCreated == true)
                                {
                                    // Links the permit to a skip order charge by the charge's
                                    // portal id, with 0 again meaning no match.
                                    long skipOrderCharge = dc.SkipOrderCharges.Where(x => x.PortalId == Convert.ToInt64(item.Value) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                    if(skipOrderCharge != 0)
                                        permit.SkipOrderChargeId = skipOrderCharge;
                                }
                                break;
                            case "deleted":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    // A portal-side soft delete is mirrored here, and later
                                    // lookups by portal id will then skip this permit.
                                    permit.Deleted = Convert.ToBoolean(item.Value);
                                }
                                break;
                            case "createdby":
                                // Audit fields are taken from the portal values rather than from
                                // the user parameter.
                                permit.CreatedBy = item.Value;
                                break;
                            case "created":
                                // No empty check: null becomes DateTime.MinValue and an empty
                                // string throws, aborting the message.
                                permit.Created = Convert.ToDateTime(item.Value);
                                break;
                            case "editedby":
                                permit.LastModifiedBy = item.Value;
                                break;
                            case "lastedited":
                                permit.LastModified = Convert.ToDateTime(item.Value);
                                break;
                            case "ppu":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    permit.PPU = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "qty":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    permit.Qty = Convert.ToDecimal(item.Value);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    // A new permit is inserted; an existing one is already tracked by dc.
                    if (isNewObject)
                        dc.Permits.InsertOnSubmit(permit);
                    // One SubmitChanges writes the insert or update together with every resolved
                    // link.
                    dc.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                // Conversion and lookup failures are logged here and nothing from this message is
                // saved, because SubmitChanges is the last step in the try.
                LogHelper.LogErrorTo4Net($"An unexpected error occurred in the inbound Website updater. Message: {ex.Message}, Stack: {ex.StackTrace}");
            }
        }
        #endregion

        #region CreateSkipJobCharge

        /// <summary>
        /// Builds or updates a local skip job charge from the key/value items of message msgId,
        /// then points its permit back at it once the charge has an Id.
        /// </summary>
        public static void CreateJobCharge(Int64 msgId, String user,ZalroniaDataContext dc)
        {
            try
            {
                var externalMessage = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
                if (externalMessage != null)
                {
                    Int64? PortalId = null;
                    bool isNewObject = false;
                    // The exact-key pre-read selects the job charge to update by its portal id.
                    var temp = externalMessage.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalskipjobchargeid").Select(x => x.Value).FirstOrDefault();
                    if(!string.IsNullOrEmpty(temp))
                        PortalId = Convert.ToInt64(temp);
                    SkipJobCharge skipJobCharge = null;
                    // Finds an undeleted job charge with this portal id, so resent messages update
                    // it instead of inserting a duplicate.
                    skipJobCharge = dc.SkipJobCharges.Where(x => x.PortalId == PortalId && x.Deleted == false).FirstOrDefault();
                    if (skipJobCharge == null)
                    {
                        skipJobCharge = new SkipJobCharge();
                        isNewObject = true;
                    }
                    foreach (var item in externalMessage.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        switch (item.Key.ToLower())
                        {
                            case "portalskipjobchargeid":
                                // Sets the portal-created flag that the "skiporderchargeid" and
                                // "skipjobid" cases depend on, so for a new row it must come
                                // before them.
                                skipJobCharge.PortalId = Convert.ToInt64(item.Value);
                                skipJobCharge.PortalCreated = true;
                                break;
                            case "overrideqty":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    skipJobCharge.OverrideQty = Convert.ToDecimal(item.Value);
                                }
                                break;
                            case "permitid":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    // The permit is resolved through PermitHelper from the
                                    // portal's permit id; unlike the other links this does not
                                    // depend on the portal-created flag.
                                    skipJobCharge.PermitId = PermitHelper.GetPermitIdFromPortalId(Convert.ToInt64(item.Value), dc);
                                }
                                break;
                            case "skiporderchargeid":
                                if (skipJobCharge.PortalCreated == true)
                                {
                                    // A 0 result, meaning no undeleted charge has that PortalId,
                                    // leaves SkipOrderChargeId unchanged.
                                    long skipOrderCharge = dc.SkipOrderCharges.Where(x => x.PortalId == Convert.ToInt64(item.Value) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                    if(skipOrderCharge != 0)
                                        skipJobCharge.SkipOrderChargeId = skipOrderCharge;
                                }
                                break;
                            case "skipjobid":
                                if (skipJobCharge.PortalCreated == true)
                                {
                                    // The helper returns null for an unknown job portal id, and
                                    // the current SkipJobId is then kept.
                                    var jobId = SkipJobHelper.GetJobIdFromJobPortalId(Convert.ToInt64(item.Value), dc);
                                    if (jobId.HasValue)
                                        skipJobCharge.SkipJobId = jobId.Value;
                                }
                                break;
                            case "created":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    // The portal's created value is stored as LastModified on this
                                    // record.
                                    skipJobCharge.LastModified = Convert.ToDateTime(item.Value);
                                }
                                else
                                {
                                    // An empty created value is replaced by the current time, so
                                    // LastModified is always set when the key is present.
                                    skipJobCharge.LastModified = DateTime.Now;
                                }
                                break;
                            case "createdby":
                                // Likewise the portal's createdby value fills LastModifiedBy.
                                skipJobCharge.LastModifiedBy = item.Value;
                                break;
                            case "deleted":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    skipJobCharge.Deleted = Convert.ToBoolean(item.Value);
                                }
                                break;
                            case "skipjobchargeref":
                                if (!string.IsNullOrEmpty(item.Value))
                                {
                                    // Ref is only replaced by a non-empty value, so an empty item
                                    // keeps the current reference.
                                    skipJobCharge.Ref = item.Value;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    if (isNewObject)
                        dc.SkipJobCharges.InsertOnSubmit(skipJobCharge);
                    // Saving first gives a new job charge its Id, which the back-link below writes
                    // onto the permit.
                    dc.SubmitChanges();

                    // When a permit was linked, the permit is updated to point back at this job
                    // charge, which needs the Id just generated and therefore a second
                    // SubmitChanges.
                    if (skipJobCharge.PermitId != null)
                    {
                        skipJobCharge.Permit.SkipJobChargeId = skipJobCharge.Id;
                        dc.SubmitChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in the second save is also only logged here, leaving the job charge
                // saved but the permit not pointing back to it.
                LogHelper.LogErrorTo4Net($"An unexpected error occurred in the inbound Website updater. Message: {ex.Message}, Stack: {ex.StackTrace}");
            }
        }

        #endregion
    }
}
