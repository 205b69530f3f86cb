/*
 * Turns inbound web-portal messages into local records. Each method loads an undeleted ExternalMsg
 * by id, reads its undeleted key/value items, and creates or updates a quote, a quote item or a
 * skip order matched by its portal id. Keys are lower-cased before the switch and unknown keys are
 * ignored. Values are converted with Convert, so a malformed number, boolean or date throws. After
 * SubmitChanges, quotes and skip orders send a receipt for their portal id and are then passed on
 * through SendQuote or SendSkipOrder. Every exception is caught and logged, so callers never see a
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using Zalronia.Core;
using Common = FenbeNia;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        #region Create

        /// <summary>
        /// Creates or updates a quote from message msgId. user is passed on to the portal receipt,
        /// while SendQuote is always given the fixed name "Portal User".
        /// </summary>
        public static void CreateQuote(Int64 msgId, String user, ZalroniaDataContext dc)
        {
            try
            {
                ExternalMsg topmsg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();

                if (topmsg != null)
                {
                    // Read once for each message. When the setting is off, or when a name has only
                    // one word, the whole name goes into the first-name field.
                    Boolean defaultsavenamesurnameseperately = SettingsHelper.LoadSetting("defaultsavenamesurnameseperately", dc).ToDefaultedBoolean(false);

                    Boolean isnew = false;

                    Int64? PortalId = null;

                    // This lookup compares the key with its exact case, while the switch below
                    // lower-cases each key first.
                    String PortalIdString = topmsg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalquoteid").Select(x => x.Value).FirstOrDefault();
                    if (!String.IsNullOrEmpty(PortalIdString))
                        PortalId = Convert.ToInt64(PortalIdString);

                    Int32? AccountId = null;
                    String AccountIdString = topmsg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "accountid").Select(x => x.Value).FirstOrDefault();
                    if (!String.IsNullOrEmpty(AccountIdString))
                        AccountId = Convert.ToInt32(AccountIdString);

                    Quote quote = null;

                    // An undeleted quote with the same portal id is updated in place; otherwise a
                    // new quote is built and queued for insert after the loop.
                    quote = dc.Quotes.Where(x => x.PortalId == PortalId && x.Deleted == false).FirstOrDefault();

                    if (quote == null)
                    {
                        quote = new Quote();
                        isnew = true;
                    }

                    // A missing or absent accountid finds no account and leaves the quote's
                    // account fields as they were. When an account is found, its id and its
                    // address lines are copied onto the quote on every message, so they replace
                    // any earlier values.
                    var account = dc.Accounts.Where(x => x.Id == AccountId).FirstOrDefault();

                    if (account != null)
                    {
                        quote.AccountId = account.Id;
                        quote.AccountAddressLine1 = account.Address.Line1;
                        quote.AccountAddressLine2 = account.Address.Line2;
                        quote.AccountAddressLine3 = account.Address.Line3;
                        quote.AccountAddressName = account.Address.Name;
                        quote.AccountAddressPostcode = account.Address.Postcode;
                        quote.AccountAddressTown = account.Address.Town;
                    }

                    // Items are applied in the order they are stored, and for a key that repeats,
                    // the last item's value wins.
                    foreach (var tm in topmsg.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        switch (tm.Key.ToLower())
                        {
                            case "portalquoteid":
                                // Setting the portal id also marks the quote as created by, and
                                // requested from, the portal.
                                quote.PortalId = Convert.ToInt64(tm.Value);
                                quote.PortalCreated = true;
                                quote.IsPortalRequest = true;
                                break;
                            case "cashquote":
                                quote.CashQuote = Convert.ToBoolean(tm.Value);
                                break;
                            case "contactemail":
                                quote.QuoteContactEmail = tm.Value;
                                break;
                            case "contactname":
                                if (!String.IsNullOrWhiteSpace(tm.Value))
                                {
                                    String[] splitContactName = tm.Value.Trim().Split(' ');

                                    // Only the first two words are used: "Ann Marie Smith" gives
                                    // the name "Ann" and the surname "Marie".
                                    if (defaultsavenamesurnameseperately && splitContactName.Length > 1)
                                    {
                                        quote.QuoteContactName = splitContactName[0];
                                        quote.QuoteContactSurname = splitContactName[1];
                                    }
                                    else
                                    {
                                        quote.QuoteContactName = tm.Value;
                                    }
                                }
                                break;
                            case "contacttel":
                                quote.QuoteContactTel = tm.Value;
                                break;
                            case "deliveryaddressid":
                                // The portal's address id is turned into a local address id
                                // through AddressHelper; the raw value is not stored.
                                quote.DeliveryAddressId = AddressHelper.GetAddressIdFromPortalId(Convert.ToInt32(tm.Value), dc);
                                break;
                            case "deliveryaddressline1":
                                quote.DeliveryAddressLine1 = tm.Value;
                                break;
                            case "deliveryaddressline2":
                                quote.DeliveryAddressLine2 = tm.Value;
                                break;
                            case "deliveryaddressline3":
                                quote.DeliveryAddressLine3 = tm.Value;
                                break;
                            case "deliveryaddressname":
                                quote.DeliveryAddressName = tm.Value;
                                break;
                            case "deliveryaddresspostcode":
                                quote.DeliveryAddressPostcode = tm.Value;
                                break;
                            case "deliveryaddresstown":
                                quote.DeliveryAddressTown = tm.Value;
                                break;
                            case "jobdate":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    // Convert.ToDateTime parses with the current culture, so the
                                    // portal's date text must match that format or the whole
                                    // message fails.
                                    quote.StartDate = Convert.ToDateTime(tm.Value);
                                }
                                break;
                            case "quoteno":
                                // The item's value is ignored. A new quote takes the next local
                                // number from SettingsHelper and an existing quote keeps its own,
                                // so a new quote gets no number if the message has no quoteno
                                // item.
                                if (isnew)
                                    quote.QuoteNumber = SettingsHelper.GetNextQuoteNumber(dc, true);
                                break;
                            case "quotetype":
                                quote.QuoteType = tm.Value;
                                break;
                            case "status":
                                // The portal sends a status code, which QuoteHelper turns into a
                                // local status id.
                                quote.StatusId = Quotes.QuoteHelper.GetStatusIdFromCode(tm.Value, dc);
                                break;
                            case "zalroniazoneid":
                                quote.ZoneId = Convert.ToInt32(tm.Value);
                                break;
                            case "deleted":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    // A true value soft-deletes the quote. Because lookups skip
                                    // deleted quotes, a later message with the same portal id
                                    // would build a new quote.
                                    quote.Deleted = Convert.ToBoolean(tm.Value);
                                }
                                break;
                            case "createdby":
                                // The audit fields come from the portal and replace any local
                                // values.
                                quote.CreatedBy = tm.Value;
                                break;
                            case "created":
                                quote.Created = Convert.ToDateTime(tm.Value);
                                break;
                            case "editedby":
                                quote.LastModifiedBy = tm.Value;
                                break;
                            case "lastedited":
                                quote.LastModified = Convert.ToDateTime(tm.Value);
                                break;
                            case "permitenableyesnoanswer":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quote.PortalPermitEnableYesNoAnswer = Convert.ToBoolean(tm.Value);
                                }
                                break;
                            case "collectiondate":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quote.SkipCollectionDate = Convert.ToDateTime(tm.Value);
                                }
                                break;
                            case "sitecontactemail":
                                quote.SiteContactEmail = tm.Value;
                                break;
                            case "sitecontactname":
                                if (!String.IsNullOrWhiteSpace(tm.Value))
                                {
                                    String[] splitSiteContactName = tm.Value.Trim().Split(' ');

                                    if (defaultsavenamesurnameseperately && splitSiteContactName.Length > 1)
                                    {
                                        quote.SiteContactName = splitSiteContactName[0];
                                        quote.SiteContactSurname = splitSiteContactName[1];
                                    }
                                    else
                                    {
                                        quote.SiteContactName = tm.Value;
                                    }
                                }
                                break;
                            case "sitecontacttel":
                                quote.SiteContactTel = tm.Value;
                                break;
                        }


                    }

                    // Only a new quote is queued for insert. An existing quote was loaded through
                    // this context, so SubmitChanges writes its changes.
                    if (isnew)
                        dc.Quotes.InsertOnSubmit(quote);

                    dc.SubmitChanges();

                    // This runs after SubmitChanges, so the receipt carries the saved quote's Id
                    // along with its portal id.
                    if (quote.PortalId.HasValue)
                    {
                        SendRowConfirmationReceived("quote", quote.PortalId.Value, quote.Id, user, dc);
                    }


                    SendQuote(quote.Id, "Portal User", dc);

                }

            }
            catch (Exception ex)
            {
                // The error is logged with its message and stack trace and then swallowed.
                LogHelper.LogErrorTo4Net(String.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Creates or updates a quote item from message msgId, matched by the portalquoteitemid
        /// item. Unlike quotes, no number is assigned and no receipt or send follows the save.
        /// </summary>
        public static void CreateQuoteItem(Int64 msgId, String user, ZalroniaDataContext dc)
        {
            try
            {
                ExternalMsg topmsg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();

                if (topmsg != null)
                {
                    Boolean isnew = false;

                    Int64? PortalId = null;

                    String PortalIdString = topmsg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalquoteitemid").Select(x => x.Value).FirstOrDefault();
                    if (!String.IsNullOrEmpty(PortalIdString))
                        PortalId = Convert.ToInt64(PortalIdString);

                    QuoteItem quoteitem = null;

                    quoteitem = dc.QuoteItems.Where(x => x.PortalId == PortalId && x.Deleted == false).FirstOrDefault();

                    if (quoteitem == null)
                    {
                        quoteitem = new QuoteItem();
                        isnew = true;
                    }

                    foreach (var tm in topmsg.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        switch (tm.Key.ToLower())
                        {
                            case "portalquoteitemid":
                                quoteitem.PortalId = Convert.ToInt64(tm.Value);
                                quoteitem.PortalCreated = true;
                                break;
                            case "quoteid":

                                // The portal quote id is turned into the local quote's Id only for
                                // a portal-created item. For a new item that flag is set only by
                                // the portalquoteitemid case, so that item must come earlier in
                                // the list. If no undeleted quote matches, FirstOrDefault gives
                                // QuoteId 0.
                                if (quoteitem.PortalCreated.GetValueOrDefault())
                                {
                                    quoteitem.QuoteId = dc.Quotes.Where(x => x.PortalId == Convert.ToInt64(tm.Value) && x.Deleted == false).Select(x => x.Id).FirstOrDefault();
                                }

                                break;
                            case "converted":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    // Empty values are skipped here and in the numeric cases
                                    // below, so a blank leaves the field as it was. A non-empty
                                    // value that does not convert throws, and nothing from the
                                    // message is saved.
                                    quoteitem.Converted = Convert.ToBoolean(tm.Value);
                                }
                                break;
                            case "nett":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quoteitem.Nett = Convert.ToDecimal(tm.Value);
                                }
                                break;
                            case "outletid":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quoteitem.OutletId = Convert.ToInt32(tm.Value);
                                }
                                break;
                            case "priceperunit":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quoteitem.PricePerUnit = Convert.ToDecimal(tm.Value);
                                }
                                break;
                            case "product_productid":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quoteitem.ProductId = Convert.ToInt32(tm.Value);
                                }
                                break;
                            case "productprice":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quoteitem.ProductPrice = Convert.ToDecimal(tm.Value);
                                }
                                break;
                            case "quantity":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quoteitem.Quantity = Convert.ToDecimal(tm.Value);
                                }
                                break;
                            case "total":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quoteitem.Total = Convert.ToDecimal(tm.Value);
                                }
                                break;
                            case "unitofsaleid":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quoteitem.UnitOfSaleId = Convert.ToInt32(tm.Value);
                                }
                                break;
                            case "vatamount":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quoteitem.VATAmount = Convert.ToDecimal(tm.Value);
                                }
                                break;
                            case "vatcode":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quoteitem.VATCode = tm.Value;
                                }
                                break;
                            case "wastetype_productid":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    quoteitem.WasteTypeProductId = Convert.ToInt32(tm.Value);
                                }
                                break;
                            case "deleted":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    // A true value soft-deletes the item, and later messages with
                                    // the same portal id would then create a new item.
                                    quoteitem.Deleted = Convert.ToBoolean(tm.Value);
                                }
                                break;
                            case "createdby":
                                quoteitem.CreatedBy = tm.Value;
                                break;
                            case "created":
                                quoteitem.Created = Convert.ToDateTime(tm.Value);
                                break;
                            case "editedby":
                                quoteitem.LastModifiedBy = tm.Value;
                                break;
                            case "lastedited":
                                quoteitem.LastModified = Convert.ToDateTime(tm.Value);
                                break;
                            case "custorderno":
                                quoteitem.CustOrderNo = tm.Value;
                                break;
                        }
                    }

                    // Only a new item is queued for insert; an existing one is written by the same
                    // SubmitChanges because it was loaded through this context.
                    if (isnew)
                        dc.QuoteItems.InsertOnSubmit(quoteitem);

                    dc.SubmitChanges();

                }

            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(String.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Creates or updates a skip order from message msgId, matched by portalskiporderid. A new
        /// order starts with Created set to now and CreatedBy set to user. After saving, it may get
        /// its area from the delivery postcode, and it is then confirmed to the portal and passed
        /// to SendSkipOrder.
        /// </summary>
        public static void CreateSkipOrder(Int64 msgId, String user, ZalroniaDataContext dc)
        {
            try
            {
                ExternalMsg topmsg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();

                if (topmsg != null)
                {
                    Boolean isnew = false;

                    Int64? PortalId = null;

                    String PortalIdString = topmsg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalskiporderid").Select(x => x.Value).FirstOrDefault();
                    if (!String.IsNullOrEmpty(PortalIdString))
                        PortalId = Convert.ToInt64(PortalIdString);

                    SkipOrder skiporder = null;

                    skiporder = dc.SkipOrders.Where(x => x.PortalId == PortalId && x.Deleted == false).FirstOrDefault();

                    if (skiporder == null)
                    {
                        skiporder = new SkipOrder() { Created = DateTime.Now, CreatedBy = user };
                        isnew = true;
                    }

                    foreach (var tm in topmsg.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        switch (tm.Key.ToLower())
                        {
                            case "portalskiporderid":
                                skiporder.PortalId = Convert.ToInt64(tm.Value);
                                skiporder.PortalCreated = true;
                                break;
                            case "orderno":
                                if (isnew)
                                {
                                    // Only a new order takes a number: the next one from
                                    // SettingsHelper, stored as a string. The item's own value is
                                    // ignored.
                                    skiporder.OrderNo = Convert.ToString(SettingsHelper.GetNextSkipOrderNo(dc));
                                }
                                break;
                            case "cashsale":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    // For cashsale and the two contact send flags an empty value
                                    // means false. The other boolean keys below leave their field
                                    // unchanged when the value is empty.
                                    skiporder.CashSale = Convert.ToBoolean(tm.Value);
                                }
                                else
                                    skiporder.CashSale = false;
                                break;
                            case "contactemail":
                                skiporder.ContactEmail = tm.Value;
                                break;
                            case "contactemailsend":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.ContactEmailSend = Convert.ToBoolean(tm.Value);
                                }
                                else
                                    skiporder.ContactEmailSend = false;
                                break;
                            case "contactmobile":
                                // A contactmobile item is accepted and changes nothing on the
                                // order.
                                break;
                            case "contactname":
                                skiporder.ContactName = tm.Value;
                                break;
                            case "contactsmssend":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.ContactSMSSend = Convert.ToBoolean(tm.Value);
                                }
                                else
                                    skiporder.ContactSMSSend = false;
                                break;
                            case "contacttel":
                                skiporder.ContactTel = tm.Value;
                                break;
                            case "containerno":
                                skiporder.ContainerNo = tm.Value;
                                break;
                            case "custorderno":
                                skiporder.CustOrderNo = tm.Value;
                                break;
                            case "date":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.Date = Convert.ToDateTime(tm.Value);
                                }
                                break;
                            case "deliveryaddressname":
                                skiporder.DeliveryAddressName = tm.Value;
                                break;
                            case "deliveryaddressno":
                                skiporder.DeliveryAddressNo = tm.Value;
                                break;
                            case "deliveryaddressline1":
                                skiporder.DeliveryAddressLine1 = tm.Value;
                                break;
                            case "deliveryaddressline2":
                                skiporder.DeliveryAddressLine2 = tm.Value;
                                break;
                            case "deliveryaddressline3":
                                skiporder.DeliveryAddressLine3 = tm.Value;
                                break;
                            case "deliveryaddresstown":
                                // The town value is stored in DeliveryAddressLine4.
                                skiporder.DeliveryAddressLine4 = tm.Value;
                                break;
                            case "deliveryaddresspostcode":
                                skiporder.DeliveryAddressPostcode = tm.Value;
                                break;
                            case "deliveryprice":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.DeliveryPrice = Convert.ToDecimal(tm.Value);
                                }
                                break;
                            case "exchangeprice":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.ExchangePrice = Convert.ToDecimal(tm.Value);
                                }
                                break;
                            case "collectionprice":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.CollectionPrice = Convert.ToDecimal(tm.Value);
                                }
                                break;
                            case "waitandloadprice":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.WaitandLoadPrice = Convert.ToDecimal(tm.Value);
                                }
                                break;
                            case "repositionprice":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.RepositionPrice = Convert.ToDecimal(tm.Value);
                                }
                                break;
                            case "directions":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.Directions = tm.Value;
                                }
                                break;
                            case "notes":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.Notes = tm.Value;
                                }
                                break;
                            case "orderedby":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.OrderedBy = tm.Value;
                                }
                                break;
                            case "orderedbyemail":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.OrderedByEmail = tm.Value;
                                }
                                break;
                            case "orderedbyemailsend":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.OrderedByEmailSend = Convert.ToBoolean(tm.Value);
                                }
                                break;
                            case "orderedbysmssend":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.OrderedBySMSSend = Convert.ToBoolean(tm.Value);
                                }
                                break;
                            case "orderedbytel":
                                skiporder.OrderedByTel = tm.Value;
                                break;
                            case "outletzalroniaid":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.OutletId = Convert.ToInt32(tm.Value);
                                }
                                break;
                            case "permitrequired":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.PermitRequired = Convert.ToBoolean(tm.Value);
                                }
                                break;
                            case "shortnotes":
                                skiporder.ShortNotes = tm.Value;
                                break;
                            case "status":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.Status = Convert.ToInt32(tm.Value);
                                }
                                break;
                            case "time":
                                skiporder.Time = tm.Value;
                                break;
                            case "timetype":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.TimeType = Convert.ToInt32(tm.Value);
                                }
                                break;
                            case "product_productid":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.ProductId = Convert.ToInt32(tm.Value);
                                }
                                break;
                            case "wastetype_productid":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    // The waste type is stored as given, and the EWC code is then
                                    // worked out from it together with the order's address.
                                    skiporder.WasteTypeId = Convert.ToInt32(tm.Value);

                                    // AddressId is whatever is set at this point: the stored
                                    // order's value, or one from an address_addressid item only if
                                    // that item came earlier in the list.
                                    Int32? EWCCodeId = EWCHelper.GetEWCCodeIdFromWasteStream(skiporder.WasteTypeId, skiporder.AddressId, dc);

                                    //Use the Product EWC code, if no stream specific one is found
                                    if (EWCCodeId == null)
                                    {
                                        EWCCodeId = ProductHelper.GetEWCCodeIdForProductId(skiporder.WasteTypeId, dc);
                                    }

                                    skiporder.EWCCodeId = EWCCodeId;
                                }
                                break;
                            case "account_accountid":
                                // Account and address ids arrive as portal ids and are mapped to
                                // local ids. This happens only for portal-created orders, which
                                // for a new order means portalskiporderid must come earlier in the
                                // list.
                                if (skiporder.PortalCreated.GetValueOrDefault())
                                {
                                    skiporder.AccountId = AccountHelper.GetAccountIdFromPortalId(Convert.ToInt32(tm.Value), dc);
                                }
                                break;
                            case "address_addressid":
                                if (skiporder.PortalCreated.GetValueOrDefault())
                                {
                                    skiporder.AddressId = AddressHelper.GetAddressIdFromPortalId(Convert.ToInt32(tm.Value), dc);
                                }
                                break;
                            case "zone_codetypeid":
                                // Zone and area values are stored directly as local ids, and only
                                // for portal-created orders with a non-empty value.
                                if (skiporder.PortalCreated.GetValueOrDefault() && !String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.ZoneId = Convert.ToInt32(tm.Value);
                                }
                                break;
                            case "zalroniaareaid":
                                if (skiporder.PortalCreated.GetValueOrDefault() && !String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.AreaId = Convert.ToInt32(tm.Value);
                                }
                                break;
                            case "deleted":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    skiporder.Deleted = Convert.ToBoolean(tm.Value);
                                }
                                break;
                            case "editedby":
                                skiporder.LastModifiedBy = tm.Value;
                                break;
                            case "lastedited":
                                skiporder.LastModified = Convert.ToDateTime(tm.Value);
                                break;
                            case "quoteid":
                                if (!String.IsNullOrEmpty(tm.Value))
                                {
                                    // The quote is matched by its portal id with no Deleted
                                    // filter, so a deleted quote can match. No match leaves
                                    // QuouteId as it was.
                                    var quotefound = dc.Quotes.Where(a => a.PortalId == Convert.ToInt32(tm.Value)).FirstOrDefault();

                                    if (quotefound != null)
                                    {
                                        skiporder.QuouteId = quotefound.Id;
                                    }

                                }
                                break;

                        }
                    }

                    // Only a new order is queued for insert; SubmitChanges also writes changes to
                    // an existing order loaded through this context.
                    if (isnew)
                        dc.SkipOrders.InsertOnSubmit(skiporder);

                    dc.SubmitChanges();

                    // This runs only when the portal gave no area. The delivery postcode is mapped
                    // to an area code and then to an area id, and a second SubmitChanges stores
                    // it. A postcode with no area code leaves AreaId empty.
                    if (!skiporder.AreaId.HasValue && !String.IsNullOrEmpty(skiporder.DeliveryAddressPostcode))
                    {
                        String AreaCode = Common.Lookups.AreaPostcodeHelper.GetAreaCodeFromPostcode(skiporder.DeliveryAddressPostcode, dc);

                        if (!String.IsNullOrEmpty(AreaCode))
                        {
                            skiporder.AreaId = Common.Lookups.AreaHelper.GetAreaIdFromCode(AreaCode, dc);

                            dc.SubmitChanges();
                        }
                    }

                    if (skiporder.PortalId.HasValue)
                    {
                        // The receipt is sent after saving, so it carries the order's saved Id
                        // along with its portal id.
                        SendRowConfirmationReceived("skiporder", skiporder.PortalId.Value, skiporder.Id, user, dc);
                    }

                    // SendSkipOrder is always given the fixed name "Portal User", whatever user
                    // was passed in.
                    SendSkipOrder(skiporder.Id, "Portal User", dc);

                }

            }
            catch (Exception ex)
            {
                // The error is logged and swallowed. A failure after the first SubmitChanges
                // leaves the saved order in place.
                LogHelper.LogErrorTo4Net(String.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }

        #endregion
    }


}
