/*
 * Converts a quote into orders: a skip order carrying hazardous-waste items, skip orders, material
 * orders or trade contracts, and it can email the quote contact. Each Convert method first calls
 * CreateAccountAndAddresses so the quote has an account, addresses and contacts to copy from. It
 * then builds the order or hands it to a converter, stamps the quote's LastModified fields, sets
 * its status to the "WON" code and finishes with SubmitChanges. Everything runs through the one
 * ZalroniaDataContext passed in, and SubmitChanges is called part-way through where a later step
 * needs a generated Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using Zalronia.Core;
using System.Linq.Expressions;
using FenbeNia.Modules.Haz;
using FenbeNia.External.WebPortal;

namespace FenbeNia.Quotes
{
    public partial class QuoteHelper
    {
        /// <summary>
        /// Copies quote fields onto a new SkipOrder and saves it so it gets an Id. It then copies
        /// the quote's HazOrder into a new HazOrder linked to that order, adds the selected items
        /// to it, sends notifications and marks the quote won. Both id lists are matched against
        /// the same HazOrderItems, and deleted items are skipped. The lookups at the item copies
        /// use ho without a null check, so passing ids needs a HazOrder whose QuoteId is this
        /// quote.
        /// </summary>
        public static SkipOrder ConvertHazItems(Quote quote, List<int> hazItemIds, List<int> hazSubItemIds, string userName, int? companyId, string defaultDisposalSite, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
        {
            // Runs before anything is copied because it can set quote.Account and quote.Address.
            // Both are used below, and quote.Address is dereferenced without a null check.
            CreateAccountAndAddresses(quote, userName, companyId, dc);

            SkipOrder so = new SkipOrder();

            so.Created = DateTime.Now;
            so.CreatedBy = userName;
            so.LastModified = DateTime.Now;
            so.LastModifiedBy = userName;

            so.AccountId = quote.AccountId;
            so.AddressId = quote.DeliveryAddressId;
            // Takes the next number from SettingsHelper, so every conversion uses up an order
            // number.
            so.OrderNo = SettingsHelper.GetNextSkipOrderNo(dc).ToString();
            so.CreatedUserDate = DateTime.Now;
            so.Date = quote.StartDate;
            so.OutletId = OutletHelper.GetOutletIdFromCode(defaultDisposalSite, dc);

            so.Notes = quote.Notes;
            so.NotesPrivate = quote.NotesPrivate;

            so.DeliveryAddressNo = quote.Address.AddressNo;
            so.DeliveryAddressName = quote.Address.Name;
            so.DeliveryAddressLine1 = quote.Address.Line1;
            so.DeliveryAddressLine2 = quote.Address.Line2;
            so.DeliveryAddressLine3 = quote.Address.Line3;
            so.DeliveryAddressLine4 = quote.Address.Town;
            so.DeliveryAddressPostcode = quote.Address.Postcode;

            // Geocodes only when the postcode is not blank. URL, country, type and key are read
            // from settings on each call. If g is null, Latitude and Longitude stay null and fall
            // back to the address values further down.
            if (!string.IsNullOrWhiteSpace(so.DeliveryAddressPostcode))
            {
                Geocoding.Geocode g = GeocodeHelper.GetPositionFromAddress(SettingsHelper.LoadSetting("geocodeurl", dc), so.DeliveryAddressName, so.DeliveryAddressLine1, so.DeliveryAddressLine2, so.DeliveryAddressLine3, so.DeliveryAddressLine4, so.DeliveryAddressPostcode, "", SettingsHelper.LoadSetting("mapsearchcountry", dc), GeocodeHelper.GetType(SettingsHelper.LoadSetting("geocodetype", dc)), SettingsHelper.LoadSetting("mapkey", dc));
                if (g != null)
                {
                    so.Latitude = Convert.ToDecimal(g.Latitude);
                    so.Longitude = Convert.ToDecimal(g.Longitude);
                }
            }

            so.RepId = quote.SalesRepId;
            so.ZoneId = quote.ZoneId;
            so.AreaId = quote.AreaCodeId;

            // Reads the "skippretickorderttbc" setting, with false passed to CastAsBool as the
            // fallback.
            so.TTBC = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skippretickorderttbc", dc), false);

            so.ContactName = quote.SiteContactName;
            so.ContactTel = quote.SiteContactTel;
            so.ContactSMSSend = quote.SiteContactReceiveSMS;
            so.ContactEmail = quote.SiteContactEmail;
            so.ContactEmailSend = quote.SiteContactReceiveEmail;

            so.SicCode = quote.Address?.SicCode;
            so.SourceId = SourceHelper.GetSourceIdFromCode(quote.QuoteSource, dc);

            // A null IsQuickQuote counts as false. A quick quote always becomes a cash sale;
            // otherwise the quote's CashQuote flag is used.
            bool cashquote = quote.IsQuickQuote.HasValue ? quote.IsQuickQuote.Value : false;
            if (cashquote)
                so.CashSale = true;
            else
                so.CashSale = quote.CashQuote;

            // Geocoded coordinates win. Only a coordinate still null takes the address's stored
            // value.
            so.Latitude = so.Latitude ?? quote.Address.Latitude;
            so.Longitude = so.Longitude ?? quote.Address.Longitude;

            so.OrderedBy = quote.QuoteContactName;
            so.OrderedByTel = quote.QuoteContactTel;
            so.OrderedBySMSSend = quote.QuoteContactReceiveSMS;
            so.OrderedByEmail = quote.QuoteContactEmail;
            so.OrderedByEmailSend = quote.QuoteContactReceiveEmail;

            // A null reference is stored as a single space rather than null. An empty string is
            // kept as it is.
            so.ExternalRef1 = quote.Ref1 == null ? " " : quote.Ref1;
            so.ExternalRef2 = quote.Ref2 == null ? " " : quote.Ref2;
            so.ExternalRef3 = quote.Ref3 == null ? " " : quote.Ref3;
            so.HazType = 2;

            dc.SkipOrders.InsertOnSubmit(so);

            // This first save generates so.Id, which the component, document, web portal, log and
            // HazOrder steps below all need.
            dc.SubmitChanges();

            // Runs only when the config flag is on and the order has a waste type. The waste
            // type's product code is reused as both code and description of a component in the KG
            // unit of sale.
            if (AppConfig.Value.Skip.AutoAddComponentFromWasteType && so.WasteTypeId.HasValue)
            {
                string productCode = ProductHelper.GetProductCode(so.WasteTypeId, dc);
                ProductComponentHelper.AddComponentToOrder(so.Id, ProductHelper.GetOrCreateProductComponentFromCode(productCode, productCode, userName, dc).Id, UnitOfSaleHelper.GetUnitOfSaleIdFromCode("KG", dc, true), 100, userName, dc);
            }

            if (AppConfig.Value.Documents.OrderCreationMoveGlobal && so.AddressId.HasValue)
            {
                DocumentHelper.CopyAddressDocumentFromGlobal(DocumentTargetType.Order, so.AddressId.Value, userName, dc, dcDocument);
            }

            // Needs both a supplier and an address on the order. With either missing, no supplier
            // documents are copied.
            if (AppConfig.Value.Documents.OrderCreationMoveSupplier && so.SupplierId.HasValue && so.AddressId.HasValue)
            {
                DocumentHelper.CopyAddressDocumentFromSupplier(DocumentTargetType.Order, so.SupplierId.Value, so.AddressId.Value, userName, dc, dcDocument);
            }

            if (so.Account != null && so.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                WebPortalHelper.SendSkipOrder(so.Id, userName, dc);

            string logItem = string.Format("Skip order no {0} created from quote no {1}", so.OrderNo, quote.QuoteNumber);
            LoggedDataHelper.Log(LogAction.Add, logItem, so.AccountId, so.AddressId, so.Id.ToString(), LogType.CreateSkipOrder, dc, true);

            // FirstOrDefault gives null when the quote has no HazOrder.
            HazOrder ho = dc.HazOrders.Where(a => a.QuoteId == quote.Id).FirstOrDefault();
            // The header is copied into a new HazOrder tied to so.Id. The returned id is the
            // target for the item copies and the order's HazOrderId.
            int HazWasteOrderId = HazWasteOrderHelper.CopyHazOrderToNewHazOrder(new HazOrder(), userName, ho, dc, so.Id);

            // A null or empty list skips this copy. An id found in both lists is copied once by
            // each block.
            if (hazItemIds != null && hazItemIds.Any())
            {
                List<HazOrderItem> list = ho.HazOrderItems.Where(a => !a.Deleted && hazItemIds.Contains(a.Id)).ToList();
                HazWasteOrderHelper.CopyHazOrderItemsAndWasteStreamToNewHazOrder(HazWasteOrderId, list, userName, dc);
            }

            if (hazSubItemIds != null && hazSubItemIds.Any())
            {
                List<HazOrderItem> list = ho.HazOrderItems.Where(a => !a.Deleted && hazSubItemIds.Contains(a.Id)).ToList();
                HazWasteOrderHelper.CopyHazOrderItemsAndWasteStreamToNewHazOrder(HazWasteOrderId, list, userName, dc);
            }

            so.HazOrderId = HazWasteOrderId;

            // The email depends on config, but the SMS call below has no condition here.
            if (AppConfig.Value.Email.SendMailOnSkipOrderCreated)
                SkipOrderHelper.SendSkipOrderCreatedEmail(so, userName, dc);

            SkipOrderHelper.SendSkipOrderCreatedSMS(so, dc);

            // QuouteId, HazOrderId and the quote's status are only saved by the SubmitChanges at
            // the end of this method.
            so.QuouteId = quote.Id;

            quote.LastModified = DateTime.Now;
            quote.LastModifiedBy = userName;
            quote.StatusId = GetStatusIdFromCode("WON", dc);

            dc.SubmitChanges();

            return so;
        }

        /// <summary>
        /// Throws before any data changes if the main item is already converted. The sub-items are
        /// the quote's live, unconverted, non-deleted items whose ids are in subItemIds. When
        /// createOrder is false, only account setup, optional prices and the WON status happen, and
        /// the method returns null.
        /// </summary>
        public static SkipOrder ConvertSkipItems(Quote quote, QuoteItem quoteItem, int[] subItemIds, bool createOrder, bool createPrices, string userName, int? companyId, ZalroniaDataContext dc, ZalroniaStoreDataContext dcDocument)
        {
            if (quoteItem.Converted)
            {
                throw new Exception("The item has already been converted by " + quoteItem.ConvertedBy);
            }

            // quoteItem is not added to this list. It goes into the list only if its own id is in
            // subItemIds and it passes the same filters.
            List<QuoteItem> quoteItems = quote.QuoteItems.Where(qi => !qi.Deleted && !qi.Converted && qi.LiveOnQuote && subItemIds.Contains(qi.Id)).ToList();

            CreateAccountAndAddresses(quote, userName, companyId, dc);

            if (createPrices)
            {
                // Prices are created before the order. The id that CreatePriceFromQuoteItem
                // returns is not kept here, unlike in ConvertMaterialItems.
                CreatePriceFromQuoteItem(quoteItem, userName, dc);
                SkipQuoteConverter.CreateTonnagePrices(quote, quoteItem, userName, dc);
            }

            SkipOrder so = null;

            if (createOrder)
            {
                // Building the order is handed to SkipQuoteConverter with the main item and the
                // filtered sub-items.
                so = SkipQuoteConverter.CreateSkipOrderFromQuote(quote, quoteItem, quoteItems, userName, dc, dcDocument);

                if (AppConfig.Value.Email.SendMailOnSkipOrderCreated)
                    SkipOrderHelper.SendSkipOrderCreatedEmail(so, userName, dc);

                SkipOrderHelper.SendSkipOrderCreatedSMS(so, dc);

                so.QuouteId = quote.Id;
            }

            quote.LastModified = DateTime.Now;
            quote.LastModifiedBy = userName;
            quote.StatusId = GetStatusIdFromCode("WON", dc);

            dc.SubmitChanges();

            return so;
        }

        /// <summary>
        /// Turns the selected quote items into a material order. With existingOrderId set, the
        /// items are added to that order whatever createOrder is, and no email, SMS, quote link or
        /// date change happens. Otherwise a new order is made only when createOrder is true.
        /// Returns null when neither order path runs.
        /// </summary>
        public static MaterialOrder ConvertMaterialItems(Quote quote, int[] itemIds, bool createOrder, bool createPrices, long? existingOrderId, string date, int convertOrderDate, int? companyId, string userName, ZalroniaDataContext dc)
        {
            // Only live, unconverted, non-deleted items whose ids are in itemIds are converted.
            // Ids that match no such item are ignored.
            List<QuoteItem> quoteItems = quote.QuoteItems.Where(qi => !qi.Deleted && !qi.Converted && qi.LiveOnQuote && itemIds.Contains(qi.Id)).ToList();

            CreateAccountAndAddresses(quote, userName, companyId, dc);

            if (createPrices)
            {
                foreach (QuoteItem item in quoteItems)
                {
                    // Each item records the price created from it.
                    item.LastPriceId = CreatePriceFromQuoteItem(item, userName, dc);
                }
            }
            else
            {
                foreach (QuoteItem item in quoteItems)
                {
                    // Without new prices, LastPriceId is cleared so no item keeps a link to an
                    // earlier price.
                    item.LastPriceId = null;
                }
            }

            MaterialOrder mo = null;

            if (existingOrderId != null)
            {
                // The quote number goes in as a string, for the existing order to reference.
                mo = MaterialQuoteConverter.CreateMaterialOrderItemFromQuote((long)existingOrderId, quoteItems, quote.QuoteNumber.ToString(), userName, dc);
            }
            else
            {
                if (createOrder)
                {
                    mo = MaterialQuoteConverter.CreateMaterialOrderFromQuote(quote, quoteItems, userName, dc);

                    MaterialOrderHelper.SendMaterialOrderCreatedEmail(mo, userName, dc);
                    MaterialOrderHelper.SendMaterialOrderCreatedSMS(mo, dc);

                    mo.QuouteId = quote.Id;

                    // convertOrderDate 2 sets today's date and 1 uses the date string. Any other
                    // value keeps the date the converter set.
                    switch (convertOrderDate)
                    {
                        case 2:
                            mo.Date = DateTime.Today;
                            break;
                        case 1:
                            // An empty or null string keeps the converter's date.
                            // Convert.ToDateTime parses with the current culture and throws
                            // FormatException on text it cannot parse, before this method's
                            // SubmitChanges.
                            if (!string.IsNullOrEmpty(date))
                                mo.Date = Convert.ToDateTime(date);
                            break;
                        default:
                            break;
                    }
                }
            }

            quote.LastModified = DateTime.Now;
            quote.LastModifiedBy = userName;
            quote.StatusId = GetStatusIdFromCode("WON", dc);

            dc.SubmitChanges();

            return mo;
        }

        /// <summary>
        /// Same flow as ConvertMaterialItems but for trade contracts. The quote's sales rep and
        /// zone are passed to the converter, no notifications are sent, and the created price ids
        /// are not kept. Returns null when existingOrderId is null and createOrder is false.
        /// </summary>
        public static TradeContract ConvertTradeItems(Quote quote, int[] itemIds, bool createOrder, bool createPrices, long? existingOrderId, string userName, int? companyId, ZalroniaDataContext dc)
        {
            List<QuoteItem> quoteItems = quote.QuoteItems.Where(qi => !qi.Deleted && !qi.Converted && qi.LiveOnQuote && itemIds.Contains(qi.Id)).ToList();

            CreateAccountAndAddresses(quote, userName, companyId, dc);

            if (createPrices)
            {
                foreach (QuoteItem item in quoteItems)
                {
                    CreatePriceFromQuoteItem(item, userName, dc);
                }
            }

            TradeContract tc = null;

            if (existingOrderId != null)
            {
                tc = TradeQuoteConverter.CreateTradeItemFromQuote((long)existingOrderId, quoteItems, quote.QuoteNumber.ToString(), quote.SalesRepId, quote.ZoneId, userName, dc);
            }
            else
            {
                if (createOrder)
                {
                    tc = TradeQuoteConverter.CreateTradeContractFromQuote(quote, quoteItems, quote.SalesRepId, quote.ZoneId, userName, dc);
                    // The quote link is set only on a newly created contract, not when items are
                    // added to an existing one.
                    tc.QuoteId = quote.Id;
                }
            }

            quote.LastModified = DateTime.Now;
            quote.LastModifiedBy = userName;
            quote.StatusId = GetStatusIdFromCode("WON", dc);

            dc.SubmitChanges();

            return tc;
        }

        /// <summary>
        /// Returns true only when MailHelper reports the mail sent. It returns false without
        /// sending when the quote has no contact email or the "QuickQuoteEmailContents" setting is
        /// null.
        /// </summary>
        public static bool SendQuoteQuoteCreatedEmail(Quote quote, QuoteItem quoteItem, string username, string userFriendlyName, ZalroniaDataContext dc)
        {
            string toAddress = string.Empty;
            // The trimmed contact email is the only recipient. A null or empty address ends in the
            // final return false.
            if (!string.IsNullOrEmpty(quote.QuoteContactEmail))
                toAddress = quote.QuoteContactEmail.Trim();

            if (!string.IsNullOrEmpty(toAddress))
            {
                string subject = SettingsHelper.LoadSetting("QuickQuoteEmailSubject", dc);

                // An empty subject setting falls back to "Quote" before placeholders are replaced.
                if (string.IsNullOrEmpty(subject))
                {
                    subject = "Quote";
                }

                string body = SettingsHelper.LoadSetting("QuickQuoteEmailContents", dc);
                // Only null stops the send. An empty body setting still produces an email with an
                // empty body.
                if (body != null)
                {
                    body = SubstituteQuickQuoteFields(body, quote, quoteItem, username, userFriendlyName, dc);
                    subject = SubstituteQuickQuoteFields(subject, quote, quoteItem, username, userFriendlyName, dc);

                    MailHelper.EmailSettings s = MailHelper.GetEmailSettings(dc);


                    // The quick-quote from address overrides the SMTP settings' sender only when
                    // that setting is not empty.
                    string FromAddress = SettingsHelper.LoadSetting("quickquoteemailfromaddress", dc);
                    if (!string.IsNullOrEmpty(FromAddress))
                    {
                        s.SMTPFromAddress = FromAddress;
                    }

                    MailHelper.EmailParameters ep = new MailHelper.EmailParameters();
                    ep.Type = EmailType.Quote;
                    ep.ToAddressString = toAddress;
                    ep.SendAsync = true;
                    ep.MailMessage = new System.Net.Mail.MailMessage();
                    ep.MailMessage.Subject = subject;
                    ep.MailMessage.Body = body;
                    ep.MailMessage.Priority = System.Net.Mail.MailPriority.Normal;
                    ep.User = username;
                    ep.LookupId = quote.Id.ToString();
                    // LogMailSend is false on the parameters, and the send is logged just below
                    // with the Sent and FailedMessage values from the acknowledgement.
                    ep.LogMailSend = false;

                    MailHelper.EmailAcknowlegment ack = MailHelper.SendMail(ep, s, dc);

                    MailHelper.EmailLogParameters elp = new MailHelper.EmailLogParameters();
                    elp.Email = ep;
                    elp.Sent = ack.Sent;
                    elp.FailedMessage = ack.FailedMessage;
                    elp.SentTime = DateTime.Now;

                    MailHelper.LogMailSend(elp, dc);

                    return ack.Sent;
                }
            }
            return false;
        }

        public static string SubstituteQuickQuoteFields(string body, Quote quote, QuoteItem quoteItem, string Username, string UserFriendlyName, ZalroniaDataContext dc)
        {
            body = body.Replace("@quoteNo", quote.QuoteNumber.ToString());
            body = body.Replace("@TodaysDateLong", DateTime.Now.ToLongDateString());
            body = body.Replace("@StartDate", quote.StartDate.ToString());
            body = body.Replace("@OrderedBy", quote.QuoteContactName);
            body = body.Replace("@Email", quote.QuoteContactEmail);
            body = body.Replace("@Phone", quote.QuoteContactTel);
            body = body.Replace("@Postcode", quote.DeliveryAddressPostcode);
            body = body.Replace("@SicCode", quote.SicCode);
            // A missing zone or area code gives an empty string, so the placeholder disappears
            // instead of throwing.
            body = body.Replace("@ZoneCode", quote.Zone != null ? quote.Zone.Code : "");
            body = body.Replace("@ZoneDescription", quote.Zone != null ? quote.Zone.Description : "");
            body = body.Replace("@AreaCode", quote.AreaCode != null ? quote.AreaCode.Code : "");
            body = body.Replace("@AreaDescription", quote.AreaCode != null ? quote.AreaCode.Description : "");
            body = body.Replace("@Username", Username);
            body = body.Replace("@FriendlyName", UserFriendlyName);

            if (quoteItem != null)
            {
                // The product is read only when ProductId has a value.
                body = body.Replace("@ProductCode", quoteItem.ProductId.HasValue ? quoteItem.Product.Code : "");
                body = body.Replace("@ProductDescription", quoteItem.ProductId.HasValue ? quoteItem.Product.Description : "");
                // "{0:C}" formats with the current culture's currency. With an en-GB culture, a
                // Nett of 12.5 becomes "£12.50".
                body = body.Replace("@NetTotal", string.Format("{0:C}", quoteItem.Nett));
                body = body.Replace("@VatTotal", string.Format("{0:C}", quoteItem.VATAmount));
                body = body.Replace("@GrossTotal", string.Format("{0:C}", quoteItem.Total));
                // The waste type code and description come from two ProductHelper lookups by
                // WasteTypeProductId.
                body = body.Replace("@WasteTypeCode", quoteItem.WasteTypeProductId.HasValue ? ProductHelper.GetProductCode(quoteItem.WasteTypeProductId.Value, dc) : "");
                body = body.Replace("@WasteTypeDescription", quoteItem.WasteTypeProductId.HasValue ? ProductHelper.GetProductDescriptionFromId(quoteItem.WasteTypeProductId.Value, dc) : "");
                body = body.Replace("@OutletCode", quoteItem.Outlet != null ? quoteItem.Outlet.Code : "");
                body = body.Replace("@OutletDescription", quoteItem.Outlet != null ? quoteItem.Outlet.Name : "");
                body = body.Replace("@UnitCode", quoteItem.UnitOfSale != null ? quoteItem.UnitOfSale.Code : "");
                body = body.Replace("@UnitDescription", quoteItem.UnitOfSale != null ? quoteItem.UnitOfSale.Description : "");
            }
            return body;
        }

        private static void CreateAccountAndAddresses(Quote quote, string userName, int? companyId, ZalroniaDataContext dc)
        {
            bool QuoteHasNewAccountAddress = true;
            if (quote.AccountAddressLine1 == quote.DeliveryAddressLine1 &&
                quote.AccountAddressLine2 == quote.DeliveryAddressLine2 &&
                quote.AccountAddressLine3 == quote.DeliveryAddressLine3 &&
                quote.AccountAddressName == quote.DeliveryAddressName &&
                quote.AccountAddressPostcode == quote.DeliveryAddressPostcode &&
                quote.AccountAddressTown == quote.DeliveryAddressTown)
            {
                QuoteHasNewAccountAddress = false;
            }

            bool quickquote = quote.IsQuickQuote.HasValue ? quote.IsQuickQuote.Value : false;

            string quickAccount = SettingsHelper.LoadSetting("pricelookupquickquoteaccount", dc);

            // Resolves the account again when the quote has none, or when it is a quick quote
            // still on the placeholder account named by "pricelookupquickquoteaccount". In that
            // case, a quick quote whose Account.AccountNo equals that setting is treated like one
            // with no account.
            if (quote.Account == null || (quickquote && quote.Account != null && quote.Account.AccountNo == quickAccount))
            {
                // An existing account with the quote's AccountNo is reused. A new one is created
                // only when none is found.
                Account existingAccount = AccountHelper.GetAccountFromAccountNo(quote.AccountNo, dc);
                if (existingAccount == null)
                {
                    quote.Account = CreateAccountFromQuote(quote, userName, companyId, dc);
                }
                else
                {
                    quote.Account = existingAccount;
                }

                Address a = AddressHelper.AddressExists(quote.Account.Id, quote.DeliveryAddressName, quote.DeliveryAddressLine1, quote.DeliveryAddressPostcode, dc);

                if (a == null)
                {
                    quote.Account.Address = CreateAccountAddressFromQuote(quote, userName, QuoteHasNewAccountAddress, dc);
                    // The address must be saved first so its Id exists for the AccountAddress link
                    // row.
                    dc.SubmitChanges();

                    dc.AccountAddresses.InsertOnSubmit(new AccountAddress { AccountId = quote.Account.Id, AddressId = quote.Account.Address.Id, StartDate = DateTime.Now, Created = DateTime.Now, CreatedBy = userName });
                    dc.SubmitChanges();
                }
                else
                {
                    quote.Address = a;
                }
            }

            if (!string.IsNullOrEmpty(quote.QuoteContactName))
            {
                Contact c = CreateContactFromQuoteContactDetails(quote, userName, dc);

                if (c != null)
                {
                    // The contact is added to the account only when the helper returns one. The
                    // save then runs either way.
                    quote.Account.Contacts.Add(c);
                }

                dc.SubmitChanges();
            }

            if (quote.Address == null)
            {
                // Runs when no address was found or set above. It flags the quote as having a new
                // address.
                quote.IsNewAddress = true;

                // Different account and delivery details get a separate delivery address linked to
                // the account. Identical details reuse the account's own address.
                if (QuoteHasNewAccountAddress)
                {
                    quote.Address = CreateAccountAddressFromQuote(quote, userName, false, dc);
                    AccountHelper.AddAddressToAccount(quote.Address.Id, quote.Account.Id, DateTime.Now, userName, dc);
                }
                else
                {
                    quote.Address = quote.Account.Address;
                }

                dc.SubmitChanges();

                if (!string.IsNullOrEmpty(quote.SiteContactName))
                {
                    bool reiPreferSMS = false;

                    // reiPreferSMS is true only when the "quoteconvertsetcontactrei" setting is
                    // on, a site email is present and the account emails invoices.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteconvertsetcontactrei", dc), false) && !string.IsNullOrWhiteSpace(quote.SiteContactEmail) && quote.Account != null && quote.Account.EmailInvoices)
                    {
                        reiPreferSMS = true;
                    }

                    // With separate name saving on, first name, surname and a combined "first
                    // surname" name are stored with the contact type. Otherwise only
                    // SiteContactName is stored, with no contact type.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultsavenamesurnameseperately", dc), false))
                    {
                        ContactHelper.CreateUpdateContact(quote.Account.Id, quote.Address.Id, quote.SiteContactName, quote.SiteContactSurname, quote.SiteContactName + " " + quote.SiteContactSurname, quote.SiteContactTel, quote.SiteContactTel, quote.SiteContactEmail, quote.SiteContactTypeId, reiPreferSMS, userName, dc);
                    }
                    else
                    {
                        ContactHelper.CreateUpdateContact(quote.Account.Id, quote.Address.Id, null, null, quote.SiteContactName, quote.SiteContactTel, quote.SiteContactTel, quote.SiteContactEmail, null, reiPreferSMS, userName, dc);
                    }
                }
            }

            // An address that already has a SIC code keeps it. One is filled from the quote only
            // when the setting allows it and the quote has a code.
            if (quote.Address != null && quote.Address.SicCodeId == null && !string.IsNullOrEmpty(quote.SicCode) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("quoteconvertsetsiconaddress", dc), false))
            {
                quote.Address.SicCodeId = SicCodeHelper.GetSicCodeIdFromCode(quote.SicCode, dc);
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Creates and saves an active account from the quote's number and name, with the other
        /// fields taken from the AppConfig defaults. It logs the creation and returns the saved
        /// account, whose Id the address and contact steps then use.
        /// </summary>
        private static Account CreateAccountFromQuote(Quote quote, string userName, int? companyId, ZalroniaDataContext dc)
        {
            Account a = new Account();
            a.Active = true;
            a.Created = DateTime.Now;
            a.LastModified = DateTime.Now;
            a.LastModifiedUser = userName;
            a.AccountNo = quote.AccountNo;
            a.Name = quote.AccountName;
            a.CashSalesAc = quote.CashQuote;

            a.SicCode = SicCodeHelper.GetSicCodeFromCode(quote.SicCode, dc);

            // The context is assigned to AppConfig before the defaults are read.
            AppConfig.dc = dc;

            #region Set Defaults
            a.EmailInvoices = AppConfig.Value.Defaults.EmailInvoices;
            a.CreateInvoices = AppConfig.Value.Defaults.CreateInvoices;
            a.NoPost =  AppConfig.Value.Defaults.NoPost;
            a.Internal = AppConfig.Value.Defaults.Internal;
            // An empty InvoiceMaxItems default gives 12. Otherwise the text is converted, so "20"
            // gives 20 and non-numeric text throws FormatException.
            a.InvoiceMaxItems = string.IsNullOrEmpty(AppConfig.Value.Defaults.InvoiceMaxItems)?12:Convert.ToInt32(AppConfig.Value.Defaults.InvoiceMaxItems);
            a.InvoiceComment = AppConfig.Value.Defaults.InvoiceComments;
            a.InvoiceTermsId = AppConfig.Value.Defaults.InvoiceTerms;
            a.InvoiceGroupLevel2 = AppConfig.Value.Defaults.InvoiceGroupingLevel2;
            a.InvoiceGroupLevel3 = AppConfig.Value.Defaults.InvoiceGroupingLevel3;
            // Null grouping defaults are stored as 0.
            a.InvoiceOutputGrouping = AppConfig.Value.Defaults.InvoiceOutputGrouping ?? 0;
            a.InvoiceOutputGroupingTrade = AppConfig.Value.Defaults.InvoiceOutputGroupingTrade ?? 0;
            a.CreditLimitCheckWarnIfCommittedAboveCreditLimit = AppConfig.Value.Defaults.CreditLimitCheckWarnIfCommittedAboveCreditLimit;
            a.CreditLimitCheckStopIfCommittedAboveCreditLimit = AppConfig.Value.Defaults.CreditLimitCheckStopIfCommittedAboveCreditLimit;
            #endregion

            a.CompanyId = companyId;

            dc.Accounts.InsertOnSubmit(a);

            // The save generates a.Id, which the log entry and the later address links use.
            dc.SubmitChanges();

            string logItem = "Account created from Quote Id " + quote.Id.ToString();

            LogHelper.Log(LogAction.Add, logItem, a.Id, null, "", LogType.LogAction, dc);

            return a;
        }
    }
}
